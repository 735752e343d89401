/*
 * Instruments the generic Log method on ILogger implementations found by the search-all interface
 * match, and implements INetCoreInstrumentor.
 */
namespace AlviRel.Agent.Instrumentors
{
    using AlviRel.Agent.Conf;
    using System.Reflection;

    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class MsExtensionsILoggerInstrumentor : AInstrumentor, INetCoreInstrumentor
    {
        public const string MsExtensionsILoggerInterceptorName = "Microsoft.Extensions ILogger";

        public MsExtensionsILoggerInstrumentor()
        {
            // Two match strings share one interceptor name: the first is Log<T1> as a class
            // declares it publicly, the second carries the interface prefix that an explicit
            // interface implementation has in its metadata name.
            Instrumentation = CreateDefaultInstrumentationInstance();

            // negative offset because LoggerExtensions provides a Log extension method
            Instrumentation.AddClassToInstrument("Microsoft.Extensions.Logging.ILogger", ClassMatchType.ImplementsInterfaceSearchAll,
                new MethodMatch("System.Void Log<T1>(Microsoft.Extensions.Logging.LogLevel,Microsoft.Extensions.Logging.EventId,T1,System.Exception,System.Func`3<T1,System.Exception,System.String>)", MsExtensionsILoggerInterceptorName, -1),
                new MethodMatch("System.Void Microsoft.Extensions.Logging.ILogger.Log<T1>(Microsoft.Extensions.Logging.LogLevel,Microsoft.Extensions.Logging.EventId,T1,System.Exception,System.Func`3<T1,System.Exception,System.String>)", MsExtensionsILoggerInterceptorName, -1)
            );
        }
    }
}
