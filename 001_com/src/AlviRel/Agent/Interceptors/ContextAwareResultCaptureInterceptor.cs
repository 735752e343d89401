using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    /// <summary>
    /// Interceptor to capture exit calls that are stored on ContextAwareResult.
    ///
    /// This must always be paired with a complete interceptor which resumes the exit call (SetCachedContext) and 
    /// replaces the original exit call after processing (Complete).
    /// </summary>
    internal class ContextAwareResultCaptureInterceptor : AContextAwareResultInterceptor
    {
        public const string Name = "ContextAwareResult Capture";

        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.ContextAwareResultCaptureInterceptor");

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.ContextAwareResultCaptureInterceptor);
        }

        public override string getName()
        {
            return Name;
        }

        /// <summary>
        /// Runs when the call that created the async result returns, while the thread still holds
        /// the exit call that started the async operation.
        /// </summary>
        public override void onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, System.Exception thrownException, object returnValue, int transformationId)
        {
            // With the flow-map feature off, nothing is captured and the complete interceptor
            // finds nothing to resume.
            if (!isNetvizEnabled())
            {
                return;
            }
            logger.Trace($"Entered ContextAwareResultCapture interceptor");

            // A missing injector is treated the same as no current exit call.
            var exitCall = LifeCycleManager.getInjector()?.getAsyncLocalStorageManager().getCurrentExitCall();
            if (exitCall == null)
            {
                logger.Trace("No CEC to capture from ContextAwareResult");
                return;
            }

            // save the cec so we can transfer it to the context aware result at the end of the transaction
            cachedCecs.put(invokedObject, new Utils.Wrappers.WeakReference<CurrentExitCall>(exitCall));
        }
    }
}
