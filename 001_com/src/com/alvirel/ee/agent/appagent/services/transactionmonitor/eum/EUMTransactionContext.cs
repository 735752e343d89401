/*
 * Adapts a current transaction context to the EUM transaction context interface by forwarding each
 * call to the wrapped context, or to the transaction and data handler that context returns. It
 * keeps no state of its own beyond that one reference.
 */
using System;
using ICurrentTransactionContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum
{
    internal class EUMTransactionContext : IEUMTransactionContext
    {
        private readonly ICurrentTransactionContext realCTC;

        public EUMTransactionContext(ICurrentTransactionContext realCTC)
        {
            this.realCTC = realCTC;
        }

        public virtual bool isContinuingTransaction()
        {
            return realCTC.isContinuingTransaction();
        }

        public virtual long getTransactionId()
        {
            return realCTC.getTransaction().getId();
        }

        public virtual void setEUMContext(EUMContext eumContext)
        {
            realCTC.setEUMContext(eumContext);
        }

        public virtual long computeStartTime()
        {
            return realCTC.getDataHandler().getStartTime();
        }

        public virtual long computeTotalTime()
        {
            // The data handler computes the total time from the wrapped context itself, not from
            // the transaction.
            return realCTC.getDataHandler().computeTotalTime(realCTC);
        }

        public virtual IEndUserDataContext getOriginalCtcEumContext()
        {
            // With no original context, the wrapped context counts as the original, so its own EUM
            // context is returned.
            if(realCTC.getOriginalCTC() == null)
            {
                return realCTC.getEUMContext();
            }
            return realCTC.getOriginalCTC().getEUMContext();
        }

        public virtual long? getAverageResponseTimeForLastMinute()
        {
            com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.BTPerformanceDataHolder perfDataHolder = realCTC.getTransaction().getPerformanceDataHolder();

            // Zero or negative calls in the last minute give null, so no average is reported over
            // an empty window.
            if(perfDataHolder.getTotalCallsForLastMinute() <= 0)
            {
                return null;
            }

            return Convert.ToInt64(perfDataHolder.getAverageResponseTimeForLastMinute());
        }
    }
}
