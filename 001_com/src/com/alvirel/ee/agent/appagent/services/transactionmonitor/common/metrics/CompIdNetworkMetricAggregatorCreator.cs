/*
 * Builds the six socket metric aggregators for one exit call and passes them to a general
 * performance data holder. These cover read and write count, time and bytes. The constructor
 * captures the exit call's identity once. For each socket counter type, createNetworkMetrics then
 * builds a BTExitCallPerformanceCounter from those captured values plus the current component ID.
 * It asks the BTPerformanceDataHolder for the matching aggregator through safeGetMetricAggregator.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    using System.Collections.Generic;
	using ComponentLink = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ComponentLink;
	using AExitComponent = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AExitComponent;
	using TransactionExitPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionExitPointType;
	using IMetricAggregator = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator;

	/// <summary>
	/// The six counters differ only in their BTPerformanceCounterType, so all six aggregators share
	/// the same caller chain, exit type, exit point name, target component ID and exit component.
	/// </summary>
	internal class CompIdNetworkMetricAggregatorCreator : INetworkMetricAggregatorCreator
	{
        private readonly BTPerformanceDataHolder dataHolder;
        private readonly string exitPointName;
        private readonly IList<ComponentLink> callerChain;
        private readonly TransactionExitPointType? exitType;
        private readonly string toCompId;
        private readonly AExitComponent exitComponent;

        public CompIdNetworkMetricAggregatorCreator(BTPerformanceDataHolder dataHolder, string exitPointName, IList<ComponentLink> callerChain, TransactionExitPointType? exitType, string toCompId, AExitComponent exitComponent)
		{
			this.dataHolder = dataHolder;
			this.exitPointName = exitPointName;
			this.callerChain = callerChain;
			this.exitType = exitType;
			this.toCompId = toCompId;
		    this.exitComponent = exitComponent;
		}

		/// <summary>
		/// Each call looks the aggregators up again in dataHolder instead of keeping them, using
		/// whatever TransactionMonitoringService.getComponentID() returns at that moment.
		/// setNetworkAggregators takes them in this order: read count, read time, read bytes, then
		/// write count, write time, write bytes. Swapping two arguments would file one metric under
		/// another's name.
		/// </summary>
		public virtual void createNetworkMetrics(GeneralPerformanceDataHolder perfDataHolder)
		{
		    IMetricAggregator socketReadCount = dataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(TransactionMonitoringService.getComponentID(), BTPerformanceCounterType.SOCKET_READ_COUNT, callerChain, exitType, exitPointName, toCompId, exitComponent));
			IMetricAggregator socketReadTime = dataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(TransactionMonitoringService.getComponentID(), BTPerformanceCounterType.SOCKET_READ_TIME, callerChain, exitType,exitPointName, toCompId, exitComponent));
			IMetricAggregator socketReadBytes = dataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(TransactionMonitoringService.getComponentID(), BTPerformanceCounterType.SOCKET_READ_BYTES, callerChain, exitType, exitPointName, toCompId, exitComponent));
			IMetricAggregator socketWriteCount = dataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(TransactionMonitoringService.getComponentID(), BTPerformanceCounterType.SOCKET_WRITE_COUNT, callerChain, exitType, exitPointName, toCompId, exitComponent));
			IMetricAggregator socketWriteTime = dataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(TransactionMonitoringService.getComponentID(), BTPerformanceCounterType.SOCKET_WRITE_TIME, callerChain, exitType, exitPointName, toCompId, exitComponent));
			IMetricAggregator socketWriteBytes = dataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(TransactionMonitoringService.getComponentID(), BTPerformanceCounterType.SOCKET_WRITE_BYTES, callerChain, exitType, exitPointName, toCompId, exitComponent));

			perfDataHolder.setNetworkAggregators(socketReadCount, socketReadTime, socketReadBytes, socketWriteCount, socketWriteTime, socketWriteBytes);
		}

	}

}
