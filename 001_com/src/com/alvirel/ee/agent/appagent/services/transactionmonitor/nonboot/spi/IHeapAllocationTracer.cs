/*
 * Extends IBootHeapAllocationTracer with two callbacks that receive the current thread's
 * allocation counts grouped by class prefix. One runs at transaction end, the other at exit-call
 * end and also gets the CurrentExitCall.
 */
using com.alvirel.ee.agent.appagent.boot.heapcount;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public interface IHeapAllocationTracer : IBootHeapAllocationTracer
	{
		void setAllAllocationCountsAtTransactionEnd(ICurrentTransactionContext context,
			AHeapCounter.AllocationCountByClassPrefix[] allocationCountsForCurrentThread);
		void setAllAllocationCountsAtExitEnd(ICurrentTransactionContext context,
			CurrentExitCall currentExitCall,
			AHeapCounter.AllocationCountByClassPrefix[] allocationCountsForCurrentThread);
	}
}
