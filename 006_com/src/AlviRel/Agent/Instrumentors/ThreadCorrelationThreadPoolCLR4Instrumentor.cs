/*
 * Hooks the CLR4 thread pool at three points: the work queue's Enqueue and Dequeue, and the
 * execution of each IThreadPoolWorkItem. Each point has its own NoDependency transformation,
 * restricted to DotNet4. The instrumentor is disabled by default.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class ThreadCorrelationThreadPoolCLR4Instrumentor : AInstrumentor
    {
        /// <summary>
        /// This is the only key that differs from the CLR2 instrumentor; the enqueue and execution
        /// keys below carry the same strings there.
        /// </summary>
        public const string DequeueInterceptorName = "Forking Thread Pool CLR4 Callback Object Tracker";
        public const string EnqueueInterceptorName = "Forking Thread Pool Instance Tracker";
        public const string ThreadPoolInterceptorName = "Forking Thread Pool Execution Tracker";

        /// <summary>
        /// Reported as disabled by default, in the same way as the CLR2 thread-pool instrumentor.
        /// </summary>
        public override bool DisabledByDefault => true;

        public ThreadCorrelationThreadPoolCLR4Instrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance(false);
            /*
             * There are two classes that make up CLR4.0  ThreadPool stacks that we should instrument.
             *    1) ThreadPoolWorkQueue
             *    2) IThreadPoolWorkItem
             * */

            Instrumentation.AddClassToInstrument("System.Threading.ThreadPoolWorkQueue",
                ClassMatchType.IsClass,
                DotNetVersion.DotNet4,
                new MethodMatch("Dequeue", MethodMatchType.Name, new MethodTransformation(MethodTransformationType.NoDependency, DequeueInterceptorName)),
                new MethodMatch("Enqueue", MethodMatchType.Name, new MethodTransformation(MethodTransformationType.NoDependency, EnqueueInterceptorName))
            );

            // ImplementsInterface is used here, not the SearchAll variant used in other
            // instrumentors. The method is matched by the explicit-implementation name, which is
            // the interface name followed by ExecuteWorkItem.
            Instrumentation.AddClassToInstrument("System.Threading.IThreadPoolWorkItem",
                ClassMatchType.ImplementsInterface,
                DotNetVersion.DotNet4,
                new MethodMatch("System.Threading.IThreadPoolWorkItem.ExecuteWorkItem", MethodMatchType.Name, new MethodTransformation(MethodTransformationType.NoDependency, ThreadPoolInterceptorName))
            );
        }
    }
}
