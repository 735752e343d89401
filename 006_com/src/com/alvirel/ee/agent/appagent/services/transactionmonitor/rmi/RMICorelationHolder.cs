/*
 * One eagerly created instance is shared through GetInstance. clear is virtual and empty, so
 * clearing comes only from an override.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.rmi
{
	public class RMICorelationHolder
	{
		private static RMICorelationHolder instance = new RMICorelationHolder();

		internal static RMICorelationHolder GetInstance()
		{
			return instance;
		}

		public virtual void clear()
		{
		}
	}
}
