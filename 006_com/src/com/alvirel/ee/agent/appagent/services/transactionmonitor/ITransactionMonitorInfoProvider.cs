/*
 * Collects transaction monitor counters for started and continuing transactions, by a given
 * increment, and per-name transaction counts, and holds a detail-mode flag.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{
	public interface ITransactionMonitorInfoProvider
	{
		void incrementNumberOfStartedTransactions(System.Int32 incr);
		
		void incrementNumberOfContinuingTransactions(System.Int32 incr);
		
		void setDetailMode(System.Boolean detailMode);
		
		System.Boolean isDetailMode();
		
		void incrementTranCount(System.String tranName);
	}
}
