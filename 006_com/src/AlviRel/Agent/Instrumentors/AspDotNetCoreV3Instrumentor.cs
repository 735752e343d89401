/*
 * Routes Invoke(HttpContext) of Microsoft.AspNetCore.Routing.EndpointMiddleware to the "ASP.NET
 * Core Endpoint Middleware" interceptor, using the default Instrumentation with no ignored
 * classes.
 */
using AlviRel.Agent.Conf;
using System.Reflection;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Captures information about an incoming HTTP transaction.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class AspDotNetCoreV3Instrumentor : AInstrumentor, INetCoreInstrumentor
    {
        public const string EndpointMiddlewareInterceptorName = "ASP.NET Core Endpoint Middleware";
        public const string InstrumentedClassName = "Microsoft.AspNetCore.Routing.EndpointMiddleware";
        public AspDotNetCoreV3Instrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();
            Instrumentation.AddClassToInstrument(InstrumentedClassName, new MethodMatch("System.Threading.Tasks.Task Invoke(Microsoft.AspNetCore.Http.HttpContext)", EndpointMiddlewareInterceptorName));
        }
    }
}
