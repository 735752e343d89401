using DoNotObfuscate = com.alvirel.ee.agent.appagent.kernel.spi.DoNotObfuscate;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.agent.debug.events;

namespace com.alvirel.ee.agent.debug.api
{
	/// <summary>
	/// Listener API for snapshot events interested in data when snapshots are taken or stopped
	/// </summary>
	public interface SnapshotListener : DoNotObfuscate
	{
		/// <summary>
		/// Event callback that indicates a snapshot event had occurred with valid snapshot data
		/// </summary>
		void onSnapshotData(Node node, RequestSegmentData data);

		/// <summary>
		/// Event callback that indicates snapshot collection has started
		/// </summary>
		void onSnapshotStarted(Node node, AgentDebugSnapshotEvent ev);

		/// <summary>
		/// Event callback that indicates snapshot collection failed to start
		/// </summary>
		void onSnapshotFailedToStart(Node node, AgentDebugSnapshotEvent ev);
	}
}
