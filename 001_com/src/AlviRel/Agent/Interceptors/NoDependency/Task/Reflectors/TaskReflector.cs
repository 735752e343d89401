/*
 * Reads Task state through cached reflection delegates and attaches a per-task AlviRelState object
 * to the non-public instance field named by TorleLinStateName, when the runtime's Task type has
 * that field. Each getter and setter delegate is built on first use and kept in a static field, so
 * every caller shares it. TaskEndInterceptorHelper checks IsTask and HasAlviRelStateField before
 * calling GetOrCreateAlviRelState.
 */
using System;
using System.Reflection;
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Common.Utilities.Injection;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.async2;

namespace AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors
{
    /// <summary>
    /// Per-task agent data kept in the Task's field; TaskEndInterceptorHelper fills
    /// AsyncTransactionContext when it starts tracking a task.
    /// </summary>
    internal class AlviRelState
    {
        public AsyncUtils.BtValue BTValue;
        public ExitCallAsync ExitCallAsync;
        public BoundedConcurrentLinkedQueue<PendingMIDCAsyncObjects> PendingMidcAsyncObjectsQueue;
        public TransactionIdentificationContext ThreadCorrelationTxIdCtx;
        public AsyncTransactionContext AsyncTransactionContext;
    }

    internal class TaskReflector
    {
        /// <summary>
        /// Null if the type cannot be resolved, in which case IsTask and HasAlviRelStateField both
        /// return false.
        /// </summary>
        private static readonly Type TaskType = Type.GetType("System.Threading.Tasks.Task");
        private static readonly Type TaskGenericType = Type.GetType("System.Threading.Tasks.Task`1");
        private static readonly TaskReflector Instance = new TaskReflector();
        internal static TaskReflector getInstance() => Instance;

        private const string TorleLinStateName = "_appdstate";

        private static DynamicMethodUtils.SafeGetterDelegate<bool, object> _getIsCompleted;
        private static DynamicMethodUtils.SafeGetterDelegate<bool, object> _getIsCanceled;
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _getTorleLinState;
        private static DynamicMethodUtils.SafeSetterDelegate<object, object> _setTorleLinState;
        private static bool? _hasAlviRelStateField;

        public bool IsCompleted(object task)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getIsCompleted, TaskType, new[] { "IsCompleted" });
            return _getIsCompleted.Call(task);
        }

        public bool IsCanceled(object task)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getIsCanceled, TaskType, new[] { "IsCanceled" });
            return _getIsCanceled.Call(task);
        }

        public object GetResult(object task)
        {
            // A canceled task yields null without Result being read.
            return IsCanceled(task) ? null : DynamicMethodUtils.InitOnceGetterDelegateCache<object, object>(task, "Result").Call(task);
        }

        public bool HasAlviRelStateField()
        {
            // The reflection lookup runs only on the first call; later calls return the cached
            // answer.
            if (!_hasAlviRelStateField.HasValue)
            {
                _hasAlviRelStateField = TaskType?.GetField(TorleLinStateName, BindingFlags.NonPublic | BindingFlags.Instance) != null;
            }

            return _hasAlviRelStateField.Value;
        }

        public AlviRelState GetAlviRelState(object task)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getTorleLinState, TaskType, new[] { TorleLinStateName });
            return (AlviRelState)_getTorleLinState.Call(task);
        }

        public AlviRelState GetOrCreateAlviRelState(object task)
        {
            DynamicMethodUtils.InitOnceGetterDelegate(ref _getTorleLinState, TaskType, new[] { TorleLinStateName });
            // An existing state object is reused, so repeated calls on one task return the same
            // AlviRelState.
            var w = _getTorleLinState.Call(task);
            if (w != null)
            {
                return (AlviRelState)w;
            }

            // The setter delegate is built only when a new state object has to be stored.
            w = new AlviRelState();
            DynamicMethodUtils.InitOnceSetterDelegate(ref _setTorleLinState, TaskType, TorleLinStateName);
            _setTorleLinState.Call(task, w);
            return (AlviRelState)w;
        }

        public bool IsTask(object o)
        {
            return o != null && (TaskType?.IsInstanceOfType(o) ?? false);
        }

        public bool IsTaskWithResult(object o)
        {
            if (!IsTask(o))
            {
                return false;
            }

            var type = o.GetType();
            // Walks base types up to Task. A Task<int> matches Task`1 on the first step, a class
            // deriving from Task<int> matches one step up, and a plain Task never enters the loop
            // and returns false. The IsTask check above means Task is always reached, so the walk
            // ends.
            while (type != TaskType)
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == TaskGenericType)
                {
                    return true;
                }

                type = type.BaseType;
            }

            return false;
        }
    }
}
