/*
 * Keeps a size-bounded concurrent map from string ids to string arrays, starting with a limit of
 * 300 entries, and exposes it directly through its getter. It registers itself with the config
 * manager so that the "max-discovered-backends" node property can change the limit at runtime
 * through setMaxBackend.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall
{
	[NodePropertyListener(id = "BackEndDataCache")]
	public class BackendDataCache
	{
		private readonly ADConcurrentHashMap<string, string[]> idVsBackendData;

		public BackendDataCache(IConfigManager configManager)
		{
			idVsBackendData = new com.alvirel.ee.agent.util.bounded.collections.BoundedConcurrentHashMap<string, string[]>(300, "TransactionMonitoringService", "AFastBackendResolver-backenddataCache-limit");
			// Registration comes after the field is assigned, so a property callback arriving
			// during construction already finds the map in place.
			configManager.registerConfigPropertyChangeListener(this);
		}

		public virtual ADConcurrentHashMap<string, string[]> getIdVsBackendData()
		{
			return idVsBackendData;
		}

		[NodeProperty(key = "max-discovered-backends", defaultValue = 300, description = "Maximum number of discovered backends")]
		public virtual void setMaxBackend(int newLimit)
		{
			((IBoundedCollection)(object)this.idVsBackendData).setNewUpperBound(newLimit);
		}
	}
}
