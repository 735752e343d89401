/*
 * Supplies the heap-allocations aggregator for one exit type and subtype by asking the parent
 * BackendPerformanceDataHolder for it. The lookup key is a BackendPerformanceCounter built from
 * those two values.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    /// <summary>
    /// An heap aggregator creator that references the default/ general heap aggregator.
    /// </summary>
    /// <seealso cref="com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.IHeapAllocationsAggregatorCreator" />
    internal class DataHolderHeapAggregatorCreator : IHeapAllocationsAggregatorCreator
    {
        private readonly TransactionExitPointType? exitType;
        private readonly string exitSubtype;

        private BackendPerformanceDataHolder parent;

        public DataHolderHeapAggregatorCreator(BackendPerformanceDataHolder parent, TransactionExitPointType? exitType, string exitSubtype)
        {
            this.parent = parent;
            this.exitType = exitType;
            this.exitSubtype = exitSubtype;
        }

        public virtual IMetricAggregator createAggregator()
        {
            // A new key object is built on each call, so which aggregator comes back depends on
            // how safeGetAggregator in the parent matches equal keys.
            return parent.safeGetAggregator(new BackendPerformanceCounter(exitType, exitSubtype, BTPerformanceCounterType.HEAP_ALLOCATIONS));
        }
    }
}
