/*
 * Answers the agent delegate's platform questions for .NET: database exits are reported as
 * ADO.NET, overflow business transactions and entry points as POCO, and a transaction's owner
 * thread is taken straight from its context.
 */
using System.Threading;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public class DotnetAgentDelegate : AAppAgentDelegate
    {
        public override TransactionExitPointType? getDatabaseExitTypeName()
        {
            return TransactionExitPointType.ADODOTNET;
        }

        public override BusinessTransactionType? getOverflowBTType()
        {
            return BusinessTransactionType.POCO;
        }

        public override string getOverflowEntryPointType()
        {
            return TransactionEntryPointTypeString.POCO;
        }

        /// <summary>
        /// Passes straight through to the context, with no thread lookup of its own.
        /// </summary>
        public override Thread getOwnerThread(ICurrentTransactionContext currentContext)
        {
            return currentContext.getOwnerThread();
        }

        public override string getDefaultMessageForThread()
        {
            return "Not assigned to thread";
        }
    }
}
