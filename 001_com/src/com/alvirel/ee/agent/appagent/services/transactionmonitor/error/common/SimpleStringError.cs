/*
 * A string-only error whose message serves as its key, display name and summary, reported as
 * ErrorType.SIMPLE_STRING.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{

	public class SimpleStringError : StringError
	{
		public SimpleStringError(string errorMessage) : base(errorMessage)
		{
			// Set after the base constructor runs, so it replaces any key StringError derived from
			// the cause.
			key = errorMessage;
			name = errorMessage;
		}

		public override ErrorType? getType()
		{
			return ErrorType.SIMPLE_STRING;
		}

		public override string getSummary()
		{
			return name;
		}
	}
}
