/*
 * Declares a holder through which a transaction monitor is set and later read back.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.boot {
	public interface ITransactionMonitorBootExtension {
		void setTransactionMonitor(ITransactionMonitorBase transactionMonitor);

		ITransactionMonitorBase getTransactionMonitor();
	}
}
