/*
 * Holds heap counting control attributes and exposes a shared default instance built with the
 * state none, no interceptor counting and no class list.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.heapcount
{
	using AlviRel.Common.Translation;

	public class HeapCountingControlAttributesImpl : IHeapCountingControlAttributes
	{
		public static IHeapCountingControlAttributes DEFAULT_HEAP_COUNTING_CONTROL_ATTRIBUTES = new HeapCountingControlAttributesImpl("none", false, null);
		private readonly HeapAllocationState configuredState;

		/// <summary>
		/// All three arguments are ignored; every instance gets a newly constructed
		/// HeapAllocationState, so the state string does not reach it.
		/// </summary>
		public HeapCountingControlAttributesImpl(string state, bool countingAllocationsInInterceptors, string heapCountClassNamesToTrack)
		{
			configuredState = new HeapAllocationState();
		}

		public HeapAllocationState getConfiguredState()
		{
			return configuredState;
		}

		/// <summary>
		/// Returns false whatever countingAllocationsInInterceptors was passed to the constructor.
		/// </summary>
		[JavaNotImplemented]
		public bool isCountingAllocationsInInterceptors()
		{
			return false;
		}
		
		/// <summary>
		/// Returns null whatever class names were passed to the constructor.
		/// </summary>
		[JavaNotImplemented]
		public string getHeapCountClassNamesToTrack()
		{
			return null;
		}
	}
}
