/*
 * Wraps an interceptor's begin and end callbacks in a rate check for each transformation id.
 * onMethodBeginTracked asks the rate limit manager whether the id is limited. If it is, the method
 * returns a shared marker object instead of calling the subclass. onMethodEndTracked spots that
 * marker by reference and skips the subclass's end handler. Otherwise both calls pass through to
 * the abstract Impl methods, so whatever the begin Impl returns comes back as the state of the end
 * call.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.bciengine
{
    public abstract class AFastTrackedRateLimitMethodInterceptor : AFastTrackedMethodInterceptor
    {
        /// <summary>
        /// A private object used only as a marker and compared by reference, so no value returned
        /// by a subclass can be taken for it.
        /// </summary>
        private static readonly object RATE_LIMITED = new object();
        protected internal readonly IRateLimitManager rateLimitManager;

        public AFastTrackedRateLimitMethodInterceptor(IRateLimitManager rateLimitManager)
        {
            this.rateLimitManager = rateLimitManager;
        }

        public override sealed object onMethodBeginTracked(object invokedObject, string className,
            string methodName,
            object[] paramValues, int transformationId)
        {
            // The manager is asked on every begin call, and its answer alone decides whether the
            // subclass runs for this invocation.
            if (rateLimitManager.isRateLimited(transformationId))
            {
                if (getLogger().IsTraceEnabled)
                {
                    var logger = getLogger();
                    logger.Trace($"{getName()} is rate limited for {transformationId} " +
                                 $"on method begin. So skipping.");
                }

                // The marker becomes the state handed to onMethodEndTracked, which uses it to skip
                // the matching end handler.
                return RATE_LIMITED;
            }

            return onMethodBeginTrackedImpl(invokedObject, className, methodName, paramValues,
                transformationId);
        }

        public abstract object onMethodBeginTrackedImpl(object invokedObject, String className,
            String methodName,
            object[] paramValues, int transformationId);

        public override sealed void onMethodEndTracked(object state, object invokedObject,
            string className,
            string methodName, object[] paramValues, Exception thrownException, object returnValue,
            int transformationId)
        {
            // A subclass whose begin Impl was skipped never sees the end call either, so its begin
            // and end handlers stay paired.
            if (state == RATE_LIMITED)
            {
                if (getLogger().IsTraceEnabled)
                {
                    var logger = getLogger();
                    logger.Trace($"{getName()} is rate limited for {transformationId} " +
                                 $"on method end. So skipping.");
                }

                return;
            }

            onMethodEndTrackedImpl(state, invokedObject, className, methodName, paramValues,
                thrownException, returnValue, transformationId);
        }

        /// <summary>
        /// Returns true, so the begin callback is asked to receive the intercepted method's
        /// parameter values.
        /// </summary>
        public override bool shouldPassParamsToOnMethodBegin()
        {
            return true;
        }

        /// <summary>
        /// Returns true, asking for the end callback to be made, which the marker check above
        /// depends on.
        /// </summary>
        public override bool shouldCallOnMethodEnd()
        {
            return true;
        }

        public override bool shouldPassReturnValueToOnMethodEnd()
        {
            return true;
        }

        public abstract void onMethodEndTrackedImpl(object state, object invokedObject,
            String className,
            string methodName, object[] paramValues,
            Exception thrownException, object returnValue, int transformationId);

        /// <summary>
        /// Used by both sealed callbacks for their trace messages.
        /// </summary>
        public abstract ILogger getLogger();
    }
}
