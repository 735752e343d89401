/*
 * Decides whether a JMS message continues a transaction begun elsewhere by reading string
 * properties from the message. When propagation is enabled in the trace context configuration, a
 * traceparent property, with its optional tracestate, becomes a TraceContext stored on the
 * business transaction context. The ralbevelheader property, parsed into correlation headers, then
 * decides continuation through the base class, which also receives that trace context. Entry point
 * matching uses one MessageMatcher held by each acceptor.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms
{
    public class JMSTransactionAcceptor : AJMSTransactionAcceptor
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.JMSTransactionAcceptor");
        private readonly TraceContextConfiguration traceContextConfiguration;
        /// <summary>
        /// Created once per acceptor and returned by every call to getEntryPointRuleMatcher.
        /// </summary>
        private IMatchPointRuleMatcher messageMatcher = new MessageMatcher();

        public JMSTransactionAcceptor(ITransactionMonitor monitor, TraceContextConfiguration traceContextConfiguration) : base(monitor)
        {
            this.traceContextConfiguration = traceContextConfiguration;
        }

        protected internal override IMatchPointRuleMatcher getEntryPointRuleMatcher()
        {
            return messageMatcher;
        }

        protected internal override bool checkForContinuingTransaction(IMatchPointPayload payload, IBTContext btContext)
        {
            // The payload must be a JMSMessage; any other payload type makes this cast throw.
            JMSMessage jmsMessage = (JMSMessage)payload;
            logger.Debug("Checking for continuing transaction");

            TraceContext traceContext = null;
            // Reading tracing context from JMS message
            if (traceContextConfiguration != null && traceContextConfiguration.isPropagationEnabled())
            {
                string traceParent = null;
                traceParent = jmsMessage.getStringProperty("traceparent");
                // tracestate is only read when traceparent exists, and it may itself be null when
                // it is passed to TraceContext.
                if (traceParent != null)
                {
                    string traceState = jmsMessage.getStringProperty("tracestate");
                    logger.Debug($"Trace context traceparent read {traceParent}, tracestate read {traceState} from JMS message");
                    traceContext = new TraceContext(traceParent, traceState);
                    btContext.setTraceContext(traceContext);
                }
            }

            string correlationHeaderString = null;

            correlationHeaderString = jmsMessage.getStringProperty("ralbevelheader");
            logger.Debug($"JMS Continuing header read [{correlationHeaderString}]");
            // Without a ralbevelheader property the message starts no continuation, even if it
            // has a trace context. Otherwise the trace context found is passed along.
            return correlationHeaderString != null &&
                   processContinuingTransaction(CorrelationHeaders.create(correlationHeaderString), traceContext);
        }
    }
}
