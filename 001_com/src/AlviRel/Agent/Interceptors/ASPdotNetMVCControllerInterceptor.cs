/*
 * Starts ASP.NET transactions at an MVC controller's execute call by walking from the
 * RequestContext argument to the underlying HttpContext. The argument's HttpContext property gives
 * the HttpContextBase wrapper, and the wrapper's private _context field gives the HttpContext
 * passed to the base MethodBegin. Under IIS pipeline instrumentation both the begin and the end
 * are skipped.
 */
using System.Web;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.config.xml;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.request;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Agent.Interceptors.NoDependency.Task;
using AlviRel.Common.Utilities.Injection;

namespace AlviRel.Agent.Interceptors
{
    internal class ASPdotNetMVCControllerInterceptor : AASPdotNetInterceptor, IInterceptor
    {
        public const string Name = "ASP.NET MVC Controller Execute";

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ASPdotNetMVCInterceptor");

        /// <summary>
        /// Public static getters built on first use and shared by every instance and any other code
        /// that reads them.
        /// </summary>
        public static DynamicMethodUtils.SafeGetterDelegate<object, object> GetHttpContextWrapper;
        public static DynamicMethodUtils.SafeGetterDelegate<HttpContext, object> GetHttpContext;

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "ASP.NET MVC Controller Execute Interceptor";
        }

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.ASP_DOTNET;
        }

        public override int getInterceptorId()
        {
            return -1;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            if (ASPdotNETNodeProperties.IISPipelineInstrumentation)
            {
                return null;
            }

            // The first argument is taken as the RequestContext; a null one ends the attempt with
            // a null state.
            object requestContext = env.ParameterValues[0];
            if (requestContext == null)
            {
                Log.Debug("RequestContext is null.");
                return null;
            }
            // The getter is bound from the first RequestContext seen and reused for all later
            // calls.
            DynamicMethodUtils.InitOnceGetterDelegate(ref GetHttpContextWrapper, requestContext, "HttpContext");
            object httpContextBase = GetHttpContextWrapper.Call(requestContext);
            if (httpContextBase == null)
            {
                Log.Debug("HttpContextBase is null.");
                return null;
            }

            // Reads the private _context field of the wrapper, which is typed here as HttpContext.
            DynamicMethodUtils.InitOnceGetterDelegate(ref GetHttpContext, httpContextBase, "_context");
            HttpContext httpContext = GetHttpContext.Call(httpContextBase);
            return MethodBegin(httpContext, env);
        }

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            // Mirrors the check in MethodBegin so an end is only processed when a begin could have
            // run.
            if (ASPdotNETNodeProperties.IISPipelineInstrumentation)
            {
                return;
            }
            base.MethodEnd(state, env);
        }
    }
}
