/*
 * Supplies the heap-allocation aggregator for one exit call. The constructor stores the exit
 * call's identity, and createAggregator turns it into a HEAP_ALLOCATIONS
 * BTExitCallPerformanceCounter and asks the BTPerformanceDataHolder for that aggregator.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    using System.Collections.Generic;
	using ComponentLink = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ComponentLink;
	using AExitComponent = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AExitComponent;
	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
	using IMetricAggregator = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator;

	internal class CompIdPerformanceCounterHeapCreator : IHeapAllocationsAggregatorCreator
	{
		private BTPerformanceDataHolder btPerformanceDataHolder;
        private IList<ComponentLink> callerChain;
		private TransactionExitPointType? exitType;
		private string exitPointName;
		private string toCompId;
		private AExitComponent exitComponent;

        public CompIdPerformanceCounterHeapCreator(BTPerformanceDataHolder btPerformanceDataHolder, IList<ComponentLink> callerChain, TransactionExitPointType? exitType, string exitPointName, string toCompId, AExitComponent exitComponent)
		{
			this.btPerformanceDataHolder = btPerformanceDataHolder;
			this.callerChain = callerChain;
			this.exitType = exitType;
			this.exitPointName = exitPointName;
			this.toCompId = toCompId;
		    this.exitComponent = exitComponent;
		}

		/// <summary>
		/// The counter is rebuilt on every call, so its key uses the component ID returned by
		/// TransactionMonitoringService.getComponentID() at call time, and this creator holds no
		/// aggregator itself.
		/// </summary>
		public virtual IMetricAggregator createAggregator()
		{
			return btPerformanceDataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(TransactionMonitoringService.getComponentID(), BTPerformanceCounterType.HEAP_ALLOCATIONS, callerChain, exitType, exitPointName, toCompId, exitComponent));
		}
	}

}
