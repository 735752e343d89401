using System.Runtime.ExceptionServices;

using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;
using AlviRel.Common.Utilities.Reflection;

using TaskHelper = AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors.TaskReflector.TaskReflectionHelper;
using TaskHelperApi = AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors.TaskReflector.TaskReflectionHelper.Api;

namespace AlviRel.Agent.Interceptors.Async.AwaitContinuation.Reflectors
{
    /// <summary>
    /// Implementations find the real continuation inside a wrapper object.
    /// </summary>
    internal interface IContinuationWrapperReflector
    {
        bool IsContinuationWrapper(object o);
        object GetContinuation(object continuationWrapper);
    }

    /// <summary>
    /// This reflector stores agent state on a MoveNext runner. Check HasAlviRelStateField before
    /// Set or Get.
    /// </summary>
    internal interface IMoveNextRunnerReflector
    {
        object GetStateMachineType(object o);
        bool IsMoveNextRunner(object o);
        bool HasAlviRelStateField();
        void SetAlviRelState(object o, object state);
        object GetAlviRelState(object o);
    }

    /// <summary>
    /// GetOrCreate adds state when none exists, while GetAlviRelState only reads it.
    /// </summary>
    internal interface IAsyncStateMachineBoxReflector
    {
        object GetStateMachineType(object o);
        bool IsAsyncStateMachineBox(object o);
        bool HasAlviRelStateField();
        AlviRelState GetOrCreateAlviRelState(object task);
        AlviRelState GetAlviRelState(object task);
    }
}
