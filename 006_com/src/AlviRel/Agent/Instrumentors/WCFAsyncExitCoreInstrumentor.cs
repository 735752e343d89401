using System;
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Instrumentor class for WCF async method calls on the client side (exit) in .NET Core.
    /// </summary>
    /// <seealso cref="AlviRel.Agent.Instrumentors.AWCFAsyncExitInstrumentor" />
    /// <seealso cref="INetCoreInstrumentor" />
    [Obfuscation(ApplyToMembers = false, Exclude = true)]
    internal sealed class WCFAsyncExitCoreInstrumentor : AWCFAsyncExitInstrumentor, INetCoreInstrumentor
    {
        /// <summary>
        /// The service channel proxy class interceptor name
        /// </summary>
        public const string InvokeTaskInterceptorName = "WCF Async InvokeTask";

        /// <summary>
        /// The base constructor runs first, so Instrumentation already exists when the class is
        /// added below.
        /// </summary>
        public WCFAsyncExitCoreInstrumentor()
            : base()
        {
            // Adds the async InvokeTaskService entry point on top of whatever the base class
            // already registers.
            this.Instrumentation.AddClassToInstrument(
                "System.ServiceModel.Channels.ServiceChannelProxy",
                new MethodMatch("System.Object InvokeTaskService(System.ServiceModel.Channels.MethodCall,System.ServiceModel.Dispatcher.ProxyOperationRuntime)", InvokeTaskInterceptorName)
            );
        }
    }
}
