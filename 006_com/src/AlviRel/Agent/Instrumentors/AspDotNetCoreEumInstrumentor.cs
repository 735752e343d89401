/*
 * Routes the ViewExecutor method OnExecuting(ViewContext) to the "ASP.NET Core ViewExecutor"
 * interceptor. The MethodMatch is given the interceptor name directly rather than a
 * MethodTransformation object, and no classes are ignored.
 */
using AlviRel.Agent.Conf;
using System.Reflection;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// This instrumentor is for end user monitoring.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class AspDotNetCoreEumInstrumentor : AInstrumentor, INetCoreInstrumentor
    {
        public const string ViewExecutorInterceptorName = "ASP.NET Core ViewExecutor";
        public const string InstrumentedClassName = "Microsoft.AspNetCore.Mvc.ViewFeatures.ViewExecutor";

        public AspDotNetCoreEumInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();
            Instrumentation.AddClassToInstrument(InstrumentedClassName,
                new MethodMatch("System.Void OnExecuting(Microsoft.AspNetCore.Mvc.Rendering.ViewContext)", ViewExecutorInterceptorName));
        }
    }
}
