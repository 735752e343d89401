/*
 * Instruments the ASP.NET Core MVC ResourceInvoker so that each invocation is reported under a
 * custom asynchronous root node, named after its controller or Razor page. The overrides work as a
 * set. ShouldContinueInstrumentation turns down calls already inside an asynchronous transaction.
 * RetrieveHttpContext wraps the intercepted invoker in a reflector and keeps it in
 * ResourceInvokerReflector. ConstructMvcName reads that same reflector to build the name, so it
 * relies on RetrieveHttpContext having already run on this instance.
 */
using AlviRel.Agent.Interceptors.AspDotNetCore;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using System.Diagnostics;

namespace AlviRel.Agent.Interceptors
{
    using Log;
    using AlviRel.Common.Utilities.Reflection;
    using AlviRel.Common.Utilities.TypeUtils;

    internal class AspDotNetCoreResourceInvokerInterceptor : AAspDotNetCoreInterceptor
    {
        public const string Name = "ASP.NET Core ResourceInvoker";
        private const string Delimiter = "/";
        private const string LOGGER_NAME = "com.alvirel.tm.AspDotNetCoreResourceInvokerInterceptor";
        /// <summary>
        /// InterceptedClassV2 and InterceptedClassV3x name the same ResourceInvoker type under the
        /// Infrastructure and Internal namespaces respectively, so either layout can be matched.
        /// </summary>
        public static readonly RuntimeType InterceptedClassV2 = new RuntimeType("Microsoft.AspNetCore.Mvc.Infrastructure.ResourceInvoker");
        public static readonly RuntimeType InterceptedClassV3x = new RuntimeType("Microsoft.AspNetCore.Mvc.Internal.ResourceInvoker");

        private static readonly RootNode RootNode = new RootNode("Asynchronous", "ASP.NET Core (Resource invoker)", RootNodeType.CUSTOM);
        private static readonly LazyLogger Log = new LazyLogger(LOGGER_NAME);

        /// <summary>
        /// Shared by all instances; each New call builds a fresh reflector around one invoker
        /// object, with the reflector type chosen through
        /// AspDotNetCoreConfiguration.GetReflectorType.
        /// </summary>
        private static ReflectorActivator<object, IResourceInvoker> _resourceInvokerActivator = new ReflectorActivator<object, IResourceInvoker>(AspDotNetCoreConfiguration.GetReflectorType);

        /// <summary>
        /// Assigned on every RetrieveHttpContext call and read later by ConstructMvcName, so it
        /// always holds the invoker most recently seen by this instance.
        /// </summary>
        private Reflector<object, IResourceInvoker> ResourceInvokerReflector { get; set; }

        internal protected override RootNode getRootNodeDefinition()
        {
            return RootNode;
        }

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "ASP.NET Core ResourceInvoker Interceptor";
        }

        public override string getLoggerName()
        {
            return LOGGER_NAME;
        }

        public override int getInterceptorId()
        {
            return com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.getInterceptorId(com.alvirel.ee.agent.appagent.kernel.bootimpl.FastInterceptorClassRegistry.Id.AspDotNetCoreInterceptor);
        }

        protected override bool ShouldTrackTransactionStartedAsynchronously => false;

        protected override bool ShouldContinueInstrumentation(MethodExecutionEnv env)
        {
            if (IsInAsyncTransactionContext)
            {
                Log.Debug("A transaction was already begun on the asynchronous execution stack");

                // Do not trace the target method (execute resourceinvoker) on the new thread,
                // because the interception is already beginning from ASP.NET Core 
                // on the other thread outside of this async execution stack.
                return false;
            }

            return true;
        }

        protected override Reflector<object, IHttpContext> RetrieveHttpContext(MethodExecutionEnv env)
        {
            ResourceInvokerReflector = _resourceInvokerActivator.New(env.This);
            
            // The null-conditional means that when the reflector has no wrapper, null is returned
            // instead of an HttpContext reflector.
            return ResourceInvokerReflector.Wrapper?.HttpContext;
        }

        protected override string ConstructMvcName()
        {
            // A controller-based action is checked before Razor Pages, and anything else yields
            // null. Example: controller Orders with action List gives "/Orders/List" when
            // ControllerActionNamingEnabled is on, and "/Orders" when it is off.
            if (ResourceInvokerReflector.Wrapper.IsControllerBased())
            {
                var controllerActionDescriptorReflector = ResourceInvokerReflector.GetControllerActionDescriptor();

                var mvcPath = new System.Text.StringBuilder();
                
                mvcPath.Append(Delimiter).Append(controllerActionDescriptorReflector.Wrapper.ControllerName);

                if (AspDotNetCoreConfiguration.ControllerActionNamingEnabled)
                {
                    mvcPath.Append(Delimiter).Append(controllerActionDescriptorReflector.Wrapper.ActionName);
                }

                return mvcPath.ToString();
            }
            else if (ResourceInvokerReflector.IsRazorPagesBased())
            {
                // A Razor page uses its ViewEnginePath unchanged, with no delimiter added.
                var mvcPath = ResourceInvokerReflector.GetPageActionDescriptor().Wrapper.ViewEnginePath;

                return mvcPath;
            }

            return null;
        }
    }
}
