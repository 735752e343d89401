/*
 * Holds method-invocation data-gathering configs that must wait for a task's result, keyed by the
 * task object. addPendingTaskObject puts each item either in a queue on the task's own state
 * object, reached through TaskReflector, or, when the key is not a task or that state field is
 * absent, in a static bounded map. A caller later obtains a queue, for example through
 * removePendingTaskObject, and passes it to transformPendingTaskObjects. That method reads the
 * task result and drains the queue, sending each item either to the analytics gatherer or to the
 * current transaction's request data store.
 */
using AlviRel.Agent.Interceptors.NoDependency.Task.Reflectors;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.agent.util.reflect;

namespace AlviRel.Agent.Interceptors.Async
{
    /// <summary>
    /// One deferred gathering request: the config to apply to the task result, and a flag choosing
    /// the analytics path over the transaction's request data store.
    /// </summary>
    public class PendingMIDCAsyncObjects
    {
        public MethodInvocationDataGathererConfig InvocationTransformerConfig { get; set; }
        public bool IsAnalyticsObj { get; set; }
    }

    public class DotnetMIDCAsyncObjectsManager
    {
        /// <summary>
        /// Shared by all threads, created with a bound of 500 entries; it is only used for keys
        /// that cannot carry their own queue.
        /// </summary>
        public static BoundedConcurrentHashMap<object, BoundedConcurrentLinkedQueue<PendingMIDCAsyncObjects>> PendingTaskObjects = new BoundedConcurrentHashMap<object, BoundedConcurrentLinkedQueue<PendingMIDCAsyncObjects>>(500, "TransactionMonitoringService", "dotnet-asyncmidc-limit");
        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.tm.DotnetMIDCAsyncObjectsManager");

        public static void addPendingTaskObject(object pendingTaskkey, PendingMIDCAsyncObjects obj)
        {
            var taskServices = TaskReflector.getInstance();
            // Tasks with an available state field keep their queue on the task itself, so nothing
            // is added to the shared map for them.
            if (taskServices.IsTask(pendingTaskkey) && taskServices.HasAlviRelStateField())
            {
                var alviRelState = taskServices.GetOrCreateAlviRelState(pendingTaskkey);
                if (alviRelState.PendingMidcAsyncObjectsQueue == null)
                {
                    // The per-task queue is created on the first item, with the same 500 bound as
                    // the map's queues.
                    alviRelState.PendingMidcAsyncObjectsQueue = new BoundedConcurrentLinkedQueue<PendingMIDCAsyncObjects>(500);
                }
                alviRelState.PendingMidcAsyncObjectsQueue.offer(obj);
                // Returning here keeps an item from being stored in both places.
                return;
            }

            // The fallback path looks up the queue by key and adds a new one only when none
            // exists, so repeated calls with the same key append to one queue.
            var pendingMidcAsyncObjectsQueue = getPendingTaskObject(pendingTaskkey);
            if (pendingMidcAsyncObjectsQueue == null)
            {
                pendingMidcAsyncObjectsQueue = new BoundedConcurrentLinkedQueue<PendingMIDCAsyncObjects>(500);
                PendingTaskObjects.put(pendingTaskkey, pendingMidcAsyncObjectsQueue);
            }

            pendingMidcAsyncObjectsQueue.offer(obj);
        }

        public static void transformPendingTaskObjects(object pendingTaskkey, BoundedConcurrentLinkedQueue<PendingMIDCAsyncObjects> pendingMidcAsyncObjectsQueue)
        {
            // A null queue means no configuration was stored for this key, so there is nothing to
            // apply.
            if (pendingMidcAsyncObjectsQueue == null)
            {
                Log.Debug($"MIDC configuration not found for task {pendingTaskkey}");
                return;
            }
            var result = TaskReflector.getInstance().GetResult(pendingTaskkey);

            if (result == null)
            {
                // Returning before the loop leaves every queued item in place.
                Log.Debug("Not able to get Result associated with task object");
                return;
            }

            // Items are removed and applied in queue order; if one reports failure the loop stops,
            // and any items behind it stay queued.
            while (pendingMidcAsyncObjectsQueue.getCurrentSize() > 0)
            {
             
                PendingMIDCAsyncObjects pendingTaskObj = pendingMidcAsyncObjectsQueue.remove();

                if (!invokeTransformObjectAndAddData(result, pendingTaskObj))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the gatherer's result, which decides whether draining continues. The analytics
        /// path needs no current transaction. When a transaction-bound item finds no current
        /// transaction, it returns true: the item is dropped and the remaining items are still
        /// processed.
        /// </summary>
        private static bool invokeTransformObjectAndAddData(object pendingTaskkeyResult, PendingMIDCAsyncObjects pendingTaskObj)
        {
            var iBtContext = TransactionMonitoringService.getTransactionMonitor().getBTContext();

            if (pendingTaskObj.IsAnalyticsObj)
            {
                return POJODataGathererHelper.getPojoDgInterceptorInstance()
                    .getAnalyticsPojoDataGatherer().transformObjectAndAddData(pendingTaskkeyResult, pendingTaskObj.InvocationTransformerConfig, new DataGathererErrorCheck());
            }

            var currentTransactionContext = iBtContext.getCurrentTransaction();
            // below condition to avoid NPE in-case the currentTransactionContext could be null
            if (currentTransactionContext == null)
            {
                Log.Debug("Current transaction is null, skipping invokeTransformObjectAndAddData");
                return true;
            }
            return currentTransactionContext.getRequestDataStore().invokeTransformObjectAndAddData(
                pendingTaskkeyResult, pendingTaskObj.InvocationTransformerConfig, new DataGathererErrorCheck());
        }

        /// <summary>
        /// Looks up the queue without removing it from the map.
        /// </summary>
        private static BoundedConcurrentLinkedQueue<PendingMIDCAsyncObjects> getPendingTaskObject(object pendingTaskKey)
        {
            return PendingTaskObjects.get(pendingTaskKey);
        }

        /// <summary>
        /// Removes and returns the queue from the shared map only; queues stored on a task's state
        /// object are not reached here.
        /// </summary>
        public static BoundedConcurrentLinkedQueue<PendingMIDCAsyncObjects> removePendingTaskObject(object pendingTaskKey)
        {
            return PendingTaskObjects.remove(pendingTaskKey);
        }
    }
}
