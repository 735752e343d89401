/*
 * Sets up in-process correlation info on the producer side around a tracked method call. At method
 * begin it calls setUpInProcessCorrelationInfo with no exception or return value and onMethodEnd
 * false, if setupCorrelationOnMethodBegin allows it (true by default). At method end it repeats
 * the call with the exception, the return value and true, if setupCorrelationOnMethodEnd allows it
 * (false by default). Errors in either setup are logged and swallowed, so the intercepted call
 * goes on. The activity context passed in comes from getCustomActivityContext, which is null
 * unless overridden.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{

	using System;
	using AFastTrackedMethodInterceptor = com.alvirel.ee.agent.appagent.services.bciengine.AFastTrackedMethodInterceptor;
	using CustomActivityContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity.CustomActivityContext;
	using ILogger = AlviRel.Log.ILogger;
	using LazyLogger = AlviRel.Log.LazyLogger;

	public abstract class AInProcessProducerInterceptor : AFastTrackedMethodInterceptor
	{

		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.correlation.AInProcessProducerInterceptor");

		protected AInProcessProducerInterceptor()
		{

		}

		public override object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
			if (setupCorrelationOnMethodBegin(transformationId))
			{
				try
				{
					setUpInProcessCorrelationInfo(getCustomActivityContext(transformationId), invokedObject, className, methodName, paramValues, null, null, false, transformationId);

				}
				catch (Exception e)
				{
					logger.Error(e, "Error setting up in process correlation info");
				}
			}
			// Returns null, so no begin-time state reaches onMethodEndTracked, which ignores its
			// state parameter.
			return null;
		}

		public override void onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId)
		{
			// The same transformation id that picked this hook is passed to the end check, so a
			// subclass can enable end-time setup for some transformations only.
			if (setupCorrelationOnMethodEnd(transformationId))
			{
				try
				{
					setUpInProcessCorrelationInfo(getCustomActivityContext(transformationId), invokedObject, className, methodName, paramValues, thrownException, returnValue, true, transformationId);
				}
				catch (Exception e)
				{
					logger.Error(e, "Error setting up in process correlation info");
				}
			}
		}

		public override bool shouldCallOnMethodEnd()
		{
			// Asks the end check with transformation id 0, so a subclass whose answer depends on
			// the id answers here as if for id 0. With the default the answer is false.
			return setupCorrelationOnMethodEnd(0);
		}

		protected internal virtual CustomActivityContext getCustomActivityContext(int transformationId)
		{
			// Default null, so setUpInProcessCorrelationInfo receives a null context unless a
			// subclass overrides this.
			return null;
		}

		/// <summary>
		/// Allow subclasses to override and have conditional control on the setup of the correlation on method begin </summary>
		/// <param name="transformationId">
		/// @return </param>
		protected internal virtual bool setupCorrelationOnMethodBegin(int transformationId)
		{
			return true;
		}

		/// <summary>
		/// Allow subclasses to override and have conditional control on the setup of the correlation on method end </summary>
		/// <param name="transformationId">
		/// @return </param>
		protected internal virtual bool setupCorrelationOnMethodEnd(int transformationId)
		{
			return false;
		}

		protected internal abstract object extractPayload(CustomActivityContext activityContext, object invokedObject, string className, string methodName, object[] paramValues, object returnValue, int transformationId);

		protected internal abstract bool setUpInProcessCorrelationInfo(CustomActivityContext activityContext, object invokedObject, string className, string methodName, object[] paramValues, Exception throwable, object returnValue, bool onMethodEnd, int transformationId);

	}

}
