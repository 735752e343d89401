/*
 * Snapshot upload request: request segments and process snapshots go in as typed collections,
 * machine snapshots as one raw byte array.
 */
namespace com.alvirel.ee.rest.controller.request.spi
{
    using System.Collections.Generic;
    using com.alvirel.ee.controller.api.dto.transactionmonitor;
    using com.alvirel.ee.events;
    using com.alvirel.ee.events.translate;

    public interface ISnapshotDataRequest : IAgentRequest
    {
        void setRequestSegmentData(ICollection<RequestSegmentData> segments);

        void setProcessSnapshotData(ICollection<ProcessSnapshotData> snapshots);

        void setMachineSnapshotData(byte[] snapshots);
    }
}
