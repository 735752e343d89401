/*
 * Base for the task instrumentors. It hooks scheduling on every TaskScheduler subclass, and task
 * finish and execution on Task, each with a NoDependency transformation. Subclasses receive this
 * set already built and can append to it.
 */
using System.Reflection;
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal abstract class TaskInstrumentor : AInstrumentor
    {
        /// <summary>
        /// Attached to QueueTask, which is reached when a task is handed to a scheduler.
        /// </summary>
        public const string ScheduleInterceptorName = "Task Schedule";
        public const string EndInterceptorName = "Task End";
        /// <summary>
        /// Also reused by NetCore20TaskInstrumentor for its two-argument ExecuteWithThreadLocal.
        /// </summary>
        public const string ExecuteInterceptorName = "Task Execute";

        /// <summary>
        /// Subclass constructors run after this one, so Instrumentation already exists when they
        /// add to it.
        /// </summary>
        protected internal TaskInstrumentor()
        {
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            // InheritsSearchAll applies the QueueTask match to scheduler types that derive from
            // TaskScheduler.
            Instrumentation.AddClassToInstrument(
                "System.Threading.Tasks.TaskScheduler",
                ClassMatchType.InheritsSearchAll,
                new MethodMatch("System.Void QueueTask(System.Threading.Tasks.Task)", new MethodTransformation(MethodTransformationType.NoDependency, ScheduleInterceptorName))
            );

            Instrumentation.AddClassToInstrument(
                "System.Threading.Tasks.Task",
                new MethodMatch("System.Void FinishContinuations()", new MethodTransformation(MethodTransformationType.NoDependency, EndInterceptorName)),
                new MethodMatch("System.Void ExecuteWithThreadLocal(System.Threading.Tasks.Task&)", new MethodTransformation(MethodTransformationType.NoDependency, ExecuteInterceptorName))
            );
        }
    }
}
