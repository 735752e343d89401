/*
 * Read-only heap-counting settings: the configured state, an interceptor-counting flag and the
 * class names to track as one string.
 */
using com.alvirel.ee.agent.appagent.boot.heapcount;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public interface IHeapCountingControlAttributes
	{
		HeapAllocationState getConfiguredState();
		bool isCountingAllocationsInInterceptors();
		string getHeapCountClassNamesToTrack();
	}
}
