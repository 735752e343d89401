/*
 * Forwards the instrumentation engine's begin and end callbacks to the base info-point
 * interceptor, but only for methods whose current transformation context id resolves to an
 * info-point context. MethodBegin makes the decision, stores it and the matched id in instance
 * fields, converts the raw environment and calls onMethodBegin. MethodEnd reads the same fields to
 * decide whether to call onMethodEnd. Because the decision lives on the instance and not in the
 * returned state, each MethodBegin must be followed by its own MethodEnd before the next begin,
 * and Cleanup resets the fields to -1 and false.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    public class DotNetInfoPointInterceptor : POJOInformationPointInterceptor, IInterceptor, ICachedInterceptor
    {
        #region IInterceptor implementation

        public const string Name = "Info Point";

        /// <summary>
        /// Filled from the life-cycle injector on first read; while the injector is null an error
        /// is logged, null is returned and the next read tries again.
        /// </summary>
        private static InfoPointRateLimitManager _RateLimitManager;
        private static InfoPointRateLimitManager RateLimitManager
        {
            get
            {
                if (_RateLimitManager == null)
                {
                    ServiceComponent injector = LifeCycleManager.getInjector();

                    if (injector != null)
                    {
                        _RateLimitManager = injector.getInfoPointRateLimitManager();
                    }
                    else
                    {
                        Log.Error("ServiceComponent in LifeCycleManager is null.");
                    }
                }

                return _RateLimitManager;
            }
        }

        /// <summary>
        /// Stays -1 until ShouldApply finds a context; the found id is then passed to both
        /// onMethodBegin and onMethodEnd.
        /// </summary>
        private int _transformationId = -1;

        /// <summary>
        /// The static property is read during base construction, so the base receives null if the
        /// injector was not yet available.
        /// </summary>
        public DotNetInfoPointInterceptor() : base(RateLimitManager)
        {
        }

        public override string getName()
        {
            return Name;
        }

        public override string getDescription()
        {
            return "Info Point Interceptor";
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            // Overwrites the decision left by any earlier call on this instance; MethodEnd relies
            // on this value.
            _shouldApply = ShouldApply(env, ref _transformationId);

            if (!_shouldApply)
            {
                return null;
            }

            MethodExecutionEnvironment executionEnvironment = MethodExecutionEnvironmentUtils.Convert(env);
            // Whatever onMethodBegin returns is handed back as the state argument of MethodEnd.
            return onMethodBegin(executionEnvironment.getInvokedObject(), executionEnvironment.getClassName(), executionEnvironment.getMethodName(), executionEnvironment.getParamValues(), _transformationId);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // A call skipped at begin is skipped here too, without touching the state.
            if (!_shouldApply)
            {
                return;
            }

            MethodExecutionEnvironment executionEnvironment = MethodExecutionEnvironmentUtils.Convert(env);
            onMethodEnd(state,
                        executionEnvironment.getInvokedObject(),
                        executionEnvironment.getClassName(),
                        executionEnvironment.getMethodName(),
                        executionEnvironment.getParamValues(),
                        executionEnvironment.getThrownException(),
                        executionEnvironment.getReturnValue(),
                        _transformationId);
        }

        #endregion

        /// <summary>
        /// Restores the constructed values so a reused instance carries no decision or id into its
        /// next interception.
        /// </summary>
        public void Cleanup()
        {
            _transformationId = -1;
            _shouldApply = false;
        }

        /// <summary>
        /// Only a non-null context from InfoPointRuleApplier counts; for example, id 7 with a
        /// context sets transformationId to 7 and returns true, while an unknown id leaves
        /// transformationId unchanged and returns false.
        /// </summary>
        private static bool ShouldApply(MethodExecutionEnv env, ref int transformationId)
        {
            int currentTransformationContextId = env.CurrentTransformationContextId;
            if (InfoPointRuleApplier.getInfoPointContextFromIntId(currentTransformationContextId) != null)
            {
                Log.Debug($"Info point with id {currentTransformationContextId} will be applied to {env}");
                transformationId = currentTransformationContextId;

                return true;  
            }

            Log.Debug($"Info point id {currentTransformationContextId} cannot be found. Interceptor will not be applied.");
            return false;
        }

        /// <summary>
        /// Written by MethodBegin, read by MethodEnd, cleared by Cleanup.
        /// </summary>
        private bool _shouldApply;

    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.DotNetInfoPointInterceptor");
    }
}
