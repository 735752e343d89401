/*
 * Records, for each HttpContext, the thread it is currently running on. It does this when an
 * intercepted method on the context returns, taking the thread from that method's first argument.
 * A HttpContextThreadContext stored in the request's Items keeps the current thread and a count of
 * thread switches, and the count is written to the trace log. MethodBegin does nothing and returns
 * null.
 */
using System;
using System.Web;
using System.Threading;
using AlviRel.Log;
using AlviRel.Agent.ASPdotNET;

namespace AlviRel.Agent.Interceptors
{
    internal class HttpContextCurrentThreadInterceptor : IInterceptor
    {
        public const string Name = "HttpContextCurrentThread";
        private const string execution_context = "AlviRel_execution_context";

        private readonly static LazyLogger Log = new LazyLogger("com.alvirel.tm.HttpContextCurrentThreadInterceptor");

        public string getName()
        {
            return Name;
        }

        public string getDescription()
        {
            return "HttpContextCurrentThread Interceptor";
        }

        public string InterceptorName => Name;

        public object MethodBegin(MethodExecutionEnv env)
        {
            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            HttpContext httpContext = env.This as HttpContext;
            // The thread may be null; the log line reads its id through a null-conditional.
            Thread context_thread = env.ParameterValues[0] as Thread; // System.Threading.Thread
            HttpContextThreadContext altContext;
            // One tracking object per request, created on first use under the
            // AlviRel_execution_context key.
            if (httpContext.Items.Contains(execution_context))
            {
                altContext = httpContext.Items[execution_context] as HttpContextThreadContext;
            }
            else
            {
                altContext = new HttpContextThreadContext();
                httpContext.Items[execution_context] = altContext;
            }

            // The thread is passed on every call, and ContextSwitches, read in the log line below,
            // is maintained by the tracking object itself.
            altContext.SetCurrentThread(context_thread);
            Log.Trace($"for HttpContext with hash: {httpContext.GetHashCode()} current execution thread id: {context_thread?.ManagedThreadId} count of thread switches: {altContext.ContextSwitches}");
        }
    }
}
