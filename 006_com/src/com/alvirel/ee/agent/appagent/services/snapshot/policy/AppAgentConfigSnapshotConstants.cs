/*
 * Holds the snapshot, call graph and on-demand snapshot service names under snapshot-policy names,
 * copied from fields of wl when this class is first initialized.
 */
namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	public class AppAgentConfigSnapshotConstants
	{
		public static readonly string SNAPSHOT_CONFIGURATION_SERVICE = com.alvirel.ee.transactiondefinition.config.xml.wl.SNAPSHOT_SERVICE;
		public static readonly string CALLGRAPH_CONFIGURATION_SERVICE = com.alvirel.ee.transactiondefinition.config.xml.wl.CALLGRAPH_SERVICE;
		public static readonly string SNAPSHOT_ON_DEMAND_CONFIGURATION_SERVICE = com.alvirel.ee.transactiondefinition.config.xml.wl.SNAPSHOT_ON_DEMAND_SERVICE;
	}

}
