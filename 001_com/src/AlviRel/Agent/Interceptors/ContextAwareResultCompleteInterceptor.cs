using System;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    /// <summary>
    /// Interceptor to resume exit calls that are stored on ContextAwareResult.
    ///
    /// This must always be paired with a capture interceptor which stores the exit call, and it 
    /// replaces the original exit call after processing (Complete).
    /// </summary>
    internal class ContextAwareResultCompleteInterceptor : AContextAwareResultInterceptor
    {
        /// <summary>
        /// When a ContextAwareResult callback begins, it places the captured exit call into the
        /// thread and into the cached execution context; when the callback ends, it puts back
        /// whatever exit call was there before.
        /// </summary>
        public const string Name = "ContextAwareResult Complete";

        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.ContextAwareResultCompleteInterceptor");
        /// <summary>
        /// Allows at most 10 warnings per 300000 ms (five minutes) so that repeated mismatches do
        /// not flood the log.
        /// </summary>
        private static readonly ILogger rateLimitLogger = LogManager.CreateRateLimitLogger(logger, 10, 300000);

        private static DynamicMethodUtils.SafeGetterDelegate<ExecutionContext, object> _cachedContextGetter;
        private static DynamicMethodUtils.SafeGetterDelegate<LogicalCallContext, ExecutionContext> _logicalCallContextGetter;

        private const string _contextFieldName = "_Context";
        private const string _logicalCallContextFieldName = "_logicalCallContext";

        /// <summary>
        /// Resolved once from the assembly of the first invoked object; a failed lookup stays null
        /// and is not retried.
        /// </summary>
        private Type _contextAwareResultType;

        private bool _getCarTypeAttempted = false;

        // cache to restore the exit call that was there before the callback started
        // more or less for the case that no fast interceptor is applied the code in callback
        protected static BoundedConcurrentReferenceHashMap<object, Utils.Wrappers.WeakReference<CurrentExitCall>> originalCecs;

        /// <summary>
        /// The map is static but is rebuilt by every constructor call, so creating a second
        /// instance discards saved originals. Its limit is 5000 entries.
        /// </summary>
        public ContextAwareResultCompleteInterceptor() : base()
        {
            var builder = new BoundedConcurrentReferenceHashMapBuilder<object, Utils.Wrappers.WeakReference<CurrentExitCall>>();
            builder.withUpperLimit(5000);
            originalCecs = builder.build();
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.ContextAwareResultCompleteInterceptor);
        }

        public override string getName()
        {
            return Name;
        }

        public override object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            if (!isNetvizEnabled())
            {
                return null;
            }
            logger.Trace($"Entered ContextAwareResultComplete interceptor");

            // A null here also covers a captured exit call that has since been collected through
            // its weak reference.
            var exitCall = cachedCecs.get(invokedObject)?.get();
            if (exitCall == null)
            {
                logger.Trace("No cached CEC found.");
                return null;
            }

            // if there is already an exit call in this thread, we must store it and restore it after our callback is done
            var existingExitCall = LifeCycleManager.getInjector()?.getAsyncLocalStorageManager().getCurrentExitCall();
            if (existingExitCall == null)
            {
                // A thread that had no exit call takes the captured one; nothing is saved in
                // originalCecs, so onMethodEnd later clears it to null.
                LifeCycleManager.getInjector()?.getAsyncLocalStorageManager().setCurrentExitCall(exitCall);
                logger.Trace($"Set CEC for new thread: {exitCall}");
            }
            else
            {
                // The existing exit call is kept on the thread and saved so it can be put back in
                // onMethodEnd, even when it matches the captured one.
                originalCecs.put(invokedObject, new Utils.Wrappers.WeakReference<CurrentExitCall>(existingExitCall));
                if (exitCall != existingExitCall)
                {
                    rateLimitLogger.Warn($"Thread has async CEC of {existingExitCall} but the cached CEC {exitCall}" + " was captured!");
                }
                else
                {
                    logger.Trace($"Existing CEC for thread will be kept unchanged: {exitCall}");
                }
            }

            // get the type of the callback's context
            // only ContextAwareResult and its subclasses cache their own CEC to resume the exit calls into ASYNC callbacks
            if (!_getCarTypeAttempted)
            {
                _contextAwareResultType = invokedObject.GetType().Assembly.GetType("System.Net.ContextAwareResult");
                _getCarTypeAttempted = true;
            }
            // Without this type the field getter cannot be built, so the cached execution context
            // is left as it is.
            if (_contextAwareResultType == null)
            {
                rateLimitLogger.Warn("Could not get type for ContextAwareResult!");
                return null;
            }

            // get the context cache from the callback's context
            DynamicMethodUtils.InitOnceGetterDelegate(ref _cachedContextGetter, _contextAwareResultType, _contextFieldName, false);
            DynamicMethodUtils.InitOnceGetterDelegate(ref _logicalCallContextGetter, typeof(ExecutionContext), _logicalCallContextFieldName, false);

            // A null cached context means the callback runs in the current thread's context, which
            // was already set above.
            var cachedContext = _cachedContextGetter.Call(invokedObject);
            if (cachedContext == null)
            {
                logger.Trace("No context was cached so the callback should execute in the current thread context.");
                return null;
            }

            var logicalCallContext = _logicalCallContextGetter.Call(cachedContext);
            if (logicalCallContext == null)
            {
                logger.Trace("Logical call context was null");
                return null;
            }

            // add the exit call to the cached call context
            LifeCycleManager.getInjector()?.getAsyncLocalStorageManager().updateContextWithCec(logicalCallContext, exitCall);
            logger.Trace($"Updated cached context with CEC: {exitCall}");

            return null;
        }

        public override void onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, System.Exception thrownException, object returnValue, int transformationId)
        {
            if (!isNetvizEnabled())
            {
                return;
            }

            // in case there was no exit call to propagate, there is nothing to restore
            if (LifeCycleManager.getInjector() != null && LifeCycleManager.getInjector().getAsyncLocalStorageManager().getCurrentExitCall() == null)
            {
                return;
            }

            // begin did nothing for an object without a captured exit call, so there is nothing to restore
            if (cachedCecs.get(invokedObject)?.get() == null)
            {
                return;
            }

            // restore the original exit call from this thread as it was there before the callback was invoked
            var originalExitCall = originalCecs.remove(invokedObject)?.get();
            if (originalExitCall == null)
            {
                LifeCycleManager.getInjector()?.getAsyncLocalStorageManager().setCurrentExitCallToNull();
                logger.Trace("No restored original CEC after callback finished");
                return;
            }

            LifeCycleManager.getInjector()?.getAsyncLocalStorageManager().setCurrentExitCall(originalExitCall);
            logger.Trace($"Restored original CEC after callback finished: {originalExitCall}");
        }
    }
}
