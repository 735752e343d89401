/*
 * Begin-side interceptor for asynchronous MVC controller execution, active only when IIS pipeline
 * instrumentation is off. It reaches the HttpContext from the request context argument through two
 * reflective getters cached on static fields of ASPdotNetMVCControllerInterceptor. The first
 * getter reads the HttpContext property, and the second reads that wrapper's _context field.
 * Whether the BT starts pending follows the MVC ignore-404 setting. A returned IAsyncResult is
 * never treated as complete at method end.
 */
using System.Diagnostics;
using System.Reflection;
using System.Web;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.snapshot;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Interceptors.Async
{
    internal class ASPdotNETMVCControllerBeginInterceptor : AASPdotNETAsyncBeginEntryInterceptor
    {
        public const string Name = "ASP.NET MVC Controller Begin";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ASPdotNETMVCActionBeginInterceptor");

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "ASP.NET MVC Controller Begin Interceptor";
        }

        public override int getInterceptorId()
        {
            return -1;
        }

        public override bool isBTPendingInitially()
        {
            // With the ignore-404 setting on, the BT starts pending; the end interceptor then
            // filters it on a 404 and validates it otherwise.
            return ASPdotNETNodeProperties.IsMvcIgnore404Enabled;
        }

        protected override bool IsActive
        {
            get { return !ASPdotNETNodeProperties.IISPipelineInstrumentation; }
        }

        protected override HttpContext GetHttpContext(MethodExecutionEnv env)
        {
            // The first argument is taken as the request context.
            var requestContext = env.ParameterValues[0];
            if (requestContext == null)
            {
                Log.Debug("RequestContext is null.");
                return null;
            }

            // The getter delegate is stored in a shared static field and then called below; it
            // binds to public, non-public, instance and static members.
            DynamicMethodUtils.InitOnceGetterDelegate<object, object>(ref ASPdotNetMVCControllerInterceptor.GetHttpContextWrapper, requestContext, "HttpContext", false, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            var context = ASPdotNetMVCControllerInterceptor.GetHttpContextWrapper.Call(requestContext);
            if (context == null)
            {
                Log.Debug("HttpContextBase is null.");
                return null;
            }

            // Second hop, from the HttpContextBase wrapper to the HttpContext held in its _context
            // field.
            DynamicMethodUtils.InitOnceGetterDelegate<HttpContext, object>(ref ASPdotNetMVCControllerInterceptor.GetHttpContext, context, "_context", false, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return ASPdotNetMVCControllerInterceptor.GetHttpContext.Call(context);
        }

        protected override bool IsCompletedOnMethodEnd(MethodExecutionEnv env)
        {
            // Always false, so MethodEnd offers any returned IAsyncResult for tracking whatever
            // its IsCompleted says.
            return false;
        }
    }
}
