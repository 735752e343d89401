/*
 * Tracks which business transaction ids have EUM injection enabled, and reports ids whose EUM data
 * shows up while injection is off. The enabled set is rebuilt in a batch: startReconfigure opens a
 * private map, reconfigureTransaction records each id marked enabled, and finishReconfigure copies
 * that map into the published set. Ids not marked enabled during a batch are dropped.
 */
using System;
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum
{
    public class InjectionTracker
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.eum.EUMAutoEnable");

        private ADConcurrentHashMap<long?, string> injectionEnabledList = new ADConcurrentHashMap<long?, string>();
        private ADConcurrentHashMap<long?, string> automaticInstrumentationLearning = new ADConcurrentHashMap<long?, string>();
        private ADMap<long?, string> localList;

        public virtual void reconfigureTransaction(long? btId, bool flag)
        {
            if (localList == null)
            {
                throw new InvalidOperationException("Call startReconfigure first");
            }

            // The change is logged against the published set, because the new batch is not visible
            // until finishReconfigure runs.
            bool wasEnabled = isEnabledForTransaction((long)btId);

            if (flag != wasEnabled)
            {
                logger.Info($"EUM Auto Enable for [{btId}] changed from [{wasEnabled}] to [{flag}]");
            }
            if (flag)
            {
                localList.put(btId, "");
            }
        }

        public virtual bool isEnabledForTransaction(long btId)
        {
            return injectionEnabledList.containsKey(btId);
        }

        public virtual void finishReconfigure()
        {
            if (localList == null)
            {
                throw new InvalidOperationException("Call startReconfigure first");
            }

            // Clearing before copying leaves the published set holding exactly the ids marked true
            // since startReconfigure.
            injectionEnabledList.clear();
            injectionEnabledList.putAll(localList);
            localList = null;
        }

        public virtual void startReconfigure()
        {
            localList = new ADHashMap<long?, string>();
        }

        /// <summary>
        /// The first check of an id registers it as a side effect. Ids of zero or below, and ids
        /// already enabled, are never learning.
        /// </summary>
        private bool isLearning(long id)
        {
            if (id <= 0)
            {
                return false;
            }
            if (isEnabledForTransaction(id))
            {
                return false;
            }
            if (automaticInstrumentationLearning.containsKey(id))
            {
                return true;
            }
            automaticInstrumentationLearning.put(id, "");
            return true;
        }

        public virtual void finishLearning(long id)
        {
            // For id 7 with injection off, isLearning records 7 and returns true, so 7 is removed
            // at once and reported to the registry.
            if (isLearning(id))
            {
                automaticInstrumentationLearning.remove(id);
                //EUM is not enabled for this TX and we have detected its data
                //that means that user probably enable eum injection for it
                if (!isEnabledForTransaction(id))
                {
                    TransactionMonitoringService.getTransactionMonitor().getTransactionRegistry().reportEUMCanEnabled(id);
                }
            }
        }
    }
}
