/*
 * Adds the .NET Framework async hooks to the instrumentation created by the
 * AsyncStateMachineInstrumentor base constructor. MoveNextRunner.Run covers resumed state
 * machines, and the Action-based TaskAwaiter.OnCompletedInternal and
 * YieldAwaiter.UnsafeOnCompleted cover awaiter registration. The two awaiter entries match the
 * last two of the .NET Core variant; only the runner differs, with a single Run() here in place of
 * RunWithDefaultContext and RunWithCapturedContext.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class NetFxAsyncStateMachineInstrumentor : AsyncStateMachineInstrumentor, INetFxInstrumentor
    {
        public NetFxAsyncStateMachineInstrumentor() : base()
        {
            Instrumentation.AddClassToInstrument("System.Runtime.CompilerServices.AsyncMethodBuilderCore+MoveNextRunner",
                ClassMatchType.IsClass,
                new MethodMatch("System.Void Run()",
                                    new MethodTransformation(MethodTransformationType.NoDependency, MoveNextRunnerExecuteInterceptorName, -1)));

            Instrumentation.AddClassToInstrument("System.Runtime.CompilerServices.TaskAwaiter",
                ClassMatchType.IsClass,
                new MethodMatch("System.Void OnCompletedInternal(System.Threading.Tasks.Task,System.Action,System.Boolean,System.Boolean)",
                                    new MethodTransformation(MethodTransformationType.NoDependency, AwaiterAnnouncementInterceptorName, -1)));
            Instrumentation.AddClassToInstrument("System.Runtime.CompilerServices.YieldAwaitable+YieldAwaiter",
                ClassMatchType.IsClass,
                new MethodMatch("System.Void UnsafeOnCompleted(System.Action)",
                                    new MethodTransformation(MethodTransformationType.NoDependency, YieldAwaiterAnnounecementInterceptorName, -1)));
        }
    }
}
