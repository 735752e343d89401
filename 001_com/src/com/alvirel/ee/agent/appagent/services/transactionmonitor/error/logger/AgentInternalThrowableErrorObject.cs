/*
 * Wraps an agent internal error together with the exception behind it, so the error is reported as
 * a THROWABLE while keeping the internal error's event detail. The exception is wrapped once in a
 * ThrowableDelegate that carries the internal error's key and the exception's type name. Both the
 * lightweight throwable and the stack-trace text are read from that delegate. The stack-trace
 * object starts null and the limit flag starts false; other code sets them through the setters.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
	using System;
	using ErrorType = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi.ErrorType;
	using IErrorObject = com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.IErrorObject;
	using AgentInternalError = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi.AgentInternalError;
	using StackTraceErrorObject = com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.StackTraceErrorObject;
	using ReflectionUtilityCommon = com.alvirel.ee.util.reflect.ReflectionUtilityCommon;

	public class AgentInternalThrowableErrorObject : AgentInternalError, IThrowableErrorObject, IErrorObject
	{

		private readonly ThrowableDelegate throwableDelegate;
		private StackTraceErrorObject stackTraceErrorObject;
		/// <summary>
		/// This stays false until setStackTraceProcessLimitReached is called.
		/// </summary>
		private bool stackTraceLimitReached;

		public AgentInternalThrowableErrorObject(AgentInternalError agentInternalError, Exception throwable) : base(agentInternalError.getEventDetail())
		{
			// throwable must be non-null; otherwise GetType throws before the delegate is built.
			throwableDelegate = new ThrowableDelegate(throwable, null, agentInternalError.getErrorKey(), ReflectionUtilityCommon.getName(throwable.GetType()));
		}

		public override ErrorType? getType()
		{
			return ErrorType.THROWABLE;
		}

		public virtual StackTraceErrorObject getStackTraceErrorObject()
		{
			return stackTraceErrorObject;
		}

		public virtual LightweightThrowable getThrowable()
		{
			return throwableDelegate.getLightweightThrowable();
		}

		public virtual string getMessagesForStackTrace()
		{
			return throwableDelegate.getStackTraceChain();
		}

		public virtual void setStackTraceErrorObject(StackTraceErrorObject steo)
		{
			this.stackTraceErrorObject = steo;
		}

		public virtual void setStackTraceProcessLimitReached(bool stackTraceLimitReached)
		{
			this.stackTraceLimitReached = stackTraceLimitReached;
		}

		public virtual bool isStackTraceProcessLimitReached()
		{
			return stackTraceLimitReached;
		}

	}

}
