/*
 * An instance tracker for thread-pool queuing that treats the first argument as the forked job.
 * Before the base tracking runs, it drops two kinds of job. The first is a
 * QueueUserWorkItemCallback whose WaitCallback target lives in a System.Web namespace or whose
 * state is a TimerQueueTimer. The second is a Task whose action delegate targets a System.Web.Mvc
 * type. Private runtime fields are read through getter delegates built once by reflection in the
 * static constructor. If a type or field is missing, filtering for that kind is switched off and
 * such jobs are tracked normally. The technique name is built once, from the configured component
 * name.
 */
using System;
using System.Reflection;
using System.Threading;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using AlviRel.Agent.Interceptors.Async;

namespace AlviRel.Agent.Interceptors
{
    internal class ThreadPoolInstanceTrackerInterceptor
        : ADotNetForkingThreadInstanceTrackerInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ThreadPoolInstanceTrackerInterceptor");

        private const string _name = "Forking Thread Pool Instance Tracker";

        /// <summary>
        /// Null whenever the field could not be found, which the filter methods treat as "do not
        /// filter".
        /// </summary>
        private static Func<object, object> _waitCallbackGetter;
        private static Func<object, object> _actionGetter;
        /// <summary>
        /// Built lazily from the first candidate instance, not in the static constructor.
        /// </summary>
        private static DynamicMethodUtils.SafeGetterDelegate<object, object> _stateGetter;
        private static Type _typeQueueUserWorkItemCallback;
        private static Type _typeTask;
        private static Type _typeTimerQueueTimer;

        private const string TypeNameQueueUserWorkItemCallback = "System.Threading.QueueUserWorkItemCallback";
        private const string TypeNameTask = "System.Threading.Tasks.Task";
        private const string TypeNameTimerQueueTimer = "System.Threading.TimerQueueTimer";

        private const string THREAD_POOL_CORRELATION = "Thread Pool Correlation";

        // these values shouldn't change, meaning we can't have controller change them, so making static
        private static string invokedServiceName;

        /// <summary>
        /// Runs once, before the first use of the class, so every filter check sees the reflection
        /// results.
        /// </summary>
        static ThreadPoolInstanceTrackerInterceptor()
        {
            InitQueueWorkingItemFiltering();
            InitTaskFiltering();
        }

        internal static void InitQueueWorkingItemFiltering()
        {
            try
            {
                // Type.GetType returns null rather than throwing when the type cannot be found,
                // which then leaves filtering off.
                _typeQueueUserWorkItemCallback = Type.GetType(TypeNameQueueUserWorkItemCallback);
                _typeTimerQueueTimer = Type.GetType(TypeNameTimerQueueTimer);
            }
            catch (Exception e)
            {
                Log.Warn($"Failed to locate type. Exception: {e}");
            }

            if (_typeQueueUserWorkItemCallback == null)
            {
                return;
            }

            // Two field names are tried, and the first one found is used.
            var callbackField = _typeQueueUserWorkItemCallback.GetField("callback", BindingFlags.NonPublic | BindingFlags.Instance) ?? _typeQueueUserWorkItemCallback.GetField("_callback", BindingFlags.NonPublic | BindingFlags.Instance);
            if (callbackField != null)
            {
                _waitCallbackGetter = DynamicMethodUtils.CreateGetterDelegate<object, object>(callbackField);

                if (_waitCallbackGetter != null)
                {
                    return;
                }
            }

            // Clearing both makes FilterQueueUserWorkItemCallback return false at once, so these
            // jobs are tracked.
            Log.Warn("Failed to locate a callback field in System.Threading.QueueUserWorkItemCallback");
            _waitCallbackGetter = null;
            _typeQueueUserWorkItemCallback = null;
        }

        private static void InitTaskFiltering()
        {
            try
            {
                _typeTask = Type.GetType(TypeNameTask);
            }
            catch (Exception e)
            {
                Log.Warn($"Failed to locate type {TypeNameTask}, Exception: " + e);
            }

            if (_typeTask == null)
            {
                return;
            }

            // Only this one field name is tried for Task, so without it Task filtering stays off.
            var actionField = _typeTask.GetField("m_action", BindingFlags.NonPublic | BindingFlags.Instance);
            if (actionField != null)
            {
                _actionGetter = DynamicMethodUtils.CreateGetterDelegate<object, object>(actionField);

                if (_actionGetter != null)
                {
                    return;
                }
            }

            Log.Warn($"Failed to locate a m_action field in {_typeTask}");
            _actionGetter = null;
            _typeTask = null;
        }

