/*
 * Implements the heap count controller with fixed answers. The constructor, start, the state
 * setter and the tracer registration methods ignore their arguments. No tracer is ever returned,
 * interceptor allocation counting reports false, and the mode reports OFF.
 */
using com.alvirel.ee.agent.appagent.boot.heapcount;
using com.alvirel.ee.agent.appagent.services.bciengine.inline.template;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.heapcount
{
	using AlviRel.Common.Translation;

	public class HeapCountRuleApplier : IHeapCountController
	{
		/// <summary>
		/// The transaction monitor and template manager are not stored, so nothing here depends on
		/// them.
		/// </summary>
		[JavaNotImplemented]
		public HeapCountRuleApplier(TransactionMonitor transactionMonitor, InlineTemplateManager inlineTemplateManager) { }

		[JavaNotImplemented]
		public void start(IBCIEngineService bciEngine) { }

		[JavaNotImplemented]
		public void setHeapTracingState(IHeapCountingControlAttributes state) { }

		/// <summary>
		/// Registration keeps nothing, so getHeapAllocationTracer still returns null after a tracer
		/// is registered.
		/// </summary>
		[JavaNotImplemented]
		public void registerHeapTracer(IHeapAllocationTracer tracer) { }

		[JavaNotImplemented]
		public void deregisterHeapTracer(IHeapAllocationTracer tracer) { }

		[JavaNotImplemented]
		public IHeapAllocationTracer getHeapAllocationTracer()
		{
			return null;
		}

		[JavaNotImplemented]
		public bool isCountingInterceptorHeapAllocations()
		{
			return false;
		}

		/// <summary>
		/// The return type is nullable, but the value is always OFF and never null.
		/// </summary>
		[JavaNotImplemented]
		public AHeapCounter.Mode? getMode()
		{
			return AHeapCounter.Mode.OFF;
		}
	}
}
