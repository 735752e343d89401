/*
 * Intercepts awaiter completion calls and, on exit, finds the object that will resume the async
 * method so it can serve as the promise for async correlation. GetAsyncPromise takes the
 * continuation from the call's parameters through GetMoveNextFromParams, then FindMoveNextObject
 * accepts it if it is an async state machine box or a MoveNextRunner. A continuation wrapper is
 * unwrapped when its delegate targets a MoveNextRunner. Any other object yields null and a warning
 * through a rate-limited logger kept per type in a static cache shared by all instances.
 */
using System;
using System.Collections.Generic;
using AlviRel.Agent.Interceptors.Async;
using AlviRel.Agent.Interceptors.Async.AwaitContinuation;
using AlviRel.Agent.Interceptors.Async.AwaitContinuation.Reflectors;
using AlviRel.Log;
using BindingFlags = System.Reflection.BindingFlags;

namespace AlviRel.Agent.Interceptors
{
    sealed class AwaiterOnCompletedInterceptor : AsyncPromiseAnnouncementInterceptor, ISingletonInterceptor
    {
        IAsyncStateMachineBoxReflector _asyncStateMachineBoxReflector;
        IMoveNextRunnerReflector _moveNextRunnerReflector;
        IContinuationWrapperReflector _continuationWrapperReflector;

        /// <summary>
        /// The base receives the static logger and the transaction services as they resolve at
        /// construction time.
        /// </summary>
        public AwaiterOnCompletedInterceptor()
            : base(Log, TransactionMonitor, SegmentManager, AsyncCorrelationADDRepository)
        {
            _asyncStateMachineBoxReflector = new AsyncStateMachineBoxReflector();
            _moveNextRunnerReflector = new MoveNextRunnerReflector();
            _continuationWrapperReflector = new ContinuationWrapperReflector();
        }

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.async.AwaiterOnCompletedInterceptor");
        /// <summary>
        /// Resolved again on every access, and SegmentManager and AsyncCorrelationADDRepository
        /// both go through it.
        /// </summary>
        private static com.alvirel.ee.agent.appagent.services.transactionmonitor.common.TransactionMonitor TransactionMonitor =>
            com.alvirel.ee.agent.appagent.services.transactionmonitor.TransactionMonitoringService.getTransactionMonitor();
        private static com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ISegmentManager SegmentManager => TransactionMonitor.getSegmentManager();
        private static com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation.AsyncCorrelationADDRepository AsyncCorrelationADDRepository =>
            TransactionMonitor.getAsyncCorrelationADDRepository();

        /// <summary>
        /// Passed with TIME_WINDOW_MILLIS (30 * 60 * 1000 = 1,800,000 ms) to each per-type
        /// rate-limit logger as its limit and window.
        /// </summary>
        private const int MAX_LOGS = 1;
        private const long TIME_WINDOW_MILLIS = 30 * 60 * 1000; // 30 minutes, in ms
        /// <summary>
        /// Holds one logger per unexpected argument type, so warnings about one type are limited
        /// apart from the others; it gains one entry per distinct type and is never cleared.
        /// </summary>
        private static readonly Dictionary<Type, ILogger> _cache = new Dictionary<Type, ILogger>();
        private static readonly object _lock = new object();

        public SingletonInterceptorId Id => SingletonInterceptorId.AwaiterOnCompleted;

        public const string Name = "Awaiter Announcement";

        public override string getName()
        {
            return Name;
        }

        // AwaiterOnCompleted makes two Announce calls. The first call is executed on exit and should return a promise.
        public override object GetAsyncPromise(MethodExecutionEnv env)
        {
            object[] paramValues = env.ParameterValues;

            object moveNext = GetMoveNextFromParams(paramValues);
            return FindMoveNextObject(moveNext);
        }

        /// <summary>
        /// Needs at least two values: with three, the continuation sits directly at index 1,
        /// otherwise index 1 must be a delegate whose Target is returned, and any non-delegate
        /// gives null.
        /// </summary>
        public object GetMoveNextFromParams(object[] paramValues)
        {
            // "AwaitUnsafeOnCompleted" has 3 arguments and first arg is "this".
            if (paramValues.Length == 3)
            {
                //returns an instance of MoveNextRunner, as object.
                return paramValues[1];
            }

            //returns an instance of MoveNextRunner, as object.
            return (paramValues[1] as Delegate)?.Target;
        }

        public object FindMoveNextObject(object @object)
        {
            if (@object == null)
            {
                Log.Warn($"{nameof(FindMoveNextObject)} received null");
                return null;
            }

            // If the object derives from AsyncStateMachineBox
            // or is a MoveNextRunner already return the object.
            if (_asyncStateMachineBoxReflector.IsAsyncStateMachineBox(@object) || _moveNextRunnerReflector.IsMoveNextRunner(@object))
            {
                return @object;
            }

            // A wrapper counts only when its continuation is a delegate targeting a
            // MoveNextRunner; otherwise the object falls through as unexpected.
            if (_continuationWrapperReflector.IsContinuationWrapper(@object))
            {
                if (_continuationWrapperReflector.GetContinuation(@object) is Delegate @delegate && _moveNextRunnerReflector.IsMoveNextRunner(@delegate.Target))
                {
                    return @delegate.Target;
                }
            }

            Type argType = @object.GetType();
            ILogger logger;

            // The cache is a static Dictionary reached from any thread, so lookup and insert
            // happen together under the lock.
            lock (_lock)
            {
                if (!_cache.TryGetValue(argType, out logger))
                {
                    logger = LogManager.CreateRateLimitLogger(Log, MAX_LOGS, TIME_WINDOW_MILLIS);
                    _cache[argType] = logger;
                }
            }

            logger?.Warn($"Unexpected Async Promise: <{argType}>");

            return null;
        }
    }
}
