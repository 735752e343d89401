/*
 * Supplies ErrorProcessor.PurgedApplicationDiagnosticData through its parameterless constructor,
 * making a new object on each Get call. It fits the matching provider parameter of
 * ErrorProcessor_Factory, and create returns a fresh factory each time.
 */
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public sealed class ErrorProcessor_PurgedApplicationDiagnosticData_Factory : dagger.@internal.Factory<ErrorProcessor.PurgedApplicationDiagnosticData>, IServiceProvider<ErrorProcessor.PurgedApplicationDiagnosticData>
	{

		public ErrorProcessor.PurgedApplicationDiagnosticData Get()
		{
			return new ErrorProcessor.PurgedApplicationDiagnosticData();
		}

		public static dagger.@internal.Factory<ErrorProcessor.PurgedApplicationDiagnosticData> create()
		{
			return new ErrorProcessor_PurgedApplicationDiagnosticData_Factory();
		}
	}
}
