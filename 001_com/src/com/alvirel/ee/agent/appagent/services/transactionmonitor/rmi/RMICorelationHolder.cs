/*
 * Exposes one process-wide instance, created eagerly by the static field initializer and returned
 * by the static getter.
 */
using AlviRel.Common.Translation;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.rmi
{
	public class RMICorelationHolder
	{
		private static RMICorelationHolder rmiCorelationHolder = new RMICorelationHolder();
		
		public static RMICorelationHolder getRMICorelationHolder()
		{
			return rmiCorelationHolder;
		}

		[JavaNotImplemented]
		public void clear()
		{
		}
	}
}
