/*
 * Presents another error object as a string error whose summary is an optional prefix followed by
 * the wrapped event summary. The type, transaction flag and id all come from the wrapped object.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	public class StringErrorWrapper : StringError
	{
		private IErrorObject errorObj;
		private string summaryPrefix;

		public StringErrorWrapper(object cause, string summaryPrefix) : base(cause)
		{
			// The cause must be an IErrorObject; any other type fails this cast.
			this.errorObj = (IErrorObject)cause;
			this.summaryPrefix = summaryPrefix;
		}

		public override ErrorType? getType()
		{
			return errorObj.getType();
		}

		public override string getSummary()
		{
			string summary;
			// Example: the prefix "Retry: " with event summary "timeout" yields "Retry: timeout",
			// while a null or empty prefix yields just "timeout".
			if (!StringOperations.isEmpty(summaryPrefix))
			{
				summary = summaryPrefix + errorObj.getEventSummary().ToString();
			}
			else
			{
				summary = errorObj.getEventSummary().ToString();
			}
			return summary;
		}

		public override bool isTransactionError()
		{
			return errorObj.isTransactionError();
		}

		public override long getId()
		{
			return errorObj.getId();
		}

		public virtual IErrorObject getErrorObj()
		{
			return errorObj;
		}
	}
}
