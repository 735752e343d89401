/*
 * Holds the heap-tracing state, registers and deregisters an IHeapAllocationTracer, and reports
 * the current tracer.
 */
using com.alvirel.ee.agent.appagent.boot.heapcount;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{
	public interface IHeapCountController
	{
		void setHeapTracingState(IHeapCountingControlAttributes state);

		void registerHeapTracer(IHeapAllocationTracer tracer);
		void deregisterHeapTracer(IHeapAllocationTracer tracer);
		IHeapAllocationTracer getHeapAllocationTracer();

		bool isCountingInterceptorHeapAllocations();
		/// <summary>
		/// Returns a nullable mode, so callers must handle null.
		/// </summary>
		AHeapCounter.Mode? getMode();
	}
}
