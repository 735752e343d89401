/*
 * Pairs a getter for transient BT discovery, snapshot and URL configuration with a report method
 * for each. A caller can read a config and then send back the BT, snapshot or URL data item that
 * goes with it.
 */
using com.alvirel.ee.controller.api.dto.transientoperations;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations
{
    public interface ITransientBTDiscoveryOperationsHandler
    {
        TransientBTDiscoveryConfig getTransientBTDiscoveryConfig();
        void reportTransientBT(string btName, string entryPointType, long btID);
        TransientBTSnapshotConfig getTransientBTSnapshotConfig();
        void reportTransientBTSnapshot(TransientBTSnapshot snapshotData);
        TransientBTURLConfig getTransientBTURLConfig();
        void reportTransientBTURLData(TransientBTURLDataItem urlDataItem);
    }
}
