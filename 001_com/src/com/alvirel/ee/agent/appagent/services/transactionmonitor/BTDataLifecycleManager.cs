/*
 * Keeps a list of listeners and tells each one, in the order it registered, when the transaction
 * monitor is hot-disabled or hot-enabled. A listener registered twice is told twice.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{

	using System.Collections.Generic;

	public class BTDataLifecycleManager
	{
		private readonly IList<IBTDataLifecycleListener> listeners = new List<IBTDataLifecycleListener>();

		public BTDataLifecycleManager()
		{

		}

		public virtual void registerListener(IBTDataLifecycleListener listener)
		{
			lock (listeners)
			{
				listeners.Add(listener);
			}
		}

		public virtual void onTransactionMonitorHotDisable()
		{
			lock (listeners)
			{
				// Callbacks run while the lock is held, so a registration from another thread
				// waits until the broadcast has finished.
				foreach (IBTDataLifecycleListener listener in listeners)
				{
					listener.onTransactionMonitorHotDisable();
				}
			}
		}

		public virtual void onTransactionMonitorHotEnable()
		{
			lock (listeners)
			{
				foreach (IBTDataLifecycleListener listener in listeners)
				{
					listener.onTransactionMonitorHotEnable();
				}
			}
		}
	}

}
