/*
 * Turns event log writes into business-transaction errors. MethodBegin and MethodEnd unpack the
 * hooked call's environment and pass its target, parameters and transformation id to the shared
 * logger-message pipeline of ALoggerMessageInterceptor. That pipeline calls back getLoggerName,
 * getMessage and getErrorKey to build the report. Only the entry type decides whether anything is
 * reported, and the static Disable switch turns the hook off for every instance at once.
 */
using System.Diagnostics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;

namespace AlviRel.Agent.Interceptors
{
    /// <summary>
    /// Hooks EventLog.WriteEntry(message, type, eventID, category, rawData) and reports entries of
    /// type Error as logger error messages of the current business transaction, named after the
    /// event source.
    /// </summary>
    class EventLogErrorInterceptor : ALoggerMessageInterceptor, IInterceptor, ICachedInterceptor
    {
        public const string Name = "EventLog Error";

        private const string DefaultLoggerName = "EventLog";

        /// <summary>
        /// Checked only on entry: while it is set, MethodBegin returns a null state without calling
        /// the pipeline.
        /// </summary>
        public static bool Disable { get; set; }

        public override string getName() => Name;

        public string InterceptorName => Name;

        public override int getInterceptorId() => -1;

        public override string getDescription() => "EventLog Error Interceptor";

        public object MethodBegin(MethodExecutionEnv env)
        {
            if (Disable)
            {
                return null;
            }

            // The environment is converted once, so the same invoked object and parameters feed
            // both the pipeline and the callbacks below.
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
            // The as-cast yields null when the target is not an EventLog, so a null or empty
            // Source both fall back to DefaultLoggerName; e.g. an EventLog whose Source is
            // "Orders" reports under "Orders".
            var source = (invokedObject as EventLog)?.Source;
            return string.IsNullOrEmpty(source) ? DefaultLoggerName : source;
        }

        protected internal override string getMessage(object invokedObject, string methodName, object[] paramValues, int transformationId)
        {
            // The message is the first argument; a missing or non-string first argument gives
            // null.
            return paramValues != null && paramValues.Length > 0 ? paramValues[0] as string : null;
        }

        /// <summary>
        /// Only error entries are reported; warnings, information and audits get no key.
        /// </summary>
        protected internal override string getErrorKey(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // The entry type is WriteEntry's second argument and must be a boxed EventLogEntryType
            // equal to Error; any other second argument, or fewer than two, yields no key.
            if (paramValues != null && paramValues.Length > 1 && paramValues[1] is EventLogEntryType type && type == EventLogEntryType.Error)
            {
                return LoggerMessageProcessor.DOTNET_LOGGER_ERROR_MESSAGE_ADD;
            }
            return null;
        }
    }
}
