using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.rest.controller.request.spi
{

    /// <summary>
    ///The SnapshotDataRequest represents an HTTP POST request to the Controller for individual BT call graphs.
    /// It's used to register call graphs to either:
    /// <ul>
    ///  <li> Single-Tenant Controller locally,  or</li>
    ///  <li> Controller remotely using a Sync/Async rest channel</li>
    /// </ul>
    /// </summary>

    public interface ISnapshotDataRequest : IAgentRequest, IAppAgentRequest
    {
        /// <summary>
        /// Each setter replaces one kind of snapshot payload; request segments and process
        /// snapshots are typed collections.
        /// </summary>
        void setRequestSegmentData(ICollection<RequestSegmentData> segments);

        void setProcessSnapshotData(ICollection<ProcessSnapshotData> snapshots);

        /// <summary>
        /// Machine snapshots are given as a raw byte array, unlike the typed collections above.
        /// </summary>
        void setMachineSnapshotData(byte[] snapshots);

    }
}
