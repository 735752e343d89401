/*
 * String error for a captured logger message. The message serves as its name, the caller's key as
 * its error key, and the logger context plus a sequence number shape its event-detail key and
 * summary.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
	using System.Text;
	using StringError = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.StringError;
	using ErrorType = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi.ErrorType;

	public class LoggerMessageErrorObject : StringError
	{
		public const string LOGGER_MESSAGE_PREFIX = "Logger message:";

		private string logContext;
		private int errorNumber;
		public LoggerMessageErrorObject(string context, string message, string errorKey, int errorNumber) : base(message)
		{
			this.key = errorKey;
			this.name = message;
			this.logContext = context;
			this.errorNumber = errorNumber;
		}

		public override ErrorType? getType()
		{
			return ErrorType.LOGGER_MESSAGE;
		}

		public virtual string getLogContext()
		{
			return logContext;
		}

		public override string getKeyForEventDetail()
		{
			// For example, error number 3 with context "app.Db" gives "3. app.Db".
			return new StringBuilder().Append(errorNumber).Append(". ").Append(logContext).ToString();
		}

		public override string getSummary()
		{
			// The summary is built once and cached, so later changes to name or logContext do not
			// show in it.
			if (summary == null)
			{
				summary = new StringBuilder(128).Append(logContext).Append(SEPARATOR).Append(name).ToString();
			}
			return summary;
		}
	}

}
