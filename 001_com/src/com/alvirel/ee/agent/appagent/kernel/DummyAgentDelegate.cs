/*
 * Placeholder delegate on AAgentDelegate that reports POJO for overflow business transactions and
 * entry points and takes the owner thread from the transaction context. Unlike the .NET delegate,
 * it does not override the database exit type.
 */
using System.Threading;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public class DummyAgentDelegate : AAgentDelegate
    {
        public override BusinessTransactionType? getOverflowBTType()
        {
            return BusinessTransactionType.POJO;
        }

        public override string getOverflowEntryPointType()
        {
            return TransactionEntryPointTypeString.POJO;
        }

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
