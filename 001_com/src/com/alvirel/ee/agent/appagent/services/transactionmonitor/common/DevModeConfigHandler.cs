/*
 * Keeps, for each business transaction configuration ID, the set of originating node IDs that are
 * in dev mode, and answers whether a given ID and node pair is among them.
 * updateDevModeConfiguration rebuilds the whole map from a configuration map, and
 * isOriginatingBTConfiguredForDevMode reads it.
 */
using AlviRel.Log;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public class DevModeConfigHandler
	{

        private readonly ADConcurrentHashMap<long?, ADHashSet<long?>> devModeConfigMap;
        
        private readonly ILogger logger = new LazyLogger("com.alvirel.tm.DevModeConfigHandler");

		public DevModeConfigHandler()
		{
			devModeConfigMap = new ADConcurrentHashMap<long?, ADHashSet<long?>>();
		}
		public virtual void updateDevModeConfiguration(ADMap<long?, BTConfiguration> btConfigurationMap)
		{
			// Clearing first means IDs absent from the new map lose their entries, and a null map
			// leaves no entries at all.
			devModeConfigMap.clear();
			if (btConfigurationMap == null)
			{
				return;
			}
			foreach (long? configID in btConfigurationMap.Keys)
			{
				BTConfiguration config = btConfigurationMap.get(configID);
				long[] nodeIds = config.getOriginatingNodesIdsInDevMode();
				// A configuration with a null or empty node array gets no entry, so lookups for it
				// return false.
				if (!(nodeIds != null && nodeIds.Length > 0))
				{
					continue;
				}
				ADHashSet<long?> nodesSet = new ADHashSet<long?>();
				foreach (long nodeId in nodeIds)
				{
					nodesSet.add(nodeId);
				}
				devModeConfigMap.put(configID, nodesSet);
				if (logger.IsDebugEnabled)
				{
					logger.Debug(string.Format("Received Dev Mode Config with BtID: <{0:D}>", configID) + " and NodeIds: " + nodesSet);
				}
			}
		}

		public virtual bool isOriginatingBTConfiguredForDevMode(long businessTransactionID, long nodeId, bool devMode)
		{
			// Say transaction 5 maps to nodes {7}: (5, 7, true) gives true, (5, 8, true) gives
			// false, and (5, 7, false) gives false without reading the map.
			bool mode = false;
			if (devMode)
			{
				ADHashSet<long?> nodesSet = devModeConfigMap.get(businessTransactionID);
				if (nodesSet != null)
				{
					mode = nodesSet.contains(nodeId);
				}
			}
			return mode;
		}
	}

}
