/*
 * Wires the six socket metrics of one exit call into a GeneralPerformanceDataHolder: reads and
 * writes, each by count, time and bytes. The aggregators come from the BT performance data holder,
 * keyed by BTExitCallPerformanceCounter instances built from the values captured in the
 * constructor. One creator therefore serves one exit call under one caller chain, and
 * createNetworkMetrics can be given whichever general holder should receive the network
 * aggregators.
 */
using AlviRel.Log;
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.controller.api.dto.transactionmonitor;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    /// <summary>
    /// An network aggreator creator that wire network metrics to ExitCallInfo performance counters.
    /// </summary>
    /// <seealso cref="com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics.INetworkMetricAggregatorCreator" />
    public class ExitCallInfoNetworkMetricAggregatorCreator : INetworkMetricAggregatorCreator
    {
        /// <summary>
        /// Source of all six aggregators, each looked up through safeGetMetricAggregator.
        /// </summary>
        private readonly BTPerformanceDataHolder dataHolder;
        private readonly string exitPointName;
        private readonly IList<ComponentLink> callerChain;
        private readonly TransactionExitPointType? exitType;
        private readonly ExitCallInfo exitCallInfo;
        private readonly AExitComponent exitComponent;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExitCallInfoNetworkMetricAggregatorCreator"/> class.
        /// </summary>
        /// <param name="dataHolder">The data holder.</param>
        /// <param name="exitPointName">Name of the exit point.</param>
        /// <param name="callerChain">The caller chain.</param>
        /// <param name="exitType">Type of the exit.</param>
        /// <param name="exitCallInfo">The exit call information.</param>
        /// <param name="exitComponent">The exit component.</param>
        public ExitCallInfoNetworkMetricAggregatorCreator(BTPerformanceDataHolder dataHolder, string exitPointName,
            IList<ComponentLink> callerChain, TransactionExitPointType? exitType, ExitCallInfo exitCallInfo,
            AExitComponent exitComponent)
        {
            this.dataHolder = dataHolder;
            this.exitPointName = exitPointName;
            this.callerChain = callerChain;
            this.exitType = exitType;
            this.exitCallInfo = exitCallInfo;
            this.exitComponent = exitComponent;
        }

        public virtual void createNetworkMetrics(GeneralPerformanceDataHolder perfDataHolder)
        {
            // The six keys differ only in counter type. The component id, caller chain, exit type,
            // exit point name, exit call info and exit component are shared, so each socket metric
            // gets its own aggregator under the same exit call.
            IMetricAggregator socketReadCountAggregator = dataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(TransactionMonitoringService.getComponentID(), BTPerformanceCounterType.SOCKET_READ_COUNT, callerChain, exitType, exitPointName, exitCallInfo, exitComponent));
            IMetricAggregator socketReadTimeAggregator = dataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(TransactionMonitoringService.getComponentID(), BTPerformanceCounterType.SOCKET_READ_TIME, callerChain, exitType, exitPointName, exitCallInfo, exitComponent));
            IMetricAggregator socketReadBytesAggregator = dataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(TransactionMonitoringService.getComponentID(), BTPerformanceCounterType.SOCKET_READ_BYTES, callerChain, exitType, exitPointName, exitCallInfo, exitComponent));
            IMetricAggregator socketWriteCountAggregator = dataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(TransactionMonitoringService.getComponentID(), BTPerformanceCounterType.SOCKET_WRITE_COUNT, callerChain, exitType, exitPointName, exitCallInfo, exitComponent));
            IMetricAggregator socketWriteTimeAggregator = dataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(TransactionMonitoringService.getComponentID(), BTPerformanceCounterType.SOCKET_WRITE_TIME, callerChain, exitType, exitPointName, exitCallInfo, exitComponent));
            IMetricAggregator socketWriteBytesAggregator = dataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(TransactionMonitoringService.getComponentID(), BTPerformanceCounterType.SOCKET_WRITE_BYTES, callerChain, exitType, exitPointName, exitCallInfo, exitComponent));
            // Passed as read count, time and bytes, then write count, time and bytes.
            // setNetworkAggregators takes them by position, so this order must match its
            // parameters or one metric's data would land in another's aggregator.
            perfDataHolder.setNetworkAggregators(socketReadCountAggregator, socketReadTimeAggregator, socketReadBytesAggregator, socketWriteCountAggregator, socketWriteTimeAggregator, socketWriteBytesAggregator);
        }
    }
}
