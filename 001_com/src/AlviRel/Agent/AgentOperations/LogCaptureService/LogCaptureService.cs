/*
 * Tracks log capture operations in a concurrent map keyed by operation ID. addOperations creates,
 * registers and starts one LogCaptureOperation for each incoming operation, and status queries,
 * cancellation and cleanup then walk that map. Finished operations stay in the map, where their
 * final status can still be reported, until CleanCompletedOperations removes them.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.objectmonitor.operations;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Utils.Collections;

namespace AlviRel.Agent.AgentOperations.LogCaptureService
{
    class LogCaptureService : IAgentLogCaptureService
    {
        static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.ops.LogCaptureService");

        private ConcurrentHashMap<long?, IAgentOperation> operations = new ConcurrentHashMap<long?, IAgentOperation>();

        public void CleanCompletedOperations()
        {
            // IDs are gathered first and removed in a second pass, so the map is not changed while
            // its key enumeration is being walked.
            List<long?> deletedIds = new List<long?>();
            var iter = operations.keys();
            while (iter.hasMoreElements())
            {
                long? id = iter.nextElement();
                IAgentOperation operation = operations.get(id);
                if (IsCompleted(operation))
                {
                    Log.Info($"Delete operation from the map as completed. Operation ID: {id}, status {operation.GetOperationStatusUpdates()}");
                    deletedIds.Add(id);
                }
            }
            foreach (var id in deletedIds)
            {
                operations.remove(id);
            }
        }

        /// <summary>
        /// An operation counts as completed only when its status is one of the four terminal values
        /// listed here; any other status returns false.
        /// </summary>
        private bool IsCompleted(IAgentOperation operation)
        {
            var status = operation.GetOperationStatusUpdates();
            switch (status)
            {
                case AppAgentOperationStatus.SUCCESSFUL:
                case AppAgentOperationStatus.FAILED:
                case AppAgentOperationStatus.TIMEDOUT:
                case AppAgentOperationStatus.CANCELLED:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Keeps only operations whose name equals OPERATION_APP_AGENT_LOGS and returns them in a
        /// new list, leaving the input unchanged; an empty input gives an empty list.
        /// </summary>
        public ICollection<AppAgentOperation> filter(ICollection<AppAgentOperation> list)
        {
            List<AppAgentOperation> result = new List<AppAgentOperation>();
            foreach (var op in list)
            {
                if (op.getOperationName() == "OPERATION_APP_AGENT_LOGS")
                {
                    result.Add(op);
                }
            }
            return result;
        }

        public void hotEnable() { }

        public void hotDisable() { }

        public ICollection<AppAgentOperation> addOperations(ICollection<AppAgentOperation> operations)
        {
            foreach (var op in operations)
            {
                // The operation is put in the map before Init and Start, so status and cancel
                // calls can already see it while it starts.
                LogCaptureOperation operation = new LogCaptureOperation();
                this.operations.put(op.getId(), operation);
                operation.Init(op);
                operation.Start();
            }
            // Returns the same collection it was given, not a filtered copy.
            return operations;
        }

        public void cancelOperations(ICollection<long?> cancelOperationForAddIds)
        {
            foreach (var id in cancelOperationForAddIds)
            {
                // An id that is null or absent from the map is skipped, so the remaining ids
                // are still cancelled.
                if (id == null)
                {
                    continue;
                }
                var intId = id.Value;
                operations.remove(intId)?.Cancel();
            }
        }

        /// <summary>
        /// Unlike cancelOperations, this cancels entries in place and leaves them in the map;
        /// CleanCompletedOperations removes any whose status is then terminal.
        /// </summary>
        public void cancelAllOperations()
        {
            var iter = operations.keys();
            while (iter.hasMoreElements())
            {
                long? id = iter.nextElement();
                IAgentOperation operation = operations.get(id);
                if (operation != null)
                {
                    operation.Cancel();
                }
            }
        }

        /// <summary>
        /// Builds a fresh map from ID to current status, leaving out any ID whose operation is gone
        /// by the time it is looked up.
        /// </summary>
        public ADMap<long?, AppAgentOperationStatus?> getOperationStatusUpdates()
        {
            ADMap<long?, AppAgentOperationStatus?> map = new HashMap<long?, AppAgentOperationStatus?>();

            Enumeration<long?> iter = operations.keys();

            while (iter.hasMoreElements())
            {
                long? id = iter.nextElement();
                IAgentOperation operation = operations.get(id);
                if (operation != null)
                {
                    map.put(id, operation.GetOperationStatusUpdates());
                }
            }
            return map;
        }

        /// <summary>
        /// Does nothing; the logger name, level and duration passed in are ignored.
        /// </summary>
        public void handleCaptureAgentLogs(string loggerName, string level, int durationInMins)
        {
        }
    }
}
