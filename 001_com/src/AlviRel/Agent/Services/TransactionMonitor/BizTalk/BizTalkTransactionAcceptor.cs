/*
 * Lets the transaction monitor detect BizTalk entry points and then name or continue their
 * transactions. The base acceptor calls the overridden hooks. The matcher decides whether an
 * intercepted call is an entry point, and the transaction is typed as POCO. A BizTalkPayload's
 * correlation header decides whether an upstream transaction is continued, and the naming scheme
 * supplies the transaction name.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace AlviRel.Agent.Services.TransactionMonitor.BizTalk
{
    public class BizTalkTransactionAcceptor : ATransactionAcceptor
    {
        /// <summary>
        /// Both constructors create these helpers once per acceptor, and they are reused for every
        /// call it handles.
        /// </summary>
        private readonly BizTalkNamingScheme _bizTalkNamingScheme;

        private readonly BizTalkMatcher _bizTalkMatcher;

        public BizTalkTransactionAcceptor(ITransactionMonitor transactionMonitor)
            : base(transactionMonitor)
        {
            _bizTalkNamingScheme = new BizTalkNamingScheme();
            _bizTalkMatcher = new BizTalkMatcher();
        }

        /// <summary>
        /// This overload also passes the agent properties to the base acceptor.
        /// </summary>
        public BizTalkTransactionAcceptor(ITransactionMonitor transactionMonitor,
                                          com.alvirel.ee.agent.appagent.kernel.AgentProperties agentProperties)
            : base(
                  transactionMonitor, agentProperties)
        {
            _bizTalkNamingScheme = new BizTalkNamingScheme();
            _bizTalkMatcher = new BizTalkMatcher();
        }

        /// <summary>
        /// BizTalk entry points reuse POCO both as the business transaction type and as the
        /// entry-point type string.
        /// </summary>
        protected internal override BusinessTransactionType? getBusinessTransactionType()
        {
            return BusinessTransactionType.POCO;
        }

        protected internal override string getTransactionEntryPointType()
        {
            return TransactionEntryPointTypeString.POCO;
        }

        protected internal override IMatchPointRuleMatcher getEntryPointRuleMatcher()
        {
            return _bizTalkMatcher;
        }

        protected internal override bool checkForContinuingTransaction(IMatchPointPayload payload,
                                                                       IBTContext btContext)
        {
            var bizTalkPayload = payload as BizTalkPayload;

            // A payload that is not a BizTalkPayload counts as not continuing. Otherwise its
            // header, which is null when none was found, is passed on with no trace context.
            return bizTalkPayload != null
                   && processContinuingTransaction(
                       CorrelationHeaders.create(bizTalkPayload.CorrelationHeaderValue),
                       (TraceContext)null);
        }

        protected internal override string getNameFromConfiguredNamingScheme(IMatchPointPayload matchPointPayload,
                                                                             IConfigHolder configHolder)
        {
            // The configuration holder is not consulted; the name is derived from the payload
            // alone.
            return _bizTalkNamingScheme.getName(matchPointPayload, null);
        }
    }
}
