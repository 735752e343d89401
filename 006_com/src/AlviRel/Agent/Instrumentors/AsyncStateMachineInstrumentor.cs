/*
 * Declares public interceptor names for awaiter announcements and async state machine execution.
 * Its constructor registers no classes or methods and only creates the default Instrumentation.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class AsyncStateMachineInstrumentor : AInstrumentor
    {
        public const string AwaiterAnnouncementInterceptorName = "Awaiter Announcement";
        public const string YieldAwaiterAnnounecementInterceptorName = "YieldAwaiter Announcement";
        public const string AsyncStateMachineBoxExecuteInterceptorName = "AsyncStateMachineBox Execute";
        public const string MoveNextRunnerExecuteInterceptorName = "MoveNextRunner Execute";

        /// <summary>
        /// The constructor is protected internal, so the class can be created within the assembly
        /// or through a subclass. Unlike the other concrete instrumentors here, the class is not
        /// sealed.
        /// </summary>
        protected internal AsyncStateMachineInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance();
        }
    }
}
