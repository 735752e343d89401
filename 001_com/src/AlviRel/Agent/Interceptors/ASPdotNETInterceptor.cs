/*
 * Begins and ends ASP.NET transactions around an intercepted call that reaches a System.Web
 * HttpContext. Both ends do nothing when IIS pipeline instrumentation is configured. The context
 * is the call's argument when exactly one argument is passed; otherwise it is read from the
 * invoked object's _context member.
 */
using System;
using System.Text;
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
using AlviRel.Common.Utilities.Injection;

namespace AlviRel.Agent.Interceptors
{
    internal class ASPdotNetInterceptor : AASPdotNetInterceptor, IInterceptor
    {
        public const string Name = "ASP.NET";

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ASPdotNetInterceptor");

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "ASP.NET Interceptor";
        }

        public override string getEntryPointType()
        {
            return TransactionEntryPointTypeString.ASP_DOTNET;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            // With IIS pipeline instrumentation on, nothing starts here; MethodEnd checks the same
            // setting, so begin and end stay paired.
            if (ASPdotNETNodeProperties.IISPipelineInstrumentation)
            {
                return null;
            }

            var parameterValues = env.ParameterValues;
            HttpContext httpContext;

            // Example: a call with one HttpContext argument uses that argument directly. A call
            // with zero or two arguments falls back to reflection on the invoked object. A single
            // argument that is not an HttpContext yields null.
            if (parameterValues != null && parameterValues.Length == 1)
            {
                httpContext = parameterValues[0] as HttpContext;
            }
            else
            {
                httpContext = ReflectionUtility.invokeSimplePropertyOrFieldGetter(MethodExecutionEnvironmentUtils.Convert(env).getInvokedObject(), "_context", false) as HttpContext;
            }

            if (httpContext == null)
            {
                // Without a context no transaction is started, and the null state reaches the base
                // MethodEnd.
                Log.Warn("Failed to secure HttpContext");
                return null;
            }

            return MethodBegin(httpContext, env);
        }

        public override void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (ASPdotNETNodeProperties.IISPipelineInstrumentation)
            {
                return;
            }

            base.MethodEnd(state, env);
        }

        public override int getInterceptorId()
        {
            return -1;
        }
    }
}
