/*
 * Fluent builder for the heap-allocation aggregator of one exit call. Each with method stores one
 * part of the exit call's identity and returns this creator for chaining. createAggregator turns
 * the values set so far into a HEAP_ALLOCATIONS ComponentExitCallPerformanceCounter and asks the
 * parent ComponentPerformanceDataHolder for its aggregator.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	using AExitComponent = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AExitComponent;
	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
	using IMetricAggregator = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator;

	internal class ComponentExitCallPerformanceCounterHeapCreator : IHeapAllocationsAggregatorCreator
	{
		private ComponentPerformanceDataHolder parent;
		private string asyncActivityAddId;
		private TransactionExitPointType? exitType;
		private string exitPointSubtype;
		private string toComponent;
		private AExitComponent exitComponent;

		public ComponentExitCallPerformanceCounterHeapCreator(ComponentPerformanceDataHolder parent)
		{
			this.parent = parent;
		}

		public virtual ComponentExitCallPerformanceCounterHeapCreator withAsyncActivityAddId(string asyncActivityAddId)
		{
			this.asyncActivityAddId = asyncActivityAddId;
			return this;
		}

		public virtual ComponentExitCallPerformanceCounterHeapCreator withExitType(TransactionExitPointType? exitType)
		{
			this.exitType = exitType;
			return this;
		}

		public virtual ComponentExitCallPerformanceCounterHeapCreator withExitPointSubtype(string exitPointSubtype)
		{
			this.exitPointSubtype = exitPointSubtype;
			return this;
		}

		public virtual ComponentExitCallPerformanceCounterHeapCreator withToComponent(string toComponent)
		{
			this.toComponent = toComponent;
			return this;
		}

	    /// <summary>
	    /// Stores the exit component, which shapes the To segment of the metric name and decides
	    /// whether backend metrics are skipped as foreign.
	    /// </summary>
	    public virtual ComponentExitCallPerformanceCounterHeapCreator withComponentIsAForeignAppId(AExitComponent exitComponent)
	    {
	        this.exitComponent = exitComponent;
	        return this;
	    }

        /// <summary>
        /// A with method that was never called leaves its field null, and the counter is built with
        /// that null. The needed setters must therefore run before this call. The component ID is
        /// read fresh here.
        /// </summary>
        public virtual IMetricAggregator createAggregator()
		{
			return parent.safeGetMetricAggregator(new ComponentExitCallPerformanceCounter(TransactionMonitoringService.getComponentID(), asyncActivityAddId, BTPerformanceCounterType.HEAP_ALLOCATIONS, exitType, exitPointSubtype, toComponent, exitComponent));
		}
	}

}
