/*
 * Decides for each intercepted call whether a custom error logger applies, and if so passes the
 * call's begin and end to the inherited logger handlers. MethodBegin looks up the current
 * transformation context id in the error monitor's logger rule applier and keeps the result in
 * instance fields. MethodEnd reads those fields, so it needs MethodBegin to run first on the same
 * instance, and Cleanup resets them afterwards.
 */
using System.Runtime.CompilerServices;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors
{
    public class CustomDotNetLoggerInterceptor : com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger.CustomLoggerInterceptor, IInterceptor, ICachedInterceptor
    {
        public const string Name = "Custom Logger Error";
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.error.logger.CustomDotNetLoggerInterceptor");

        /// <summary>
        /// Id of the matched custom logger, which both inherited handlers receive; it is -1 until
        /// ShouldApply finds a logger, and again after Cleanup.
        /// </summary>
        private int _transformationId = -1;
        private bool _shouldApply;

        public override string getName()
        {
            return Name;
        }

        public object MethodBegin(MethodExecutionEnv env)
        {
            // This is recomputed on every begin, so a miss leaves _shouldApply false and MethodEnd
            // returns without calling onMethodEnd.
            _shouldApply = ShouldApply(env, ref _transformationId);
            if (!_shouldApply)
            {
                return null;
            }
            var bciEnv = MethodExecutionEnvironmentUtils.Convert(env);
            return onMethodBegin(bciEnv.getInvokedObject(), bciEnv.getClassName(), bciEnv.getMethodName(), bciEnv.getParamValues(), _transformationId);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            if (!_shouldApply)
            {
                return;
            }

            var bciEnv = MethodExecutionEnvironmentUtils.Convert(env);
            onMethodEnd(state, bciEnv.getInvokedObject(), bciEnv.getClassName(), bciEnv.getMethodName(),
                bciEnv.getParamValues(), bciEnv.getThrownException(), bciEnv.getReturnValue(), _transformationId);
        }

        public string InterceptorName => Name;

        private static bool ShouldApply(MethodExecutionEnv env, ref int transformationId)
        {
            var currentTransformationId = env.CurrentTransformationContextId;
            // A non-null result means a custom logger is registered for this context id, and only
            // then is the id written back through ref.
            var loggerFromIntId = com.alvirel.ee.agent.appagent.services.transactionmonitor.TransactionMonitoringService.getTransactionMonitor().getErrorMonitor().getLoggerRuleApplier().getLoggerFromIntId(currentTransformationId);
            if (loggerFromIntId != null)
            {
                Log.Debug($"Custom logger with id {currentTransformationId} will be applied to to {env}");
                transformationId = currentTransformationId;
                return true;
            }

            Log.Debug($"Custom logger id {currentTransformationId} cannot be found. Interceptor will not be applied.");
            return false;
        }

        public void Cleanup()
        {
            _transformationId = -1;
            _shouldApply = false;
        }
    }
}
