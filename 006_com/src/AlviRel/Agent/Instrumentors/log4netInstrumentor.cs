/*
 * Instruments the Error and Fatal methods of classes implementing log4net.ILog, sorting them by
 * whether an Exception is passed. The two overloads taking an Object and an Exception go to the
 * exception transformation; the other twelve, plain messages and all Format variants, go to the
 * message transformation.
 */
namespace AlviRel.Agent.Instrumentors
{
    using AlviRel.Agent.Conf;
    using System.Reflection;

    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class log4netInstrumentor : AInstrumentor
    {
        public const string ExceptionInterceptorName = "log4net exception";
        public const string MessageInterceptorName = "log4net message";

        public log4netInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();

            // Only two transformation objects are made and shared across all fourteen entries, so
            // each entry's interceptor name depends only on whether it uses e or m.
            var e = new MethodTransformation(ExceptionInterceptorName);
            var m = new MethodTransformation(MessageInterceptorName);
            // Each Format family is listed with five overloads: one, two or three Object
            // arguments, an Object array, and an Object array with an IFormatProvider; no Debug,
            // Info or Warn methods are listed.
            Instrumentation.AddClassToInstrument("log4net.ILog", ClassMatchType.ImplementsInterface,
                new MethodMatch("System.Void Error(System.Object)", m),
                new MethodMatch("System.Void Error(System.Object,System.Exception)", e),
                new MethodMatch("System.Void ErrorFormat(System.String,System.Object)", m),
                new MethodMatch("System.Void ErrorFormat(System.String,System.Object[])", m),
                new MethodMatch("System.Void ErrorFormat(System.IFormatProvider,System.String,System.Object[])", m),
                new MethodMatch("System.Void ErrorFormat(System.String,System.Object,System.Object)", m),
                new MethodMatch("System.Void ErrorFormat(System.String,System.Object,System.Object,System.Object)", m),
                new MethodMatch("System.Void Fatal(System.Object)", m),
                new MethodMatch("System.Void Fatal(System.Object,System.Exception)", e),
                new MethodMatch("System.Void FatalFormat(System.String,System.Object)", m),
                new MethodMatch("System.Void FatalFormat(System.String,System.Object[])", m),
                new MethodMatch("System.Void FatalFormat(System.IFormatProvider,System.String,System.Object[])", m),
                new MethodMatch("System.Void FatalFormat(System.String,System.Object,System.Object)", m),
                new MethodMatch("System.Void FatalFormat(System.String,System.Object,System.Object,System.Object)", m)
                );
        }
    }
}
