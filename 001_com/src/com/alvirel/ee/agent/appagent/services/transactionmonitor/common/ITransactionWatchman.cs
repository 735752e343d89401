/*
 * Declares a runnable watchman that also listens for service property changes and BT data
 * lifecycle events, and exposes two timeouts.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
    public interface ITransactionWatchman : IAgentRunnable, IServicePropertyListener,
                                            IBTDataLifecycleListener {
		int getApiTransactionTimeout();

		int getThreadActivityTimeout();
	}
}
