/*
 * Intercepts the exit of an HTTP request's begin-get-response call and feeds it to the async begin
 * base class through three hooks. A non-null first parameter, the callback, means the call
 * continues through a callback. Completion is read from the returned IAsyncResult, and the request
 * object itself links begin to end. MethodBegin skips requests that already carry a marker header
 * and records this in a field, which MethodEnd reads, so the two must run in that order for a
 * call.
 */
using System;
using System.Net;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using AlviRel.Agent.Interceptors.Async;

namespace AlviRel.Agent.Interceptors
{
    // Class for net.HTTPRequestBeginGetResponseInterceptor
    internal class HTTPRequestBeginGetResponseInterceptor : AHTTPRequestAsyncBeginInterceptor
    {
        public const string Name = "HTTPRequest Begin Exit";
        private bool _shouldTrack = true;

        public override String getName()
        {
            return Name;
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.HTTPRequestBeginGetResponseInterceptor);
        }

        public override String getDescription()
        {
            return "HTTPRequest Begin Exit Interceptor";
        }
        protected override ContinuationType GetContinuationType(object invokedObject, object[] paramValues, object returnValue)
        {
            // The first parameter is the callback argument of the begin call.
            if (paramValues[0] != null)
            {
                return ContinuationType.Callback;
            }
            else
            { // No callback - nothing to do
                return ContinuationType.None;
            }
        }

        protected override bool IsAsyncCallAlreadyComplete(object invokedObject, object[] paramValues, object returnValue)
        {
            IAsyncResult asyncResult = returnValue as IAsyncResult;
            // A null return, or one that is not an IAsyncResult, counts as not yet complete.
            return ((asyncResult != null) && (asyncResult.IsCompleted));
        }

        protected internal override object GetCorrelationObject(object invokedObject, object[] paramValues, object returnValue)
        {
            // The request object is the correlation key for this call.
            return invokedObject;
        }

        public override object MethodBegin(MethodExecutionEnv env)
        {
            // The cast throws InvalidCastException if the invoked object is not a WebRequest.
            WebRequest request = (WebRequest)env.This;

            if (request.Headers["ralbevelheader"] != null)
            {
                // Set for each call, so only the MethodEnd of a skipped call returns early.
                _shouldTrack = false;
                // Returns null state without calling the base class, so no tracking starts for
                // this call.
                return null;
            }

            _shouldTrack = true;
            return base.MethodBegin(env);
        }

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (!_shouldTrack)
            {
                return;
            }

            base.MethodEnd(state, env);
        }
    }
}
