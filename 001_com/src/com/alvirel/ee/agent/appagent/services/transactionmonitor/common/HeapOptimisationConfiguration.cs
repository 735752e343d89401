/*
 * Holds the optimised-heap-mode switch and tells registered observers about each change. The
 * config manager supplies the value through the NodeProperty-annotated setter. The constructor
 * registers the instance as a property change listener, and after that other code reads the
 * current value through isOptimisedHeapModeEnabled.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using AlviRel.Utils.Wrappers;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{

	[NodePropertyListener(id = "HeapOptimisationConfiguration")]
	public class HeapOptimisationConfiguration : Observable
	{
		private static ILogger logger = new LazyLogger("com.alvirel.HeapOptimisationConfiguration");

		private const string OPTIMISED_HEAP_MODE_ENABLED = "enable-optimised-heap-mode";
		private const bool OPTIMISED_HEAP_MODE_ENABLED_DEFAULT = false;

		/// <summary>
		/// Volatile, so that other threads reading the flag without a lock see a value written by
		/// the config listener.
		/// </summary>
		private volatile bool optimisedHeapModeEnabled = false;

		public HeapOptimisationConfiguration(IConfigManager configManager)
		{
			configManager.registerConfigPropertyChangeListener(this);
		}

		[NodeProperty(key = OPTIMISED_HEAP_MODE_ENABLED, defaultValue = OPTIMISED_HEAP_MODE_ENABLED_DEFAULT, description = "enable or disable optimised heap mode")]
		public virtual void setEnableOptimisedHeapMode(bool val)
		{
			// Only a real change logs and notifies. Setting the same value again, for example
			// false while it is already false, does nothing, so observers never get a repeated
			// event.
			if (optimisedHeapModeEnabled != val)
			{
                logger.Info($"Setting {OPTIMISED_HEAP_MODE_ENABLED} to {val}");
				optimisedHeapModeEnabled = val;
				notifyEnableDisableListeners(optimisedHeapModeEnabled);
			}
		}

		/// <summary>
		/// Accessor for the <code>optimisedHeapModeEnabled</code> variable. On appagent startup, this will return the value
		/// of the OPTIMISED_HEAP_MODE_ENABLED property from the NodeProperty annotation on the setEnableOptimisedHeapMode
		/// method. This defaults to the value of OPTIMISED_HEAP_MODE_ENABLED_DEFAULT if it is not specified, or the
		/// controller's node property value otherwise. Custom listeners are notified when this value is changed.
		/// </summary>
		/// <returns> whether optimised heap mode is enabled </returns>
		public virtual bool isOptimisedHeapModeEnabled()
		{
			return optimisedHeapModeEnabled;
		}

		private void notifyEnableDisableListeners(bool enabled)
		{
            // Marks the state as changed, then hands the new value to the observers as the
            // notification argument.
            setChanged();
            notifyObservers(Convert.ToBoolean(enabled));
		}

		public virtual void registerObserver(Observer listener)
		{
            this.addObserver(listener);
        }
	}

}
