/*
 * Fixes the business transaction type and the entry point type string to JMS for every acceptor
 * derived from it. Both constructors only pass their arguments on to the base acceptor, which does
 * the rest of the work.
 */
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jms
{
    public abstract class AJMSTransactionAcceptor : ATransactionAcceptor
    {
        public AJMSTransactionAcceptor(ITransactionMonitor transactionMonitor) : base(transactionMonitor)
        {
        }

        public AJMSTransactionAcceptor(ITransactionMonitor transactionMonitor, AgentProperties agentProperties) : base(transactionMonitor, agentProperties)
        {
        }

        /// <summary>
        /// Returns a non-null value, so JMS is reported for every derived acceptor unless a
        /// subclass overrides this again.
        /// </summary>
        protected internal override System.Nullable<controller.api.dto.transactionmonitor.BusinessTransactionType> getBusinessTransactionType()
        {
            return controller.api.dto.transactionmonitor.BusinessTransactionType.JMS;
        }

        protected internal override string getTransactionEntryPointType()
        {
            return TransactionEntryPointTypeString.JMS;
        }
    }
}
