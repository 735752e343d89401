/*
 * Reports Trace error output as business-transaction errors through the ALoggerMessageInterceptor
 * pipeline. The hook callbacks unpack the call environment and pass it on, and the pipeline asks
 * this class for a fixed logger name, a message built from the call's arguments and an error key.
 * Because the key is returned unconditionally, every intercepted call produces a report unless the
 * static Disable switch stops MethodBegin first.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;

namespace AlviRel.Agent.Interceptors
{
    /// <summary>
    /// Hooks Trace.TraceError and Trace.Fail and reports their message as a logger error message of
    /// the current business transaction.
    /// </summary>
    class TraceErrorInterceptor : ALoggerMessageInterceptor, IInterceptor, ICachedInterceptor
    {
        public const string Name = "Trace Error";

        private const string LoggerName = "System.Diagnostics.Trace";

        /// <summary>
        /// Static, so one switch covers all instances; MethodBegin returns a null state while it is
        /// set.
        /// </summary>
        public static bool Disable { get; set; }

        public override string getName() => Name;

        public string InterceptorName => Name;

        public override int getInterceptorId() => -1;

        public override string getDescription() => "Trace Error Interceptor";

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
            return LoggerName;
        }

        /// <summary>
        /// TraceError(format, args) is formatted; Fail(message, detailMessage) joins both as
        /// "message: detail".
        /// </summary>
        protected internal override string getMessage(object invokedObject, string methodName, object[] paramValues, int transformationId)
        {
            // A missing or non-string first argument gives no message at all.
            if (paramValues == null || paramValues.Length == 0 || !(paramValues[0] is string message))
            {
                return null;
            }

            if (paramValues.Length > 1)
            {
                // An object-array second argument marks the format overload; e.g. ("Failed {0}",
                // [42]) yields "Failed 42". An empty array skips formatting, and the text is
                // returned as written.
                if (paramValues[1] is object[] args && args.Length > 0)
                {
                    try
                    {
                        return string.Format(message, args);
                    }
                    catch (FormatException)
                    {
                        // When the placeholders do not match the arguments, string.Format throws
                        // FormatException; the unformatted text is reported so the entry is not
                        // lost.
                        return message;
                    }
                }

                // Otherwise a non-empty string second argument is Fail's detail; e.g. ("Check
                // failed", "id missing") gives "Check failed: id missing". An empty detail leaves
                // the message alone.
                if (paramValues[1] is string detail && detail.Length > 0)
                {
                    return message + ": " + detail;
                }
            }
            return message;
        }

        protected internal override string getErrorKey(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
        {
            // There is no filtering by argument: every intercepted TraceError or Fail call counts
            // as an error.
            return LoggerMessageProcessor.DOTNET_LOGGER_ERROR_MESSAGE_ADD;
        }
    }
}
