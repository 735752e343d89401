/*
 * Writes the transaction part of an analytics record as JSON text into a caller's StringBuilder.
 * The constructor renders the tier and node names and ids once into tierNodeFragment, and spy
 * copies that fragment into every record. spy then adds request experience, the entry-point flag,
 * segment id, client request GUID and the stats from appendTxnStats. Errors are listed only for
 * error transactions. appendErrorObject unwraps each error and picks its code by error type, and
 * appendErrorDetails writes it with a size-limited detail. Optional fields are left out rather
 * than written empty.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.http;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.service.analytics.collector.limiter;
using System;
using System.Collections.Generic;
using System.Text;

namespace com.alvirel.ee.service.analytics.collector
{
    public class TransactionSpy : DynamicFieldSpy
    {
        /// <summary>
        /// Built once from the constructor arguments, so each spy call copies it instead of
        /// rebuilding four fields.
        /// </summary>
        internal readonly string tierNodeFragment;

        public TransactionSpy(String componentName, String componentId, String componentNodeName, String componentNodeId)
            : this(componentName, componentId, componentNodeName, componentNodeId, new stringLengthLimiter())
        {
        }

        public TransactionSpy(String componentName, String componentId, String componentNodeName,
                              String componentNodeId, stringLengthLimiter charSequenceLengthLimiter)
            : base(charSequenceLengthLimiter)
        {
            // The fragment has no leading comma because spy writes it directly after starting the
            // array element.
            StringBuilder sb = new StringBuilder();
            sb.Append("\"tier\":");
            AbstractSpy.appendNullable(sb, componentName);
            sb.Append(",\"tierId\":");
            AbstractSpy.appendNullable(sb, componentId);
            sb.Append(",\"node\":");
            AbstractSpy.appendNullable(sb, componentNodeName);
            sb.Append(",\"nodeId\":");
            AbstractSpy.appendNullable(sb, componentNodeId);
            tierNodeFragment = sb.ToString();
        }

        private void appendErrorObject(StringBuilder sb, IErrorObject errorObject)
        {
            IErrorObject exception = errorObject;
            // The type is read from the outer object before unwrapping, so the wrapper's reported
            // type decides which cast below is applied to the inner object.
            ErrorType? errorType = errorObject.getType();
            // Peels StringErrorWrapper layers. If a RedactedMessageErrorObjectWrapper turns up on
            // the way, that wrapper supplies the detail and its own context becomes the code, and
            // the method returns early.
            while (exception is StringErrorWrapper)
            {
                if (exception is RedactedMessageErrorObjectWrapper)
                {
                    appendErrorDetails(sb, exception, errorType, ((RedactedMessageErrorObjectWrapper)exception).getContextForErrorCode());
                    return;
                }
                exception = ((StringErrorWrapper)exception).getErrorObj();
            }
            if (errorType.HasValue)
            {
                // Each case casts the unwrapped object to the class that matches errorType, so the
                // object must be of that class or the cast throws InvalidCastException. Example:
                // an HTTP_ERROR_CODE object with code 404 gets the code string 404.
                switch (errorType)
                {
                    case ErrorType.THROWABLE:
                        IThrowableErrorObject throwableErrorObject = (IThrowableErrorObject)exception;
                        appendErrorDetails(sb, throwableErrorObject, errorType, throwableErrorObject.getThrowable().getFullyQualifiedName());
                        return;
                    case ErrorType.HTTP_ERROR_CODE:
                        HttpErrorCodeObject httpErrorCodeObject = (HttpErrorCodeObject)exception;
                        appendErrorDetails(sb, httpErrorCodeObject, errorType, Convert.ToString(httpErrorCodeObject.getErrorCode()));
                        return;
                    case ErrorType.ERROR_PAGE:
                        ErrorPageObject errorPageObject = (ErrorPageObject)exception;
                        appendErrorDetails(sb, errorPageObject, errorType, errorPageObject.getContext());
                        return;
                    case ErrorType.LOGGER_MESSAGE:
                        LoggerMessageErrorObject loggerMessageErrorObject = (LoggerMessageErrorObject)exception;
                        appendErrorDetails(sb, loggerMessageErrorObject, errorType, loggerMessageErrorObject.getLogContext());
                        return;
                    case ErrorType.AGENT_INTERNAL_ERROR:
                        AgentInternalError agentInternalError = (AgentInternalError)exception;
                        appendErrorDetails(sb, agentInternalError, errorType, agentInternalError.getUniqueKeyString());
                        return;
                    case ErrorType.STACK_TRACE:
                        StackTraceErrorObject stackTraceErrorObject = (StackTraceErrorObject)exception;
                        appendErrorDetails(sb, stackTraceErrorObject, errorType, stackTraceErrorObject.getThrowableErrorObject().getThrowable().getFullyQualifiedName());
                        return;
                }
            }
            // Reached for a null type or a type with no case above; the code then comes from
            // getErrorCode.
            appendErrorDetails(sb, exception, errorType, Convert.ToString(exception.getErrorCode()));
        }

        /// <summary>
        /// Writes one object with errorDetail, errorType and errorCode in that order. Only the
        /// detail passes through the size limiter.
        /// </summary>
        private void appendErrorDetails(StringBuilder sb, IErrorObject errObj, ErrorType? type, string code)
        {
            sb.Append("{");
            sb.Append("\"errorDetail\":");
            appendSizeLimitedNullable(sb, errObj.getEventDetail());
            sb.Append(",");
            sb.Append("\"errorType\":");
            AbstractSpy.appendNullable(sb, type.ToString());
            sb.Append(",");
            sb.Append("\"errorCode\":");
            AbstractSpy.appendNullable(sb, code);
            sb.Append("}");
        }

        internal virtual void spy(StringBuilder sb, ICurrentTransactionContext context, bool isTransactionRT,
                                  int timeTaken, ExitCallStats exitCallStats, bool isError, ICollection<IErrorObject> errors,
                                  String clientRequestGUID)
        {
            // The array element is started before anything else, and the tier fragment follows it
            // directly.
            appendArrayElement(sb);
            sb.Append(tierNodeFragment);
            sb.Append(",\"requestExperience\":");
            AbstractSpy.appendNullable(sb, (object)context.getRequestExperience());
            sb.Append(",\"entryPoint\":");
            AbstractSpy.appendNullable(sb, (object)isTransactionRT);
            AgentBusinessTransaction abt = context.getTransaction();
            // uniqueSegmentId is appended unescaped, and only when the context has a transaction;
            // otherwise the key is left out.
            if (abt != null)
            {
                sb.Append(",\"uniqueSegmentId\":").Append(abt.getUniqueSegmentId());
            }
            // The GUID key is omitted when the GUID is null. When present, its value is escaped,
            // unlike the segment id.
            if (clientRequestGUID != null)
            {
                sb.Append(",\"clientRequestGUID\":");
                AbstractSpy.escapeAndAppendNullable(sb, clientRequestGUID);
            }

            appendTxnStats(sb, timeTaken, exitCallStats, isError, errors);
        }

        private void appendTxnStats(StringBuilder sb, int timeTaken, ExitCallStats exitCallStats, bool isError, ICollection<IErrorObject> errors)
        {
            sb.Append(",\"transactionTime\":").Append(timeTaken);
            long aggregateHttpTime = exitCallStats.getAggregateHttpTimeMilliseconds();
            long aggregateJmsTime = exitCallStats.getAggregateJmsTimeMilliseconds();
            // The aggregatedExitCallTime object appears only if at least one total is positive,
            // and each key inside only if its own total is. The comma is written only when both
            // are. Example: http 120 and jms 0 give {"http":120}; http 120 and jms 30 give
            // {"http":120,"jms":30}.
            if (aggregateHttpTime > 0 || aggregateJmsTime > 0)
            {
                sb.Append(",\"aggregatedExitCallTime\":");
                sb.Append("{");
                if (aggregateHttpTime > 0)
                {
                    sb.Append("\"http\":").Append(aggregateHttpTime);
                    if (aggregateJmsTime > 0)
                    {
                        sb.Append(",");
                    }
                }
                if (aggregateJmsTime > 0)
                {
                    sb.Append("\"jms\":").Append(aggregateJmsTime);
                }
                sb.Append("}");
            }
            // Errors are written only when isError is set and the collection is non-null. An empty
            // collection still writes the key with an empty list.
            if (isError && errors != null)
            {
                sb.Append(Convert.ToChar(44)).Append("\"errorList\":");
                sb.Append(Convert.ToChar(91));
                int i = 0;
                foreach (IErrorObject errorObject in errors)
                {
                    // The separator goes before every element except the first, so the list never
                    // ends with a separator.
                    if (i > 0)
                    {
                        sb.Append(Convert.ToChar(44));
                    }
                    appendErrorObject(sb, errorObject);
                    i++;
                }
                sb.Append(Convert.ToChar(93));
            }
        }
    }
}
