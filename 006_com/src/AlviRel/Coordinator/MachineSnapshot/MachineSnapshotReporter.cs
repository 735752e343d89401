/*
 * Buffers snapshots from the collectors in a bounded blocking queue. When the scheduler runs it,
 * it drains everything queued and sends it to the controller as one protobuf snapshot list. Queue
 * drops new snapshots once QueueLimit are waiting. Drained snapshots are never re-queued, so any
 * that fail to send, or that are drained while Disabled, are discarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlviRel.Agent.Communication;

using REST = com.alvirel.ee.agent.appagent.kernel;
using Rest = com.alvirel.ee.rest.controller;
using Util = com.alvirel.ee.util;
using Collections = com.alvirel.ee.util.csspecific.collections;
using Threads = com.alvirel.ee.util.csspecific.threads;

namespace AlviRel.Coordinator.MachineSnapshot
{
    class MachineSnapshotReporter : Threads.IAgentRunnable
    {
        /// <summary>
        /// Capacity of the queue, also used by Queue to refuse snapshots once that many are
        /// waiting.
        /// </summary>
        public static readonly int QueueLimit = 10;

        private static Log.ILogger _log;
        /// <summary>
        /// The logger is created on first use and cached in the static field.
        /// </summary>
        private static Log.ILogger Log => _log ?? (_log = AlviRel.Log.LogManager.GetLogger("com.alvirel.snapshot.MachineSnapshotReporter"));

        private readonly Collections.ADBlockingQueue<MachineSnapshotData> _queuedMachineSnapshots;

        public bool Disabled { get; set; }
        
        public MachineSnapshotReporter()
        {
            _queuedMachineSnapshots = new Collections.ADArrayBlockingQueue<MachineSnapshotData>(QueueLimit);
        }

        public bool Queue(MachineSnapshotData machineSnapshot)
        {
            // A disabled reporter accepts nothing and returns false.
            if (Disabled) return false;

            // For example, with 10 snapshots waiting, an eleventh returns false and is dropped.
            if (_queuedMachineSnapshots.Count >= QueueLimit)
            {
                Log.Debug($"Machine snapshot dropped because MachineSnapshotReporter queue is full. Limit is {QueueLimit}");
                return false;
            }

            _queuedMachineSnapshots.add(machineSnapshot);
            return true;
        }

        public void run()
        {
            try
            {
                List<MachineSnapshotData> queuedMachineSnapshots = new List<MachineSnapshotData>();

                // Draining happens before the Disabled check, so snapshots queued before disabling
                // are emptied out and discarded.
                _queuedMachineSnapshots.drainTo(queuedMachineSnapshots);

                if (Disabled || queuedMachineSnapshots.Count == 0) return;

                // The request targets the configured controller host and port and carries this
                // machine's id.
                Rest.request.spi.ISnapshotDataRequest snapshotDataRequest = REST.AgentRestRequestFactory.getAgentRESTRequestFactory().getSnapshotDataRequest(
                    Configuration.Instance.Controller.Host,
                    Configuration.Instance.Controller.Port,
                    AgentContext.MachineID,
                    Log);

                MachineSnapshotDataList outboundMessage = new MachineSnapshotDataList();
                // All drained snapshots are sent in a single message.
                outboundMessage.MachineSnapshotDataList_.AddRange(queuedMachineSnapshots);

                snapshotDataRequest.setMachineSnapshotData(Utils.Communication.ProtobufPayload.Convert(outboundMessage));

                Log.Trace($"Sending {queuedMachineSnapshots.Count} machine snapshot(s) to controller.");

                Util.spi.IHttpExecutionResponse response = snapshotDataRequest.sendRequest();
                // A transport exception or a non-OK status ends the run, and the drained snapshots
                // are not retried.
                if (response.isExceptionHappened() || response.isStatusNotOk())
                {
                    Log.Warn($"Machine snapshot response from controller contains error: {response.getExceptionMessage()}");
                    return;
                }

                // Parses the controller's reply; null means the reply could not be read.
                Rest.request.spi.ISnapshotDataRequest snapshotDataResponse = REST.AgentRestRequestFactory.getAgentRESTRequestFactory().getSnapshotDataResponse(response, Log);
                if (snapshotDataResponse != null)
                {
                    if (!snapshotDataResponse.isStatusSuccess())
                        Log.Warn($"Error in processing snapshots in controller {snapshotDataResponse.getStatusMessage()}");

                    Log.Trace($"Snapshot Data Response received from controller : {snapshotDataResponse.getStatusMessage()}");
                }
                else
                {
                    Log.Warn("Unable to get Snapshot Data Response from controller");
                }
            }
            catch (Exception e)
            {
                // Every exception is caught and logged, so none leaves run.
                Log.Warn(e, "Error while sending machine snapshots.");
            }
        }
    }
}
