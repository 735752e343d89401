/*
 * Pairs application diagnostic data with an integer error code. The internal constructor sets both
 * fields, and code in the same assembly reads them.
 */
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{

	public class ErrorADDToRegister
	{
		internal ApplicationDiagnosticData add;
		internal int errorCode;
		internal ErrorADDToRegister(ApplicationDiagnosticData add, int errorCode)
		{
			this.add = add;
			this.errorCode = errorCode;
		}
	}

}
