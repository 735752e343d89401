/*
 * Diagnostic logging for the segment manager. inspectMaps logs the sizes of the future-task map
 * and the active transaction set at debug level, and it logs at info level each time either size
 * goes above its highest value seen so far. It then logs each map entry's key type and
 * transaction. The two high-watermark counters are static and shared by every call, and
 * onTransactionMonitorHotEnable resets them to zero.
 */
#region using

using AlviRel.Log;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.util.collections;

#endregion

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.segment
{
    /// <summary>
    ///     Collection of helper functions for SegmentManager
    ///     Extracting these from SegmentManager itself for the sake of readability
    /// </summary>
    public class SegmentManagerHelper
    {
        /// <summary>
        /// Start at zero, so the first non-empty inspection always produces an info message.
        /// </summary>
        private static int taskMapHighWatermark;
        private static int transactionListHighWatermark;

        public static void inspectMaps(BoundedConcurrentWeakKeyIdentityHashMap<object, SegmentOriginInfo> futureTaskMap,
            ConcurrentIdentitySet<ServerTransaction> activeTransactionsRoll, ILogger logger)
        {
            var keys = futureTaskMap.Keys;
            int futureMapSize = keys.Count;
            int transactionListSize = activeTransactionsRoll.getSize();
            logger.Debug($"Future task map size {futureMapSize} for {transactionListSize} active transactions:");
            // Only a new peak is reported. For example, map sizes 3, 5, 4 over three calls log
            // "reached 3", then "reached 5", and nothing on the third call.
            if (futureMapSize > taskMapHighWatermark)
            {
                taskMapHighWatermark = futureMapSize;
                logger.Info($"Future task map size reached {taskMapHighWatermark}");
            }
            if (transactionListSize > transactionListHighWatermark)
            {
                transactionListHighWatermark = transactionListSize;
                logger.Info($"Active transaction list size reached {transactionListHighWatermark}");
            }
            foreach (var key in keys)
            {
                // Entries whose lookup returns null are skipped without logging.
                var value = futureTaskMap.get(key);
                if (value != null)
                {
                    var txn = value.txn();
                    // A null key is logged as a "Null entry" and no type name is read from it.
                    if (key != null)
                    {
                        logger.Debug($"Entry: {key.GetType()} for {txn}");
                    }
                    else
                    {
                        logger.Debug($"Null entry for {txn}");
                    }
                }
            }
        }

        /// <summary>
        /// Resetting both peaks means the info messages fire again after the transaction monitor is
        /// hot-enabled.
        /// </summary>
        public static void onTransactionMonitorHotEnable()
        {
            taskMapHighWatermark = 0;
            transactionListHighWatermark = 0;
        }
    }
}
