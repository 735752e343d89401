/*
 * Routes the parameterless InvokeAsync of the MVC ResourceInvoker to the "ASP.NET Core
 * ResourceInvoker" interceptor. The class is registered under two full names, one in
 * Microsoft.AspNetCore.Mvc.Infrastructure and one in Microsoft.AspNetCore.Mvc.Internal, so a type
 * under either name is matched with the same signature.
 */
using AlviRel.Agent.Conf;
using System.Reflection;
namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Captures information about an incoming HTTP transaction.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class AspDotNetCoreV2Instrumentor : AInstrumentor
    {
        public const string ResourceInvokerInterceptorName = "ASP.NET Core ResourceInvoker";
        public const string InstrumentedClassNameV2 = "Microsoft.AspNetCore.Mvc.Infrastructure.ResourceInvoker";
        public const string InstrumentedClassNameV3x = "Microsoft.AspNetCore.Mvc.Internal.ResourceInvoker";

        public AspDotNetCoreV2Instrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            Instrumentation.AddClassToInstrument(InstrumentedClassNameV2, new MethodMatch("System.Threading.Tasks.Task InvokeAsync()", ResourceInvokerInterceptorName));
            Instrumentation.AddClassToInstrument(InstrumentedClassNameV3x, new MethodMatch("System.Threading.Tasks.Task InvokeAsync()", ResourceInvokerInterceptorName));

        }
    }
}
