/*
 * Declares one callback taking an allocated object and a byte thread state.
 */
namespace com.alvirel.ee.agent.appagent.boot.heapcount
{
    public interface IBootHeapAllocationTracer
	{
		void traceAllocation(object objectBeingAllocated, byte threadState);
	}
}
