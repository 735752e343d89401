/*
 * Specialises the JMS transaction acceptor for .NET. It passes the monitor and null to the base
 * constructor and reports DOTNET_JMS as both its entry-point type string and its business
 * transaction type; DotNetJMSEntryPointDelegate installs it as its acceptor.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jms;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.jms
{
    public class DotNetJMSTransactionAcceptor : JMSTransactionAcceptor
    {
        public DotNetJMSTransactionAcceptor(ITransactionMonitor monitor) : base(monitor, null)
        {
        }

        protected internal override string getTransactionEntryPointType()
        {
            return TransactionEntryPointTypeString.DOTNET_JMS;
        }

        protected internal override BusinessTransactionType? getBusinessTransactionType()
        {
            return com.alvirel.ee.controller.api.dto.transactionmonitor.BusinessTransactionType.DOTNET_JMS;
        }
    }
}
