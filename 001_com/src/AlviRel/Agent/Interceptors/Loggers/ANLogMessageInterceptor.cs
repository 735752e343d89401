/*
 * Base for log-message interceptors that bridges the agent's MethodExecutionEnv calls to the
 * onMethodBegin and onMethodEnd callbacks of ALoggerMessageInterceptor. Each hook converts the
 * environment into invoked object, class and method names, parameters and, on exit, the exception
 * and return value. The message, error key, name and description are left to subclasses.
 */
using System;
using AlviRel.Common.Utilities;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using Exception = System.Exception;

namespace AlviRel.Agent.Interceptors.loggers
{
    internal abstract class ANLogMessageInterceptor : ALoggerMessageInterceptor, IInterceptor, ICachedInterceptor
    {
        /// <summary>
        /// Static on the abstract base, so a single flag applies to every derived interceptor at
        /// once.
        /// </summary>
        public static bool Disable { get; set; }

        public object MethodBegin(MethodExecutionEnv env)
        {
            // When disabled, Begin does no conversion and returns null as the state.
            if (Disable)
            {
                return null;
            }
            var methodExecutionEnvironment = MethodExecutionEnvironmentUtils.Convert(env);
            return onMethodBegin(
                methodExecutionEnvironment.getInvokedObject(),
                methodExecutionEnvironment.getClassName(),
                methodExecutionEnvironment.getMethodName(),
                methodExecutionEnvironment.getParamValues(),
                env.CurrentTransformationContextId);
        }
        /// <summary>
        /// Does not consult Disable; it always converts the environment and forwards to onMethodEnd
        /// with whatever state the caller passes in.
        /// </summary>
        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            var methodExecutionEnvironment = MethodExecutionEnvironmentUtils.Convert(env);
            onMethodEnd(
                state,
                methodExecutionEnvironment.getInvokedObject(),
                methodExecutionEnvironment.getClassName(),
                methodExecutionEnvironment.getMethodName(),
                methodExecutionEnvironment.getParamValues(),
                methodExecutionEnvironment.getThrownException(),
                methodExecutionEnvironment.getReturnValue(),
                env.CurrentTransformationContextId);
        }

        public void Cleanup()
        {
        }

        public override int getInterceptorId()
        {
            // Fixed id of -1, the same for every subclass.
            return -1;
        }

        protected internal override string getLoggerName(object invokedObject, object[] paramValues)
        {
            // The logger name comes from the invoked object only; paramValues are not used.
            return ALoggerInterceptorHelper.getLoggerDefaultName(invokedObject);
        }

        protected internal abstract override string getMessage(object invokedObject, string methodName, object[] paramValues,
            int transformationId);

        protected internal abstract override string getErrorKey(object invokedObject, string className, string methodName,
            object[] paramValues, int transformationId);

        public  abstract override string getName();

        public abstract override string getDescription();
    }
}
