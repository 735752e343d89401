/*
 * Extends TaskInstrumentor with one more Task.ExecuteWithThreadLocal overload that also takes a
 * Thread.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class NetCore20TaskInstrumentor
        : TaskInstrumentor, INetCoreInstrumentor
    {
        /// <summary>
        /// The base constructor has already created Instrumentation and added its matches, so this
        /// call appends to that set.
        /// </summary>
        public NetCore20TaskInstrumentor()
        {
            // Reuses the base ExecuteInterceptorName, so this overload reports to the same
            // interceptor as the one-argument version.
            Instrumentation.AddClassToInstrument(
                "System.Threading.Tasks.Task",
                new MethodMatch("System.Void ExecuteWithThreadLocal(System.Threading.Tasks.Task&,System.Threading.Thread)", new MethodTransformation(MethodTransformationType.NoDependency, ExecuteInterceptorName))
            );
        }
    }
}
