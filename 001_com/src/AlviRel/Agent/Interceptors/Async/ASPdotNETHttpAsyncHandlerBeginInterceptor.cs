/*
 * Begin-side interceptor for IHttpAsyncHandler begin calls, used only when IIS pipeline
 * instrumentation is off. It takes the HttpContext from the first of exactly three arguments. When
 * the returned IAsyncResult has already completed, the transaction ends at method end instead of
 * being tracked.
 */
using System;
using System.Web;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.Async
{
    internal class ASPdotNETHttpAsyncHandlerBeginInterceptor : AASPdotNETAsyncBeginEntryInterceptor
    {
        public const string Name = "ASP.NET IHttpAsyncHandler Begin";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ASPdotNETHttpAsyncHandlerBeginInterceptor");

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "ASP.NET IHttpAsyncHandler Begin Interceptor";
        }

        protected override bool IsActive
        {
            // The opposite test to HttpApplicationBeginEntryInterceptor, so only one of the two
            // styles of entry interception is active at a time.
            get { return !ASPdotNETNodeProperties.IISPipelineInstrumentation; }
        }

        protected override HttpContext GetHttpContext(MethodExecutionEnv env)
        {
            var args = env.ParameterValues;
            // Any argument count other than three is logged and gives no context; a first argument
            // that is not an HttpContext also gives null.
            if (args.Length != 3)
            {
                Log.Warn("3 parameters are expected");
                return null;
            }

            return args[0] as HttpContext;
        }

        protected override bool IsCompletedOnMethodEnd(MethodExecutionEnv env)
        {
            var asyncResult = env.Returnvalue as IAsyncResult;
            // A result that completed synchronously lets the base MethodEnd end the transaction
            // immediately.
            return asyncResult != null && asyncResult.IsCompleted;
        }

        public override int getInterceptorId()
        {
            return -1;
        }
    }
}