        public override string InterceptorName => _name;
        public static string Name => _name;

        /// <summary>
        /// Returns true when the job should not be tracked.
        /// </summary>
        internal static bool FilterQueueUserWorkItemCallback(object forkedJobInstance)
        {
            if (_typeQueueUserWorkItemCallback == null || _waitCallbackGetter == null)
            {
                return false;
            }

            var candidate = forkedJobInstance;

            // An exact type match, so subclasses are not filtered, unlike the Task check, which
            // uses IsAssignableFrom.
            if (candidate.GetType() == _typeQueueUserWorkItemCallback)
            {
                object callback = _waitCallbackGetter(candidate);
                if (callback != null)
                {
                    var wait = callback as WaitCallback;
                    if (wait != null && wait.Target?.GetType() != null)
                    {
                        var type = wait.Target.GetType();
                        var ns = type.Namespace;
                        // An ordinal prefix test, so System.Web and every namespace beginning with
                        // that text matches.
                        if (ns != null && ns.StartsWith("System.Web", StringComparison.Ordinal))
                        {
                            return true;
                        }
                    }
                }

                // The "state" getter is created once from the first matching instance and then
                // reused for later calls.
                DynamicMethodUtils.InitOnceGetterDelegate(ref _stateGetter, candidate, "state");
                object state = _stateGetter.Call(candidate);

                // Work queued by timers is skipped. If TimerQueueTimer was not found its type is
                // null, and this never matches.
                if (state != null && state.GetType() == _typeTimerQueueTimer)
                {
                    return true;
                }
            }

            return false;
        }

        private bool FilterTaskAction(object forkedJobInstance)
        {
            if (_typeTask == null || _actionGetter == null)
            {
                return false;
            }

            // IsAssignableFrom also accepts types derived from Task, such as Task<TResult>.
            if (_typeTask.IsAssignableFrom(forkedJobInstance.GetType()))
            {
                object action = _actionGetter(forkedJobInstance);
                if (action != null)
                {
                    var del = action as Delegate;
                    if (del != null)
                    {
                        Log.Debug($"Action Delegate Type: {del.GetType().FullName}");
                        if (del.Target != null)
                        {
                            Log.Debug($"Action Delegate Target Type: {del.Target.GetType().FullName}");
                            if (del.Target.GetType() != null)
                            {
                                var ns = del.Target.GetType().Namespace;
                                // Only System.Web.Mvc targets are filtered here, a narrower prefix
                                // than the System.Web check for work items.
                                if (ns != null && ns.StartsWith("System.Web.Mvc", StringComparison.Ordinal))
                                {
                                    return true; //filter Task generate by System.Web.Mvc
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }



        /// <summary>
        /// The filters run before the base, and only unfiltered jobs reach tracking. The base
        /// checks ThreadCorrelationEnabled on its own, so with correlation off but async tracking
        /// on, this passes and the base still returns null.
        /// </summary>
        public override object MethodBegin(MethodExecutionEnv env)
        {
            if (!AsyncCallContinuationTracker.AsyncTrackingEnable && !ADotNetForkingThreadInstanceTrackerInterceptor.ThreadCorrelationEnabled)
            {
                return null;
            }

            object forkedJobInstance = getForkedJobInstance(env);
            if (forkedJobInstance == null)
            {
                return null;
            }

            if (FilterQueueUserWorkItemCallback(forkedJobInstance))
            {
                return null;
            }
            
            if(FilterTaskAction(forkedJobInstance))
            {
                return null;
            }

            return base.MethodBegin(env);
        }

        protected override object getForkedJobInstance(MethodExecutionEnv env)
        {
            // Index 0 is the queued job object, and it is read here and again inside the base
            // MethodBegin.
            return env.ParameterValues[0];
        }

        protected override string getTechniqueName()
        {
            // The first call needs the transaction monitor's config channel, and the result is
            // reused for the rest of the process.
            if (invokedServiceName == null)
            {
                invokedServiceName = THREAD_POOL_CORRELATION + "@" + TransactionMonitoringService.getTransactionMonitor().getConfigChannel().getComponentName();
            }

            return invokedServiceName;
        }
    }
}
