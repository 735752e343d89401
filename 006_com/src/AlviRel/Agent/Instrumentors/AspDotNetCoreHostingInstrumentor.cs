/*
 * Sends ProcessRequestAsync of the ASP.NET Core hosting application class to the "ASP.NET Core
 * Hosting Application" interceptor. The class is registered under two names that differ only by an
 * Internal namespace segment.
 */
using System.Reflection;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Captures information about an incoming HTTP transaction.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class AspDotNetCoreHostingInstrumentor : AInstrumentor
    {
        public const string HostingApplicationInterceptorName = "ASP.NET Core Hosting Application";
        public const string InstrumentationClassName2x = "Microsoft.AspNetCore.Hosting.Internal.HostingApplication";
        public const string InstrumentationClassName3x = "Microsoft.AspNetCore.Hosting.HostingApplication";

        public AspDotNetCoreHostingInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();
            // The nested Context parameter type is written with a plus sign, the CLR separator for
            // nested type names. On each line it must use the same namespace as the class it is
            // registered under.
            Instrumentation.AddClassAndMethodToInstrument(InstrumentationClassName2x, "System.Threading.Tasks.Task ProcessRequestAsync(Microsoft.AspNetCore.Hosting.Internal.HostingApplication+Context)", HostingApplicationInterceptorName);
            Instrumentation.AddClassAndMethodToInstrument(InstrumentationClassName3x, "System.Threading.Tasks.Task ProcessRequestAsync(Microsoft.AspNetCore.Hosting.HostingApplication+Context)", HostingApplicationInterceptorName);
        }
    }
}
