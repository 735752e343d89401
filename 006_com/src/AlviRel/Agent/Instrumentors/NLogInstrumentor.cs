/*
 * Registers NLog.Logger methods for interception and sends each to one of three interceptor keys.
 * Overloads that carry a System.Exception go to the exception key, plain Error and Fatal calls go
 * to the message key, and Log calls go to the log key. All matches are built once, in the
 * constructor, and the three constants are the only link between a match and its interceptor.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class NLogInstrumentor : AInstrumentor
    {
        /// <summary>
        /// Key for the exception-taking overloads listed by full signature, and for ErrorException
        /// and FatalException, which are matched by name.
        /// </summary>
        public const string ExceptionInterceptorName = "NLog Exception";
        /// <summary>
        /// Key for Error and Fatal matched by name alone, so it covers every overload of those
        /// names that no signature entry names.
        /// </summary>
        public const string MessageInterceptorName = "NLog Message";
        /// <summary>
        /// Key for Log matched by name. The two Log overloads that take an exception are also
        /// listed by signature under the exception key, with -1 instead of 0 as their last
        /// argument.
        /// </summary>
        public const string LogInterceptorName = "NLog Log";

        public NLogInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            // Each signature string is the return type, then the name, then the parameter type
            // names separated by commas with no spaces. Error and Fatal are listed with the
            // exception both before and after the message, so each order needs its own entry.
            Instrumentation.AddClassToInstrument(
                "NLog.Logger",
                new MethodMatch("System.Void Error(System.String,System.Exception)", MethodMatchType.Signature, ExceptionInterceptorName, 0),
                new MethodMatch("System.Void Error(System.Exception,System.String)", MethodMatchType.Signature, ExceptionInterceptorName, 0),
                new MethodMatch("System.Void Fatal(System.String,System.Exception)", MethodMatchType.Signature, ExceptionInterceptorName, 0),
                new MethodMatch("System.Void Fatal(System.Exception,System.String)", MethodMatchType.Signature, ExceptionInterceptorName, 0),
                new MethodMatch("System.Void Error(System.Exception,System.String,System.Object[])", MethodMatchType.Signature, ExceptionInterceptorName, 0),
                new MethodMatch("System.Void Fatal(System.Exception,System.String,System.Object[])", MethodMatchType.Signature, ExceptionInterceptorName, 0),
                new MethodMatch("System.Void Error(System.Exception,System.IFormatProvider,System.String,System.Object[])", MethodMatchType.Signature, ExceptionInterceptorName, 0),
                new MethodMatch("System.Void Fatal(System.Exception,System.IFormatProvider,System.String,System.Object[])", MethodMatchType.Signature, ExceptionInterceptorName, 0),
                new MethodMatch("System.Void Log(NLog.LogLevel,System.Exception,System.String,System.Object[])", MethodMatchType.Signature, ExceptionInterceptorName, -1),
                new MethodMatch("System.Void Log(NLog.LogLevel,System.Exception,System.IFormatProvider,System.String,System.Object[])", MethodMatchType.Signature, ExceptionInterceptorName, -1),
                new MethodMatch("Error", MethodMatchType.Name, MessageInterceptorName, 0),
                new MethodMatch("Fatal", MethodMatchType.Name, MessageInterceptorName, 0),
                new MethodMatch("ErrorException", MethodMatchType.Name, ExceptionInterceptorName, 0),
                new MethodMatch("FatalException", MethodMatchType.Name, ExceptionInterceptorName, 0),
                new MethodMatch("Log", MethodMatchType.Name, LogInterceptorName, 0));
        }
    }
}
