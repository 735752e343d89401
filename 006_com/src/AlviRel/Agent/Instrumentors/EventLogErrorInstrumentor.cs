using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class EventLogErrorInstrumentor : AInstrumentor
    {
        public const string InterceptorName = "EventLog Error";

        public EventLogErrorInstrumentor()
        {
            // WriteEntry is matched by its full signature, so only this exact overload, with a
            // byte array as the last parameter, is intercepted.
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            /* class declaration - Note there are 5 overloads of WriteEntry, and agent currently only instruments one of them, which is a currrently adequate way to detect Eventlog logger logging*/
            Instrumentation.AddClassAndMethodToInstrument("System.Diagnostics.EventLog",
                "System.Void WriteEntry(System.String,System.Diagnostics.EventLogEntryType,System.Int32,System.Int16,System.Byte[])", InterceptorName, 0);
        }
    }
}
