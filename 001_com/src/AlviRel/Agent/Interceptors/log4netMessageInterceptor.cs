/*
 * Supplies the logger name, message text and error key for intercepted log4net calls to the shared
 * logger message base class. MethodBegin and MethodEnd convert the agent's execution environment
 * and hand its parts to onMethodBegin and onMethodEnd. Unlike the exception interceptor, this
 * message is never null or empty, since missing text becomes a fallback naming the method. Only
 * Error and Fatal methods get an error key.
 */
using AlviRel.Agent.Interceptors.loggers;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using System;

namespace AlviRel.Agent.Interceptors
{
    class log4netMessageInterceptor : ALoggerMessageInterceptor, IInterceptor, ICachedInterceptor
    {
        public const string Name = "log4net message";

        /// <summary>
        /// The logger
        /// </summary>
        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.tm.error.log4netMessageInterceptor");

        public static bool Disable { get; set; }

        public override string getName() => Name;

        public object MethodBegin(MethodExecutionEnv env)
        {
            // Disabling skips only the begin step and returns a null state.
            if (Disable) { return null; }

            var mee = MethodExecutionEnvironmentUtils.Convert(env);
            var state = onMethodBegin(mee.getInvokedObject(), mee.getClassName(), mee.getMethodName(), mee.getParamValues(), env.CurrentTransformationContextId);
            return state;
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            var mee = MethodExecutionEnvironmentUtils.Convert(env);
            onMethodEnd(state, mee.getInvokedObject(), mee.getClassName(), mee.getMethodName(), mee.getParamValues(), mee.getThrownException(), mee.getReturnValue(), env.CurrentTransformationContextId);
        }

        public string InterceptorName { get { return Name; } }

        public void Cleanup() { }

        public override int getInterceptorId() => -1;

        public override string getDescription() => "log4net message Interceptor";

        protected internal override string getLoggerName(object invokedObject, object[] paramValues)
        {
            return Log4NetInterceptorHelper.GetLoggerName(invokedObject);
        }

        protected internal override string getMessage(object invokedObject, string methodName, object[] paramValues, int transformationId)
        {
            var message = string.Empty;
            message = LoggerInterceptorUtils.getLog4NetMessageFromParameterValues(invokedObject, methodName, paramValues, transformationId);

            // For example, methodName "Error" with nothing retrievable gives "Message empty or
            // cannot be retrieved type:Error".
            if (string.IsNullOrEmpty(message))
            {
                message = "Message empty or cannot be retrieved type:" + methodName;
            }
            return message;
        }

        /// <summary>
        /// Chooses the key by method name prefix. "Error" and "ErrorFormat" map to the error
        /// category, names starting with "Fatal" map to the fatal one, and any other method such as
        /// "Warn" yields null.
        /// </summary>
        protected internal override string getErrorKey(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            //error key depends on type of error events we're capturing.
            string key = null;
            if (methodName.StartsWith("Error"))
            {
                key = ".NET Logger Error Messages";
            }
            else if (methodName.StartsWith("Fatal"))
            {
                key = ".NET Logger Fatal Messages";
            }
            return key;
        }
    }
}
