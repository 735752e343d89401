/*
 * Abstract base whose subclasses need only supply getErrorKey. Every other abstract member is
 * filled with a method that throws InvalidOperationException. As a result, the normal
 * onMethodBeginTracked path throws at getLoggerName, and callers must pass a non-null message to
 * the eight-argument onLoggerMethodBeginTracked.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
	using System;

	public abstract class ALoggerMessageInterceptorAdapter : ALoggerMessageInterceptor
	{

		public override int getInterceptorId()
		{
			throw new InvalidOperationException("DummyLoggerMessageInterceptor is not meant to be registered with Rule Engine !");
		}

		public override string getName()
		{
			throw new InvalidOperationException("DummyLoggerMessageInterceptor is not meant to be registered with Rule Engine !");
		}

		public override string getDescription()
		{
			throw new InvalidOperationException("DummyLoggerMessageInterceptor is not meant to be registered with Rule Engine !");
		}

		protected internal override string getMessage(object invokedObject, string methodName, object[] paramValues, int transformationId)
		{
			// This is reached whenever the message argument is null, so a message must always be
			// supplied.
			throw new InvalidOperationException("Should not be invoked");
		}

		protected internal override string getLoggerName(object invokedObject, object[] paramValues)
		{
			throw new InvalidOperationException("Should not be invoked");
		}
	}

}
