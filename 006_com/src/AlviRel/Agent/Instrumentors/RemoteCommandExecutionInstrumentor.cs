/*
 * Hooks the instance method Process.Start() so that a process launch reaches the "Process Start"
 * interceptor.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    /// <summary>
    /// Instrumentation for remote command execution.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class RemoteCommandExecutionInstrumentor : AInstrumentor
    {
        public const string ProcessStartInterceptor = "Process Start";
        
        public RemoteCommandExecutionInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance(false);            

            // Only the parameterless overload that returns Boolean is listed. Overloads with any
            // other signature are not matched.
            Instrumentation.AddClassToInstrument(
                "System.Diagnostics.Process",
                ClassMatchType.IsClass,
                new MethodMatch("System.Boolean Start()", ProcessStartInterceptor)                
            );
        }
    }
}
