/*
 * ITransactionMonitorInfoProvider implementation whose constructor ignores its arguments and whose
 * members have no effect. Increments and setDetailMode do nothing, isDetailMode always returns
 * false, and getObjectName returns null, so callers of getObjectName must handle null.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{
	using IServiceEndpointRegistry = com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints.IServiceEndpointRegistry;
	using ILogger = AlviRel.Log.ILogger;
	using ObjectName = AlviRel.Utils.Wrappers.ObjectName;

	internal class TransactionMonitorInfoProvider : ITransactionMonitorInfoProvider
	{

		public TransactionMonitorInfoProvider(ILogger logger, TransactionMonitoringService transactionMonitor, IServiceEndpointRegistry endpointRegistry)
		{
		}

		public void incrementNumberOfStartedTransactions(int incr)
		{

		}

		public void incrementNumberOfContinuingTransactions(int incr)
		{

		}

		public void setDetailMode(bool detailMode)
		{

		}

		public bool isDetailMode()
		{
			return false;
		}

		public void incrementTranCount(string tranName)
		{

		}

		public ObjectName getObjectName()
		{
			return null;
		}

	}
}
