using System;
using AlviRel.Agent.Interceptors.loggers;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;

namespace AlviRel.Agent.Interceptors
{
    /// <summary>
    /// Hooks the NLog logging calls that carry an exception (Error, Fatal, ErrorException,
    /// FatalException and Log with a level) and turns the exception plus its rebuilt message into
    /// an error of the current business transaction. Log calls below the Error level are skipped.
    /// </summary>
    class NLogExceptionInterceptor : ALoggerExceptionInterceptor, IInterceptor, ICachedInterceptor
    {
        public const string Name = "NLog Exception";

        public static bool Disable { get; set; }

        public override string getName() => Name;

        public string InterceptorName => Name;

        public override int getInterceptorId() => -1;

        public override string getDescription() => "NLog Exception Interceptor";

        public object MethodBegin(MethodExecutionEnv env)
        {
            if (Disable)
            {
                return null;
            }

            var mee = MethodExecutionEnvironmentUtils.Convert(env);
            return onMethodBegin(mee.getInvokedObject(), mee.getClassName(), mee.getMethodName(), mee.getParamValues(), env.CurrentTransformationContextId);
        }

        public void MethodEnd(object state, MethodExecutionEnv env)
        {
            var mee = MethodExecutionEnvironmentUtils.Convert(env);
            onMethodEnd(state, mee.getInvokedObject(), mee.getClassName(), mee.getMethodName(), mee.getParamValues(), mee.getThrownException(), mee.getReturnValue(), env.CurrentTransformationContextId);
        }

        public void Cleanup()
        {
        }

        protected internal override string getLoggerName(object invokedObject, object[] paramValues)
        {
            return ALoggerInterceptorHelper.getLoggerDefaultName(invokedObject);
        }

        /// <summary>
        /// The first exception among the arguments; none for a Log call whose level (the first
        /// argument) is neither Error nor Fatal.
        /// </summary>
        protected internal override Exception getThrown(object invokedObject, string methodName, object[] paramValues, int transformationId)
        {
            if (paramValues == null)
            {
                return null;
            }

            if (methodName == "Log" && paramValues.Length > 0)
            {
                var level = paramValues[0]?.ToString();
                if (level != "Error" && level != "Fatal")
                {
                    return null;
                }
            }

            foreach (var param in paramValues)
            {
                if (param is Exception exception)
                {
                    return exception;
                }
            }
            return null;
        }

        /// <summary>
        /// The message argument formatted with its arguments and format provider, or the
        /// exception's message when the call has no message. Null when the message is one to
        /// ignore.
        /// </summary>
        protected internal override string getMessage(object invokedObject, string methodName, object[] paramValues, int transformationId)
        {
            var message = GetFormattedMessage(paramValues);
            if (string.IsNullOrEmpty(message))
            {
                message = getThrown(invokedObject, methodName, paramValues, transformationId)?.Message;
            }

            var bt = TransactionMonitoringService.getTransactionMonitor().getBTContext();
            long btId = bt == null ? -1L : bt.fetchBusinessTransactionId();
            if (string.IsNullOrEmpty(message) || ErrorObjectFactory.isMessageIgnored(message, btId))
            {
                return null;
            }
            return message;
        }

        private static string GetFormattedMessage(object[] paramValues)
        {
            if (paramValues == null)
            {
                return null;
            }

            IFormatProvider provider = null;
            for (var i = 0; i < paramValues.Length; i++)
            {
                if (paramValues[i] is IFormatProvider formatProvider && provider == null)
                {
                    provider = formatProvider;
                    continue;
                }

                if (!(paramValues[i] is string message))
                {
                    continue;
                }

                var args = i + 1 < paramValues.Length ? paramValues[i + 1] as object[] : null;
                if (args == null || args.Length == 0)
                {
                    return message;
                }

                try
                {
                    return string.Format(provider, message, args);
                }
                catch (FormatException)
                {
                    return message;
                }
            }
            return null;
        }
    }
}
