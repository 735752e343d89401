/*
 * Forwards the throwable-specific operations to the wrapped error object when that object
 * implements IThrowableErrorObject. For any other wrapped type the getters return null or false
 * and the setters do nothing, so callers can treat every wrapper as throwable-capable.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{

	public class ThrowableErrorObjectWrapper : ErrorObjectWrapper, IThrowableErrorObject
	{

		/// <summary>
		/// Internal, so only code in the same assembly, such as subclasses, can construct this
		/// wrapper.
		/// </summary>
		internal ThrowableErrorObjectWrapper(IErrorObject errorObject) : base(errorObject)
		{
		}

		public virtual StackTraceErrorObject getStackTraceErrorObject()
		{
			if (errorObject is IThrowableErrorObject)
			{
				return ((IThrowableErrorObject)base.errorObject).getStackTraceErrorObject();
			}
			return null;
		}

		public virtual LightweightThrowable getThrowable()
		{
			if (errorObject is IThrowableErrorObject)
			{
				return ((IThrowableErrorObject)base.errorObject).getThrowable();
			}
			return null;
		}

		public virtual string getMessagesForStackTrace()
		{
			if (errorObject is IThrowableErrorObject)
			{
				return ((IThrowableErrorObject)base.errorObject).getMessagesForStackTrace();
			}
			return null;
		}

		/// <summary>
		/// Stores the object on the wrapped error, not on this wrapper, so later reads through
		/// either one see it.
		/// </summary>
		public virtual void setStackTraceErrorObject(StackTraceErrorObject steo)
		{
			if (errorObject is IThrowableErrorObject)
			{
				((IThrowableErrorObject)base.errorObject).setStackTraceErrorObject(steo);
			}
		}

		public virtual void setStackTraceProcessLimitReached(bool stackTraceLimitReached)
		{
			if (errorObject is IThrowableErrorObject)
			{
				((IThrowableErrorObject)base.errorObject).setStackTraceProcessLimitReached(stackTraceLimitReached);
			}
		}

		public virtual bool isStackTraceProcessLimitReached()
		{
			// False when the wrapped object is not throwable-capable.
			return errorObject is IThrowableErrorObject && ((IThrowableErrorObject)base.errorObject).isStackTraceProcessLimitReached();
		}
	}
}
