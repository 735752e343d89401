/*
 * Supplies the logger name, the exception and the message for intercepted log4net calls to the
 * shared logger exception base class. MethodBegin and MethodEnd convert the agent's execution
 * environment, then pass the invoked object, names, arguments and context id to onMethodBegin and
 * onMethodEnd. The overrides below provide the values those steps ask for. A message that is
 * empty, or marked as ignored for the current business transaction, is returned as null.
 */
using AlviRel.Agent.Interceptors.loggers;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using System;

namespace AlviRel.Agent.Interceptors
{
    class log4netExceptionInterceptor : ALoggerExceptionInterceptor, IInterceptor, ICachedInterceptor
    {
        public const string Name = "log4net exception";

        /// <summary>
        /// The logger
        /// </summary>
        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.tm.error.log4netExceptionInterceptor");

        /// <summary>
        /// Static switch shared by all instances. When it is set, MethodBegin returns a null state
        /// without calling onMethodBegin, while MethodEnd does not check it.
        /// </summary>
        public static bool Disable { get; set; }

        public override string getName() => Name;

        public object MethodBegin(MethodExecutionEnv env)
        {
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

        public override string getDescription()
        {
            return "log4net exception Interceptor";
        }

        protected internal override string getLoggerName(object invokedObject, object[] paramValues)
        {
            return Log4NetInterceptorHelper.GetLoggerName(invokedObject);
        }

        /// <summary>
        /// Scans the arguments in order and returns the first one that is an Exception, or null
        /// when there is none.
        /// </summary>
        protected internal override Exception getThrown(object invokedObject, string methodName, object[] paramValues, int transformationId)
        {
            foreach (var param in paramValues)
            {
                var exception = param as Exception;
                if (exception != null)
                {
                    return exception;
                }
            }
            return null;
        }
        protected internal override string getMessage(object invokedObject, string methodName, object[] paramValues, int transformationId)
        {
            var message = string.Empty;
            message = LoggerInterceptorUtils.getLog4NetMessageFromParameterValues(invokedObject, methodName, paramValues, transformationId);
            //don't capture this error if it contains an BT ID
            //that being sent by another agent for tracing/debugging purposes.
            var bT = TransactionMonitoringService.getTransactionMonitor().getBTContext();
            // With no transaction context, -1 is passed as the business transaction id.
            long lBID = bT == null ? -1L : bT.fetchBusinessTransactionId();
            if (string.IsNullOrEmpty(message) || ErrorObjectFactory.isMessageIgnored(message, lBID))
            {
                return null;
            }
            return message;
        }
    }
}
