/*
 * Tracks object content summary and dump operations for monitored add ids and reports their
 * outcome. addOperation puts accepted operations into one of two concurrent queues keyed by add
 * id. Around each size calculation, the enable methods switch the calculator's summary and dump
 * logging on for add ids that have queued work, and the end methods switch it off and hand the
 * operation to a finish method. Once its condition holds, a finish method removes the operation,
 * records SUCCESSFUL under its operation id and sends an INFO memory event; hotDisable and
 * cancelOperations record CANCELLED instead. All these paths write one status map, which
 * getOperationStatus drains so that each status is handed out by one call only.
 */
using AlviRel.Log;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.memory.calc;
using com.alvirel.ee.agent.appagent.services.objectmonitor.memory;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.alvirel.ee.util.memory;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.agent.appagent.services.objectmonitor.config.boot;
using com.alvirel.ee.agent.commonservices.eventgeneration;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.operations
{
    using EventCorrelationType = com.alvirel.ee.controller.api.constants.EventCorrelationType;
    using NotificationSeverity = com.alvirel.ee.controller.api.constants.NotificationSeverity;
    using EventType = com.alvirel.ee.controller.api.constants.EventType;

    using ILogger = AlviRel.Log.ILogger;

    public class ObjectContentOperationsHandler
    {

        /// <summary>
        /// Shared by every log call below. Debug text is built only when IsDebugEnabled is true.
        /// </summary>
        private readonly ILogger logger = new LazyLogger("com.alvirel.objectmonitor.ObjectContentOperationHandler");

        /// <summary>
        /// Used only to look up the class name for an add id in log messages and event text. If
        /// getMemoryInfoForId returns null for a queued add id, those lines throw.
        /// </summary>
        private com.alvirel.ee.agent.appagent.services.objectmonitor.spi.IObjectRegistry objRegistry;

        /// <summary>
        /// Holds summary operations keyed by add id rather than operation id. One add id therefore
        /// holds at most one summary operation, and cancelOperations has to scan the values to find
        /// an operation id.
        /// </summary>
        private ADConcurrentHashMap<long?, OperationInfo> activeObjectContentSummaryOperations = new ADConcurrentHashMap<long?, OperationInfo>();

        /// <summary>
        /// Holds dump operations, keyed the same way as the summary queue and capped separately.
        /// </summary>
        private ADConcurrentHashMap<long?, OperationInfo> activeObjectContentDumpOperations = new ADConcurrentHashMap<long?, OperationInfo>();

        /// <summary>
        /// Maps each operation id to its outcome, written as CANCELLED or SUCCESSFUL and emptied
        /// each time getOperationStatus reads it.
        /// </summary>
        private ADConcurrentHashMap<long?, AppAgentOperationStatusWrapper> operationStatus = new ADConcurrentHashMap<long?, AppAgentOperationStatusWrapper>();

        /// <summary>
        /// Wraps a nullable status so the map can hold the two shared instances below. The private
        /// constructor keeps those two the only instances.
        /// </summary>
        private class AppAgentOperationStatusWrapper
        {

            internal readonly static ObjectContentOperationsHandler.AppAgentOperationStatusWrapper CANCELLED = new ObjectContentOperationsHandler.AppAgentOperationStatusWrapper(AppAgentOperationStatus.CANCELLED);

            internal readonly static ObjectContentOperationsHandler.AppAgentOperationStatusWrapper SUCCESSFUL = new ObjectContentOperationsHandler.AppAgentOperationStatusWrapper(AppAgentOperationStatus.SUCCESSFUL);

            public AppAgentOperationStatus? status;

            private AppAgentOperationStatusWrapper(AppAgentOperationStatus? status)
            {
                this.status = status;
            }
        }

        public static volatile int MAX_DURATION_FOR_OBJECT_CONTENT_SUMMARY_IN_MINS = 10;

        /// <summary>
        /// Volatile so that a change made by hotDisable or hotEnable on one thread is seen by
        /// addOperation on another. It gates only new operations, not the enable, end or finish
        /// methods.
        /// </summary>
        private volatile bool disabled;

        private IEventGenerationService eventService;

        public ObjectContentOperationsHandler(ObjectRegistry objRegistry, IAgentScheduledExecutorService scheduler, IEventGenerationService eventService)
        {
            this.objRegistry = objRegistry;
            this.eventService = eventService;
        }

        /// <summary>
        /// The flag is raised first so that later addOperation calls cancel instead of queueing.
        /// Every queued operation gets CANCELLED under its operation id before both queues are
        /// cleared; clearing first would drop those operations with no status reported.
        /// </summary>
        public virtual void hotDisable()
        {
            disabled = true;
            foreach (OperationInfo opInfo in this.activeObjectContentDumpOperations.getAllValues())
            {
                operationStatus.put(opInfo.getOperationId(), AppAgentOperationStatusWrapper.CANCELLED);
            }
            foreach (OperationInfo opInfo in this.activeObjectContentSummaryOperations.getAllValues())
            {
                operationStatus.put(opInfo.getOperationId(), AppAgentOperationStatusWrapper.CANCELLED);
            }
            activeObjectContentDumpOperations.clear();
            activeObjectContentSummaryOperations.clear();
        }

        /// <summary>
        /// Only lowers the flag. Operations cancelled while disabled stay cancelled and are not
        /// requeued.
        /// </summary>
        public virtual void hotEnable()
        {
            disabled = false;
        }

        /// <summary>
        /// While disabled, the operation is recorded as CANCELLED and nothing is queued. Types
        /// other than summary and dump match neither branch, so they get no queue entry and no
        /// status.
        /// </summary>
        public virtual void addOperation(OperationInfo operationInfo)
        {
            if (disabled)
            {
                operationStatus.put(operationInfo.getOperationId(), AppAgentOperationStatusWrapper.CANCELLED);
                return;
            }
            if (operationInfo.getType() == OperationInfo.OperationType.OBJECT_CONTENT_SUMMARY)
            {
                // The test is a strict greater-than against 5. With 5 queued, a sixth is still
                // accepted because 5 > 5 is false; only when 6 or more are queued are new ones
                // cancelled.
                if (activeObjectContentSummaryOperations.Count > OperationInfo.MAX_CONCURRENT_OBJECT_CONTENT_SUMMARY_OPERATIONS)
                {
                    logger.Warn("Dropping object content summary operation as maximum concurrent object content summary operations have been queued.");
                    operationStatus.put(operationInfo.getOperationId(), AppAgentOperationStatusWrapper.CANCELLED);
                    return;
                }
                // The class-name lookup runs before the put. If getMemoryInfoForId returns null
                // for this add id, the call throws here and nothing is queued.
                logger.Info($"Adding object content summary operation for [{this.objRegistry.getMemoryInfoForId(operationInfo.getAddId()).getClassName()}], id[{operationInfo.getAddId()}] for a maximum duration of [{Convert.ToString(operationInfo.getDurationInMillis())}] ms");
                // Keyed by add id, so a later summary operation for the same add id takes this
                // entry's slot.
                activeObjectContentSummaryOperations.put(operationInfo.getAddId(), operationInfo);
            }
            else if (operationInfo.getType() == OperationInfo.OperationType.OBJECT_CONTENT_DUMP)
            {
                // Uses the same strict test as summaries, so up to 6 dumps can be queued before
                // new ones are cancelled.
                if (activeObjectContentDumpOperations.Count > OperationInfo.MAX_CONCURRENT_OBJECT_CONTENT_OPERATIONS)
                {
                    logger.Warn("Dropping object content operation as maximum concurrent object content operations have been queued.");
                    operationStatus.put(operationInfo.getOperationId(), AppAgentOperationStatusWrapper.CANCELLED);
                    return;
                }
                logger.Info("Adding object content dump operation for [" + this.objRegistry.getMemoryInfoForId(operationInfo.getAddId()).getClassName() + "], id [" + operationInfo.getAddId() + "]");
                activeObjectContentDumpOperations.put(operationInfo.getAddId(), operationInfo);
            }
        }

        /// <summary>
        /// Copies each stored status into a fresh map and then clears the store, so each status is
        /// returned by one call only. An empty store yields an empty map.
        /// </summary>
        public virtual ADMap<long?, AppAgentOperationStatus?> getOperationStatus()
        {
            ADMap<long?, AppAgentOperationStatus?> toReturn = new ADHashMap<long?, AppAgentOperationStatus?>();
            foreach (long? opId in operationStatus.Keys)
            {
                toReturn.put(opId, operationStatus.get(opId).status);
            }
            operationStatus.clear();
            return toReturn;
        }

        /// <summary>
        /// Both logging switches are reset first so that settings left over from the previous add
        /// id do not carry into this calculation. Summary logging turns on whenever a summary
        /// operation is queued, with no size test here; size is judged later in
        /// finishObjectContentSummaryForMIDS. Returns true when either queue has an entry for this
        /// add id.
        /// </summary>
        public virtual bool enableObjectContentSummaryOrDumpForMIDS(long addId, IMemoryCalculator calculator)
        {
            calculator.enableContentSummaryLogging(false);
            calculator.enableObjectDumpLogging(false);
            bool scheduled = false;
            OperationInfo currSummaryOp = activeObjectContentSummaryOperations.get(addId);

            if (currSummaryOp != null)
            {
                calculator.enableContentSummaryLogging(true);
                scheduled = true;
            }

            // The same variable is reused for the dump queue lookup.
            currSummaryOp = activeObjectContentDumpOperations.get(addId);
            if (currSummaryOp != null)
            {
                calculator.enableObjectDumpLogging(true);
                scheduled = true;
            }
            return scheduled;
        }

        /// <summary>
        /// Unlike the MIDS path, summary logging here depends on the shallow size passed in,
        /// compared with the size stored on the operation.
        /// </summary>
        public virtual bool enableObjectContentSummaryOrAndDumpForCollections(long addId, long shallowSize, IMemoryCalculator calculator)
        {
            calculator.enableContentSummaryLogging(false);
            calculator.enableObjectDumpLogging(false);
            bool scheduled = false;
            OperationInfo currSummaryOp = activeObjectContentSummaryOperations.get(addId);
            if (currSummaryOp != null)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"Previous size [{currSummaryOp.getLastSize()}], current size [{shallowSize}] for opInfo [{currSummaryOp}]");
                }
                // On the first call lastSize is still -1, so the current shallow size becomes the
                // baseline and a summary is taken. For example, 100 on the first call sets
                // lastSize to 100 and enables logging.
                if (currSummaryOp.getLastSize() == -1)
                {
                    currSummaryOp.setLastSize(shallowSize);
                    calculator.enableContentSummaryLogging(true);
                    scheduled = true;
                }
                else if (shallowSize > currSummaryOp.getLastSize())
                {
                    // Growth past the baseline, such as 150 after 100, enables logging and marks
                    // the operation done so that finishObjectContentSummaryForCollections ends it.
                    // Equal or smaller sizes leave summary logging off and the baseline unchanged.
                    calculator.enableContentSummaryLogging(true);
                    currSummaryOp.setDone(true);
                    scheduled = true;
                }
            }

            currSummaryOp = activeObjectContentDumpOperations.get(addId);
            if (currSummaryOp != null)
            {
                // Dump logging is enabled for any queued dump, with no size condition.
                calculator.enableObjectDumpLogging(true);
                scheduled = true;
            }
            return scheduled;
        }

        /// <summary>
        /// Logging is switched off before finishing. The summary is judged on deepSize here, while
        /// a queued dump is completed after a single calculation.
        /// </summary>
        public virtual void endObjectSummaryOrDumpForMIDS(long addId, long deepSize, IMemoryCalculator calculator)
        {
            calculator.enableContentSummaryLogging(false);
            calculator.enableObjectDumpLogging(false);

            OperationInfo opInfo = activeObjectContentSummaryOperations.get(addId);
            if (opInfo != null)
            {
                finishObjectContentSummaryForMIDS(opInfo, deepSize, calculator);
            }

            opInfo = activeObjectContentDumpOperations.get(addId);
            if (opInfo != null)
            {
                finishObjectContentDumpIfDone(opInfo, calculator);
            }
        }

        /// <summary>
        /// Same as the MIDS end method, except that the summary finish relies on the done flag and
        /// elapsed time rather than a size passed in.
        /// </summary>
        public virtual void endObjectSummaryOrDumpForCollections(long addId, IMemoryCalculator calculator)
        {
            calculator.enableContentSummaryLogging(false);
            calculator.enableObjectDumpLogging(false);
            OperationInfo opInfo = activeObjectContentSummaryOperations.get(addId);
            if (opInfo != null)
            {
                finishObjectContentSummaryForCollections(opInfo, calculator);
            }
            opInfo = activeObjectContentDumpOperations.get(addId);
            if (opInfo != null)
            {
                finishObjectContentDumpIfDone(opInfo, calculator);
            }
        }

        internal virtual void finishObjectContentSummaryForCollections(OperationInfo opInfo, IMemoryCalculator calculator)
        {
            calculator.enableContentSummaryLogging(false);
            long curr = ClockUtils.getCurrentTime();
            // Ends the operation when the enable step marked it done, or when more than
            // durationInMillis has passed since startTime. For example, start 1000 and duration
            // 60000 at time 61001 gives 60001 > 60000, which ends it; at exactly 60000 elapsed it
            // stays queued.
            if (opInfo.isDone() || ((curr - opInfo.getStartTime()) > opInfo.getDurationInMillis()))
            {
                activeObjectContentSummaryOperations.remove(opInfo.getAddId());
                // An operation id of -1 gets no status entry, but the event below is still sent.
                if (opInfo.getOperationId() != -1)
                {
                    operationStatus.put(opInfo.getOperationId(), AppAgentOperationStatusWrapper.SUCCESSFUL);
                }

                logger.Info($"Operation [{opInfo}] for [{this.objRegistry.getMemoryInfoForId(opInfo.getAddId()).getClassName()}] has ended.");
                StringBuilder bufferToReturn = new StringBuilder();
                bufferToReturn.Append("Completed object content summary operation for name [").Append(this.objRegistry.getMemoryInfoForId(opInfo.getAddId()).getClassName()).Append("], id[").Append(opInfo.getAddId()).Append("]. ");

                // Builds an INFO memory event with an empty property map, tagged with the summary
                // subtype and correlated to the add id.
                AgentEventData ste = new AgentEventData(curr, NotificationSeverity.INFO, EventType.MEMORY, CollectionHelper.emptySerializableMap<string, string>(), bufferToReturn.ToString());
                ste.setSubType("Object Content Summary");
                ste.addCorrelationID(Convert.ToString(opInfo.getAddId()), EventCorrelationType.ADD_ID);

                eventService.addApplicationEventIgnoreLimits(ste);
                // When event logging is configured and debug is enabled, the event is logged
                // twice, once at each level.
                if (ObjectMonitoringServiceConfig.getEnableEventLogging())
                {
                    logger.Info($"Sending event : {ste}");
                }
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"Sending event : {ste}");
                }
            }
        }

        internal virtual void finishObjectContentSummaryForMIDS(OperationInfo opInfo, long deepSize, IMemoryCalculator calculator)
        {
            calculator.enableContentSummaryLogging(false);
            // The first call only records the deep size as the baseline and returns, so neither
            // the timeout nor the growth test runs before a second calculation.
            if (opInfo.getLastSize() == -1)
            {
                opInfo.setLastSize(deepSize);
                return;
            }
            long curr = ClockUtils.getCurrentTime();
            // Ends on timeout, or when the deep size exceeds the baseline, such as 4096 after a
            // baseline of 2048. An unchanged 2048 keeps the operation queued until the duration
            // passes, and later calls never move the baseline.
            if (((curr - opInfo.getStartTime()) > opInfo.getDurationInMillis()) || (deepSize > opInfo.getLastSize()))
            {
                activeObjectContentSummaryOperations.remove(opInfo.getAddId());
                if (opInfo.getOperationId() != -1)
                {
                    operationStatus.put(opInfo.getOperationId(), AppAgentOperationStatusWrapper.SUCCESSFUL);
                }

                logger.Info($"Operation [{opInfo}] for [{this.objRegistry.getMemoryInfoForId(opInfo.getAddId()).getClassName()}] has ended.");
                StringBuilder bufferToReturn = new StringBuilder();
                bufferToReturn.Append("Completed object content summary operation for name [").Append(this.objRegistry.getMemoryInfoForId(opInfo.getAddId()).getClassName()).Append("], id[").Append(opInfo.getAddId()).Append("]. ");

                AgentEventData ste = new AgentEventData(curr, NotificationSeverity.INFO, EventType.MEMORY, CollectionHelper.emptySerializableMap<string, string>(), bufferToReturn.ToString());
                ste.setSubType("Object Content Summary");
                ste.addCorrelationID(Convert.ToString(opInfo.getAddId()), EventCorrelationType.ADD_ID);

                eventService.addApplicationEventIgnoreLimits(ste);
                if (ObjectMonitoringServiceConfig.getEnableEventLogging())
                {
                    logger.Info($"Sending event : {ste}");
                }
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"Sending event : {ste}");
                }
            }
        }

        /// <summary>
        /// Completes the dump on every call: removal, the SUCCESSFUL status (unless the operation
        /// id is -1) and the event all happen each time.
        /// </summary>
        internal virtual void finishObjectContentDumpIfDone(OperationInfo opInfo, IMemoryCalculator calculator)
        {
            bool sendCompletionEvent = false;
            StringBuilder bufferToReturn = null;
            long curr = ClockUtils.getCurrentTime();
            activeObjectContentDumpOperations.remove(opInfo.getAddId());
            if (opInfo.getOperationId() != -1)
            {
                operationStatus.put(opInfo.getOperationId(), AppAgentOperationStatusWrapper.SUCCESSFUL);
            }

            logger.Info($"Operation [{opInfo}] for [{this.objRegistry.getMemoryInfoForId(opInfo.getAddId()).getClassName()}] has ended.");
            bufferToReturn = new StringBuilder();
            // calculator must be an AdvancedMemoryCalculator. Any other implementation throws
            // InvalidCastException here, after the operation has already been removed and marked
            // SUCCESSFUL.
            bufferToReturn.Append("Completed object content dump operation for name [").Append(this.objRegistry.getMemoryInfoForId(opInfo.getAddId()).getClassName()).Append("], id[").Append(opInfo.getAddId()).Append("]. ")
                .Append("The content has been dumped to file [").Append(((AdvancedMemoryCalculator)calculator).getLastContentDumpFileName()).Append("]");
            sendCompletionEvent = true;

            if (sendCompletionEvent)
            {
                AgentEventData ste = new AgentEventData(curr, NotificationSeverity.INFO, EventType.MEMORY, CollectionHelper.emptySerializableMap<string, string>(), bufferToReturn.ToString());
                ste.setSubType("Object Content Dump");
                ste.addCorrelationID(Convert.ToString(opInfo.getAddId()), EventCorrelationType.ADD_ID);

                eventService.addApplicationEventIgnoreLimits(ste);
                if (ObjectMonitoringServiceConfig.getEnableEventLogging())
                {
                    logger.Info($"Sending event : {ste}");
                }
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"Sending event : {ste}");
                }
            }
        }

        /// <summary>
        /// The ids are operation ids; queued operations with a matching operation id are removed
        /// from both queues, which are keyed by add id, and the CANCELLED status is stored per id.
        /// </summary>
        public virtual void cancelOperations(ICollection<long?> toCancel)
        {
            // Each id is compared against every queued operation in both queues. Ids that match
            // nothing still get a CANCELLED entry.
            foreach (long? opId in toCancel)
            {
                // The values are copied to a list first so that entries can be removed inside the
                // loop.
                foreach (OperationInfo opInfo in activeObjectContentSummaryOperations.getAllValues().ToList())
                {
                    if (opInfo.getOperationId() == opId)
                    {
                        activeObjectContentSummaryOperations.remove(opInfo.getAddId());
                    }
                }
                foreach (OperationInfo opInfo in activeObjectContentDumpOperations.getAllValues().ToList())
                {
                    if (opInfo.getOperationId() == opId)
                    {
                        activeObjectContentDumpOperations.remove(opInfo.getAddId());
                    }
                }
                operationStatus.put(opId, AppAgentOperationStatusWrapper.CANCELLED);
            }
        }
    }
}
