using System;

namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	/// <summary> Constants used by many classes of snapshot policies.
	/// 
	/// </summary>
	public class AppAgentConfigSnapshotConstants
	{
		/// <summary>
		/// Names of the configuration services that the snapshot policies read their settings from.
		/// </summary>
		public const System.String SNAPSHOT_CONFIGURATION_SERVICE = "snapshot-configuration";
		public const System.String CALLGRAPH_CONFIGURATION_SERVICE = "callgraph-configuration-service";
		public const System.String SNAPSHOT_ON_DEMAND_CONFIGURATION_SERVICE = "snapshot-on-demand-configuration";
	}
}
