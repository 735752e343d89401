using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
	/// <summary>
	/// Encapsulates error objects so that admin configured prefix can be prepended to their error message.
	/// </summary>
	public class StringErrorWrapper : StringError
	{
		private IErrorObject errorObject;

		public StringErrorWrapper(object cause, string summaryPrefix) : base(cause)
		{
			// The cause must implement IErrorObject, otherwise this cast throws at construction.
			this.errorObject = (IErrorObject)cause;
			this.prefix = summaryPrefix;
		}

		public override ErrorType? getType()
		{
			return errorObject.getType();
		}

		/// <summary>
		/// The string for this error does not need to be surrounded by any text.  Error summaries, details and
		/// unique keys are surrounded by delimiters to make sure collisions are not possible in event snapshot creation.
		/// </summary>
		/// <returns> a string </returns>
		public override string getSummary()
		{
			string result;
			// An empty or null prefix leaves the wrapped summary unchanged, e.g. prefix "App: "
			// with summary "Timeout" gives "App: Timeout".
			if (!string.IsNullOrEmpty(prefix))
			{
				result = prefix + errorObject.getEventSummary().ToString();
			}
			else
			{
			  result = errorObject.getEventSummary().ToString();
			}
			return result;
		}

		/// <summary>
		/// Type, transaction flag and id all come from the wrapped error, so only the summary
		/// differs.
		/// </summary>
		public override bool isTransactionError()
		{
			return errorObject.isTransactionError();
		}

		public override long getId()
		{
			return errorObject.getId();
		}
	}
}
