/*
 * Instruments the ASP.NET Core hosting application so the shared ASP.NET Core base interceptor can
 * start transactions for it. The class supplies fixed identity values and two hooks: the HTTP
 * context comes from the intercepted method's first argument through a hosting-context reflector,
 * and the transaction name is the request path. Instrumentation is never vetoed, and the base
 * class tracks the transaction as started asynchronously.
 */
using AlviRel.Agent.Interceptors.AspDotNetCore;
using AlviRel.Agent.Interceptors.Reflectors;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;

namespace AlviRel.Agent.Interceptors
{
    internal class AspDotNetCoreHostingInterceptor : AAspDotNetCoreInterceptor
    {
        /// <summary>
        /// The hosting application type is matched under two namespaces, so either name can be
        /// intercepted.
        /// </summary>
        public static readonly RuntimeType
            InterceptedClass2x = new RuntimeType("Microsoft.AspNetCore.Hosting.Internal.HostingApplication");

        public static readonly RuntimeType
            InterceptedClass3x = new RuntimeType("Microsoft.AspNetCore.Hosting.HostingApplication");

        public const string Name = "ASP.NET Core Hosting Application";
        private const string LOGGER_NAME = "com.alvirel.tm.AspDotNetCoreHostingInterceptor";

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.AspDotNetCoreHostingInterceptor");

        private static readonly RootNode RootNode =
            new RootNode("Asynchronous", "ASP.NET Core (Hosting application)", RootNodeType.CUSTOM);

        /// <summary>
        /// Shared by all instances; it wraps a raw object in an IHostingContext reflector whose
        /// type comes from AspDotNetCoreConfiguration.GetReflectorType.
        /// </summary>
        private static ReflectorActivator<object, IHostingContext> _hostingContextActivator =
            new ReflectorActivator<object, IHostingContext>(AspDotNetCoreConfiguration.GetReflectorType);

        public AspDotNetCoreHostingInterceptor()
        {
        }

        protected internal override RootNode getRootNodeDefinition()
        {
            return RootNode;
        }

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "ASP.NET Core Hosting Application Interceptor";
        }

        public override string getLoggerName()
        {
            return LOGGER_NAME;
        }

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id
                .AspDotNetCoreInterceptor);
        }

        protected override bool ShouldTrackTransactionStartedAsynchronously => true;

        protected override bool ShouldContinueInstrumentation(MethodExecutionEnv env)
        {
            return true;
        }

        protected override Reflector<object, IHttpContext> RetrieveHttpContext(MethodExecutionEnv env)
        {
            // The first argument is taken as the hosting context; a missing wrapper yields null
            // instead of an exception.
            return _hostingContextActivator.New(env.ParameterValues[0]).Wrapper?.HttpContext;
        }

        protected override string ConstructMvcName()
        {
            // Names the transaction by the raw request path, or null when the request wrapper is
            // absent.
            return HttpRequest.Wrapper?.Path;
        }
    }
}
