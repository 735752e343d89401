/*
 * Keeps boolean flags for named properties of TransactionMonitoringService and updates them when
 * the config manager reports a change. Registering a property sets its flag to false and
 * subscribes this handler. After that, isPropertyEnabled reads the flag and servicePropertyChanged
 * writes it.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;



namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

	public class ToggleNodePropertyHandler : IServicePropertyListener
	{

		private readonly IConfigManager configManager;
		
		private ADConcurrentHashMap<string, IAgentAtomicBoolean> toggleStateMap = new ADConcurrentHashMap<string, IAgentAtomicBoolean>(3);

		
		public ToggleNodePropertyHandler(IConfigManager configManager)
		{
			this.configManager = configManager;
		}
		
		public virtual void registerListenerForBooleanProperty(string propertyName)
		{
			// Registering a name again replaces its flag with a new false one.
			toggleStateMap.put(propertyName, new AgentAtomicBooleanImpl(false));
			configManager.registerConfigPropertyChangeListener("TransactionMonitoringService", propertyName, this);
		}
		
		/// <summary>
		/// A name that was never registered reads as false.
		/// </summary>
		public virtual bool isPropertyEnabled(string propertyName)
		{
			IAgentAtomicBoolean state = toggleStateMap.get(propertyName);
			return state != null && state.get();
		}
		
		/// <summary>
		/// Changes for unregistered names, and empty values, are ignored, so the last accepted
		/// value stays. A string that Convert.ToBoolean cannot read throws.
		/// </summary>
		public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
		{
			if (!toggleStateMap.containsKey(propertyName))
			{
				return;
			}
			if (StringOperations.isEmpty(newPropertyValue))
			{
				return;
			}
			
			toggleStateMap.get(propertyName).set(System.Convert.ToBoolean(newPropertyValue));
		}
	}

}
