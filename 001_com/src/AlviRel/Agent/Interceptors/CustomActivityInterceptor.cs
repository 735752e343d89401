/*
 * Fans one intercepted call out to every interceptor whose transformation rule matches the call's
 * transformation id. MethodBegin looks the rules up, appends each rule's interceptor to the list
 * and stores their begin states in a parallel array. MethodEnd walks the same list by index and
 * passes each interceptor its own state. Cleanup empties both; without it, the next MethodBegin
 * would append the same interceptors again, because the lookup only adds.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using System.Collections.Generic;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    internal abstract class CustomActivityInterceptor : IInterceptor, ICachedInterceptor
    {
        protected static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.correlation.customactivity.CustomActivityInterceptor");
        /// <summary>
        /// Pairs each matched interceptor with the transformation id it was found under; index i
        /// here matches index i in _interceptorsState.
        /// </summary>
        private readonly List<KeyValuePair<AFastTrackedMethodInterceptor, int>> _interceptors = new List<KeyValuePair<AFastTrackedMethodInterceptor, int>>();
        /// <summary>
        /// Held on the instance rather than returned from MethodBegin, which always returns null to
        /// its caller.
        /// </summary>
        private object[] _interceptorsState;

        public abstract string getName();
        
        protected abstract bool IsCorrelationInfoPresent(MethodExecutionEnv env);
        
        public object MethodBegin(MethodExecutionEnv env)
        {
            GetInterceptors(env);
            if (_interceptors.Count == 0)
            {
                // With no matching rules nothing is begun, and MethodEnd also returns early
                // because the list is still empty.
                Log.Warn($"No interceptors found for context id {env.CurrentTransformationContextId}");
                return null;
            }

            MethodExecutionEnvironment mthEnv = MethodExecutionEnvironmentUtils.Convert(env);
            _interceptorsState = new object[_interceptors.Count];
            for (int ind = 0; ind < _interceptors.Count; ++ind)
            {
                var interceptor = _interceptors[ind];
                _interceptorsState[ind] = interceptor.Key.onMethodBegin(mthEnv.getInvokedObject(), mthEnv.getClassName(), mthEnv.getMethodName(), mthEnv.getParamValues(), interceptor.Value);
            }

            return null;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // States are read back by the same index used when MethodBegin stored them.
            if (_interceptors.Count == 0)
                return;

            MethodExecutionEnvironment mthEnv = MethodExecutionEnvironmentUtils.Convert(env);
            for (int ind = 0; ind < _interceptors.Count; ++ind)
            {
                var interceptor = _interceptors[ind];
                interceptor.Key.onMethodEnd(_interceptorsState[ind], mthEnv.getInvokedObject(), mthEnv.getClassName(), mthEnv.getMethodName(), mthEnv.getParamValues(), mthEnv.getThrownException(), mthEnv.getReturnValue(), interceptor.Value);
            }
        }

        public void Cleanup()
        {
            _interceptorsState = null;
            _interceptors.Clear();
        }

        private void GetInterceptors(MethodExecutionEnv env)
        {
            int transformationId = env.CurrentTransformationContextId;
            TransformationInfo transformationInfo = TransactionMonitoringService.getTransactionMonitor().getBciEngine().geTransformationRuleEngine().getTransformationInfo(transformationId);
            // An unknown transformation id adds no interceptors, which MethodBegin treats as
            // nothing to do.
            if (transformationInfo != null)
            {
                foreach (var rule in transformationInfo.getMatchingTransformationRules())
                    _interceptors.Add(new KeyValuePair<AFastTrackedMethodInterceptor, int>(rule.getInterceptor(), transformationId));
            }
        }
    }
}
