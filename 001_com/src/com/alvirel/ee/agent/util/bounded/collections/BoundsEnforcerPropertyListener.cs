/*
 * A singleton links each BoundsEnforcer to the config manager set through
 * registerConfigUpdateListener. Enforcers registered while no manager is set get neither the
 * current value nor later updates.
 */
namespace com.alvirel.ee.agent.util.bounded.collections
{
	/// <summary>
	/// A listener implementation for the BoundsEnforcer to register and listen for a
	/// config service listener.
	/// </summary>
	public class BoundsEnforcerPropertyListener
	{

		private volatile IBoundedCollectionConfigManager configUpdateListener;
		private static BoundsEnforcerPropertyListener _instance = new BoundsEnforcerPropertyListener();
		
		//BoundsEnforcerPropertyListener uses the singleton design pattern
		public static BoundsEnforcerPropertyListener getInstance()
		{
			return _instance;
		}
		protected internal BoundsEnforcerPropertyListener()
		{
		}

		public virtual void registerConfigUpdateListener(IBoundedCollectionConfigManager configUpdateListener)
		{
			this.configUpdateListener = configUpdateListener;
		}

		internal virtual void registerPropertyListener(string serviceName, string propName, BoundsEnforcer boundsEnforcer)
		{
			if (configUpdateListener != null)
			{
				// The current value is applied before subscribing, so the enforcer starts from the
				// configured limit and policy.
				string currentPropertyValue = configUpdateListener.queryServiceProperty(serviceName, propName);
				if (currentPropertyValue != null)
				{
					boundsEnforcer.servicePropertyChanged(currentPropertyValue);
				}
				configUpdateListener.registerForConfigUpdate(serviceName, propName, boundsEnforcer);
			}
		}
	}
}
