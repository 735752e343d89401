/*
 * Adds the .NET Core async machinery hooks to the instrumentation set up by the
 * AsyncStateMachineInstrumentor base constructor, which must run first because Instrumentation is
 * used here without being assigned. Awaiter registration points on TaskAwaiter and YieldAwaiter
 * lead to the awaiter announcement interceptors. The places where a state machine runs, the box's
 * MoveNext and ExecuteFromThreadPool and the MoveNextRunner variants, lead to the execute
 * interceptors. Every transformation is of the NoDependency type and uses interceptor names
 * inherited from the base class.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class NetCore20AsyncStateMachineInstrumentor : AsyncStateMachineInstrumentor, INetCoreInstrumentor
    {
        public NetCore20AsyncStateMachineInstrumentor() : base()
        {
            /* Combined implementation of awaiter announcer between .NET Core 2.1, net46, and net47
             * No definition for YieldAwaiter in net46 or net47 */
            Instrumentation.AddClassToInstrument("System.Runtime.CompilerServices.TaskAwaiter",
                ClassMatchType.IsClass,
                new MethodMatch("System.Void UnsafeOnCompletedInternal(System.Threading.Tasks.Task,System.Runtime.CompilerServices.IAsyncStateMachineBox,System.Boolean)",
                                    new MethodTransformation(MethodTransformationType.NoDependency, AwaiterAnnouncementInterceptorName, -1)));
            // This YieldAwaiter method is an explicit implementation of
            // IStateMachineBoxAwareAwaiter, so the signature carries the interface-qualified
            // method name.
            Instrumentation.AddClassToInstrument("System.Runtime.CompilerServices.YieldAwaitable+YieldAwaiter",
                ClassMatchType.IsClass,
                new MethodMatch("System.Void System.Runtime.CompilerServices.IStateMachineBoxAwareAwaiter.AwaitUnsafeOnCompleted(System.Runtime.CompilerServices.IAsyncStateMachineBox)",
                                    new MethodTransformation(MethodTransformationType.NoDependency, YieldAwaiterAnnounecementInterceptorName, -1)));
            // The generic state machine box is registered twice, once for MoveNext and once for
            // ExecuteFromThreadPool, and both entries share the box execute interceptor name.
            Instrumentation.AddClassToInstrument("System.Runtime.CompilerServices.AsyncTaskMethodBuilder`1+AsyncStateMachineBox`1",
                ClassMatchType.IsClass,
                new MethodMatch("System.Void MoveNext()",
                                    new MethodTransformation(MethodTransformationType.NoDependency, AsyncStateMachineBoxExecuteInterceptorName, -1)));
            Instrumentation.AddClassToInstrument("System.Runtime.CompilerServices.AsyncTaskMethodBuilder`1+AsyncStateMachineBox`1",
                ClassMatchType.IsClass,
                new MethodMatch("System.Void ExecuteFromThreadPool(System.Threading.Thread)",
                                    new MethodTransformation(MethodTransformationType.NoDependency, AsyncStateMachineBoxExecuteInterceptorName, -1)));
            // RunWithDefaultContext here, and RunWithCapturedContext on the WithContext runner
            // below, both map to the MoveNextRunner execute interceptor.
            Instrumentation.AddClassToInstrument("System.Runtime.CompilerServices.AsyncMethodBuilderCore+MoveNextRunner",
                ClassMatchType.IsClass,
                new MethodMatch("System.Void RunWithDefaultContext()",
                                    new MethodTransformation(MethodTransformationType.NoDependency, MoveNextRunnerExecuteInterceptorName, -1)));
            Instrumentation.AddClassToInstrument("System.Runtime.CompilerServices.AsyncMethodBuilderCore+MoveNextRunnerWithContext",
                ClassMatchType.IsClass,
                new MethodMatch("System.Void RunWithCapturedContext()",
                                    new MethodTransformation(MethodTransformationType.NoDependency, MoveNextRunnerExecuteInterceptorName, -1))); 
            // TaskAwaiter gets a second class entry here. Besides the box-based
            // UnsafeOnCompletedInternal above, the Action-based OnCompletedInternal is matched as
            // well, and likewise YieldAwaiter's UnsafeOnCompleted(Action) below. These last two
            // entries are the same ones NetFxAsyncStateMachineInstrumentor registers.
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
