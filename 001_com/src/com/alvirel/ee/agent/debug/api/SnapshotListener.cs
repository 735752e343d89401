/*
 * Snapshot callbacks, each given a Node: one receives RequestSegmentData, and two take an
 * AgentDebugSnapshotEvent, for a started or a failed start.
 */
using com.alvirel.ee.agent.debug.events;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
namespace com.alvirel.ee.agent.debug.api
{
    public interface SnapshotListener : DoNotObfuscate
    {
        void onSnapshotData(Node node, RequestSegmentData data);

        void onSnapshotStarted(Node node, AgentDebugSnapshotEvent ev);

        void onSnapshotFailedToStart(Node node, AgentDebugSnapshotEvent ev);
    }
}
