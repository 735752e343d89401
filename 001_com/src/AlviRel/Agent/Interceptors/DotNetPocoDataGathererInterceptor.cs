/*
 * Forwards begin and end callbacks to the base POCO data gatherer, but only for calls whose
 * transformation context id resolves to a data gatherer configuration. No per-call data is kept in
 * fields. MethodBegin packs the base begin state and the matched id into a private holder and
 * returns it, and MethodEnd unpacks that holder, so the id travels with the call instead of living
 * on the shared singleton. A null state tells MethodEnd the call was skipped.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata.pojo;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors {
  public  class DotNetPocoDataGathererInterceptor : POJODataGathererInterceptor, ISingletonInterceptor
  {
        #region POJODataGathererInterceptor Overrides

        public const string Name = "POCO Data Gatherer";

        public override string getName()        
        {
            return Name;
        }

        public override string getDescription()
        {
            return "POCO Data Gatherer Interceptor";
        }

        /// <summary>
        /// Looked up in FastInterceptorClassRegistry through this type's entry in its Id enum, not
        /// hard-coded.
        /// </summary>
        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.DotNetPocoDataGathererInterceptor);
        }

        public DotNetPocoDataGathererInterceptor(AnalyticsPojoDataGatherer dataGatherer) : base(dataGatherer)
        {
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            // Remains -1 only on the skip path, where it is never used.
            int transformationId = -1;

            if (!ShouldApply(env, ref transformationId))
            {
                return null;
            }

            MethodExecutionEnvironment executionEnvironment = MethodExecutionEnvironmentUtils.Convert(env);
            object beginState = onMethodBegin(executionEnvironment.getInvokedObject(), executionEnvironment.getClassName(), executionEnvironment.getMethodName(), executionEnvironment.getParamValues(), transformationId);
            // Wrapping gives MethodEnd a non-null state even when onMethodBegin returned null, so
            // the null check there identifies only skipped calls.
            return new StateAndTransformationId
            {
                State = beginState,
                TransformationId = transformationId
            };

        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            // Null only when MethodBegin returned early, because every applied call returns a
            // holder.
            if (state == null)
            {
                return;
            }

            // The cast requires the state to be the holder produced by this class's MethodBegin.
            StateAndTransformationId stateAndTId = (StateAndTransformationId)state;

            MethodExecutionEnvironment executionEnvironment = MethodExecutionEnvironmentUtils.Convert(env);
            onMethodEnd(stateAndTId.State,
                        executionEnvironment.getInvokedObject(),
                        executionEnvironment.getClassName(),
                        executionEnvironment.getMethodName(),
                        executionEnvironment.getParamValues(),
                        executionEnvironment.getThrownException(),
                        executionEnvironment.getReturnValue(),
                        stateAndTId.TransformationId);
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Returns false and leaves transformationId untouched when no configuration exists for the
        /// id; otherwise it copies the id out and returns true.
        /// </summary>
        private static bool ShouldApply(MethodExecutionEnv env, ref int transformationId)
        {
            int currentTransformationContextId = env.CurrentTransformationContextId;
            if (POJODataGathererRuleApplier.getPOJODataGathererConfigFromIntId(currentTransformationContextId) == null)
            {
                Log.Debug($"Data gatherer id {currentTransformationContextId} cannot be found. Interceptor will not be applied.");
                return false;
            }

            Log.Debug($"POCO data gatherer with id {currentTransformationContextId} will be applied to to {env}");
            transformationId = currentTransformationContextId;

            return true;
        }

        /// <summary>
        /// Carries the begin state and the matched transformation id from MethodBegin to MethodEnd.
        /// </summary>
        private class StateAndTransformationId
        {
            public int TransformationId;
            public object State;
        }

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.DotNetPocoDataGathererInterceptor");

        #endregion

        public SingletonInterceptorId Id => SingletonInterceptorId.DotNetPocoDataGatherer;
    }
}
