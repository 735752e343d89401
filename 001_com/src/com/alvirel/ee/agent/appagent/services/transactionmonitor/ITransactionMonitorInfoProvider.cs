/*
 * Transaction statistics sink. Started and continuing counts grow by a given increment,
 * per-transaction counts take a name, and a detail-mode flag can be set and read.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor
{
    public interface ITransactionMonitorInfoProvider
    {
        void incrementNumberOfStartedTransactions(int incr);
	
	    void incrementNumberOfContinuingTransactions(int incr);

        void setDetailMode(bool detailMode);

        bool isDetailMode();

        void incrementTranCount(string tranName);
    }
}
