/*
 * Runs custom exit points configured for .NET methods, acting only on calls whose transformation
 * id maps to a custom exit point definition in the rule applier. MethodBegin checks that mapping,
 * then wraps the base begin state in a two-element array; MethodEnd unwraps element 1 and passes
 * it to the base end logic. When the base class builds the exit call, createCurrentExitCall
 * resolves the same definition again and hands it, with its type, to the base overload.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto;

namespace AlviRel.Agent.Interceptors
{
    public class DotNetCustomExitPointInterceptor : CustomExitPointInterceptor, ISingletonInterceptor
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.bci.DotNetCustomExitPointInterceptor");
        private readonly ExitPointRuleApplier _ruleApplier;
        /// <summary>
        /// Static, so the missing-definition warning is written at most once across all instances.
        /// </summary>
        private static bool _warningLogged;

        private const string _name = "Custom Exit Point";

        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInterceptorId(FastInterceptorClassRegistry.Id.DotNetCustomExitPointInterceptor);
        }

        public DotNetCustomExitPointInterceptor(CustomExitPointDefinitionManager customExitPointDefinitionManager, ExitPointRuleApplier ruleApplier) : base(customExitPointDefinitionManager)
        {
            _ruleApplier = ruleApplier;
        }
       
        public object MethodBegin(MethodExecutionEnv env)
        {
            // Calls for other tiers get a null state, which makes MethodEnd skip them.
            if (!ForThisTier(env))
            {
                return null;
            }

            // The first slot flags a handled begin and the second carries the base state; the
            // array itself is non-null even when the base state is null, so MethodEnd still runs.
            MethodExecutionEnvironment mthEnv = MethodExecutionEnvironmentUtils.Convert(env);
            // We need to tell method end that we handled method begin.
            var state = new object[] { true, onMethodBegin(mthEnv.getInvokedObject(), mthEnv.getClassName(), mthEnv.getMethodName(), mthEnv.getParamValues(), env.CurrentTransformationContextId) };
            return state;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (state == null)
                return;

            MethodExecutionEnvironment mthEnv = MethodExecutionEnvironmentUtils.Convert(env);
            // Only element 1 is forwarded; the flag in element 0 is not read here.
            onMethodEnd(((object[])state)[1], mthEnv.getInvokedObject(), mthEnv.getClassName(), mthEnv.getMethodName(), mthEnv.getParamValues(), mthEnv.getThrownException(), mthEnv.getReturnValue(), env.CurrentTransformationContextId);
        }

        protected internal override CurrentExitCall createCurrentExitCall(IBTContext btContext, AFastTransactionExitPointInterceptor fastInterceptor, object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            var cepDef = _ruleApplier.getCustomExitPointDefinitionFromIntId(transformationId);
            // A missing definition yields null as the exit call, and later misses are not logged
            // again.
            if (cepDef == null)
            {
                if (!_warningLogged)
                {
                    Log.Warn($"Could not find a custom exit point definition for id {transformationId} on method {className}.{methodName}.");
                    _warningLogged = true;
                }

                return null;
            }

            string type = cepDef.getType();
            return createCurrentExitCall(btContext, fastInterceptor, invokedObject, className, methodName, paramValues, transformationId, cepDef, type);
        }
        public static string Name => _name;

        public override string getName()
        {
            return _name;
        }

        private bool ForThisTier(MethodExecutionEnv env)
        {
            // With no transformation context ids there is nothing to look up, so the call is
            // skipped.
            if (env.TransformationCtxIDs == null || env.TransformationCtxIDs.Length == 0)
            {
                return false;
            }

            int transformationId = env.CurrentTransformationContextId;
            Log.Trace($"CEP id: {transformationId}");
            // A definition exists for the current id, so this interceptor takes the call.
            if (_ruleApplier.getCustomExitPointDefinitionFromIntId(transformationId) != null)
            {
                return true;
            }

            return false;
        }

        public SingletonInterceptorId Id => SingletonInterceptorId.DotNetCustomExitPoint;
    }
}
