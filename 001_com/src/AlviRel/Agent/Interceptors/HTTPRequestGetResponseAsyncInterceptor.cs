/*
 * Intercepts the exit of a task-returning GetResponseAsync call on an HTTP request, using the same
 * async begin base class. Unlike the callback form, this class correlates by the returned task
 * object rather than by the request. It decides whether the call has already finished by reading
 * the task's completion state through a reflection helper.
 */
using System;
using System.Net;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;

namespace AlviRel.Agent.Interceptors
{
    // Class for net.HTTPRequestGetResponseAsyncInterceptor
    internal class HTTPRequestGetResponseAsyncInterceptor : AHTTPRequestAsyncBeginInterceptor
    {
        public const string Name = "HTTPRequest GetResponseAsync Exit";

        public override String getName()
        {
            return Name;
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.HTTPRequestGetResponseAsyncInterceptor);
        }

        public override String getDescription()
        {
            return "HTTPRequest GetResponseAsync Exit Interceptor";
        }

        protected override bool IsAsyncCallAlreadyComplete(object invokedObject, object[] paramValues, object returnValue)
        {
            object task = returnValue; // returnValue is Task<WebResponse>
            // A null task counts as not complete, and the reflector is asked only for general
            // completion, not for successful completion.
            return ((task != null) && (TaskReflector.getInstance().IsCompleted(task))); // do not use IsCompletedSuccessfully()
        }

        protected internal override object GetCorrelationObject(object invokedObject, object[] paramValues, object returnValue)
        {
            // The returned task, not the request, is the key, so each GetResponseAsync call on one
            // request gets its own key.
            return returnValue;
        }
    }
}
