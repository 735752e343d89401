/*
 * Specialises the servlet transaction acceptor for ASP.NET requests. It passes the monitor and
 * null to the base constructor and reports ASP_DOTNET as both its entry-point type string and its
 * business transaction type; ASPDotNetEntryPointDelegate installs it as its acceptor.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.servlet;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.asp
{
    public class ASPDotNetTransactionAcceptor : ServletTransactionAcceptor
    {
        public ASPDotNetTransactionAcceptor(ITransactionMonitor transactionMonitor)
            : base(transactionMonitor, null)
        {
        }

        protected internal override string getTransactionEntryPointType()
        {
            return TransactionEntryPointTypeString.ASP_DOTNET;
        }

        protected internal override BusinessTransactionType? getBusinessTransactionType()
        {
            return com.alvirel.ee.controller.api.dto.transactionmonitor.BusinessTransactionType.ASP_DOTNET;
        }
    }
}
