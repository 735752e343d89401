/*
 * Collects raw metric objects and a timestamp, and only turns them into a payload in
 * `preparePayload`. That method creates a new payload, adds the timestamp as epoch milliseconds,
 * and adds one serialized `RawMetricDataList` under "metric". The back-off helper and the error
 * counter are static and shared by all metric requests. The public static getter lets other code
 * read that counter without an instance.
 */
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.csspecific.atomic;
using System.Collections.Generic;
using AlviRel.Controller_api.Communication.Http;
using com.alvirel.ee.controller.api.dto;
using AlviRel.Log;
using AlviRel.Utils.Communication;

namespace com.alvirel.ee.rest.controller.request
{

internal class MetricDataRequest : AProtoBufControllerRequest, IMetricDataRequest
{

    /// <summary>
    /// If `setTimestamp` is never called, this stays `default(DateTime)`, and the epoch subtraction
    /// gives -62135596800000 ms.
    /// </summary>
    private  System.DateTime timestamp;
    /// <summary>
    /// Metrics are only appended; `preparePayload` does not clear this list, so a repeated prepare
    /// sends every metric added so far.
    /// </summary>
    private List<RawMetricData> metrics = new List<RawMetricData>();

    public MetricDataRequest(ILogger logger, HttpCommunicator controller, string machineId, string accountKey, string nodeIdString, string applicationId) : base(controller, machineId, accountKey, nodeIdString, applicationId, "metrics_PB_", logger)
    {
    }

        private const int METRIC_DATA_MAX_CALLS_BETWEEN_ATTEMPTS = 6;
        private const int METRIC_DATA_ERROR_LIMIT = 5;
        private static readonly ConnectionBackOffHelper backOffHelper = new ConnectionBackOffHelper(METRIC_DATA_MAX_CALLS_BETWEEN_ATTEMPTS, METRIC_DATA_ERROR_LIMIT);
        private static readonly IAgentAtomicInteger metricDataErrorCount = new AgentAtomicIntegerImpl(0);

    public MetricDataRequest(IHttpExecutionResponse resp, ILogger logger) : base(resp, logger)
    {
    }

    public virtual void setTimestamp(System.DateTime timestamp)
    {
        this.timestamp = timestamp;
    }

    public virtual void addMetric(RawMetricData metricData)
    {
        metrics.Add(metricData);
    }

        protected override void preparePayload()
        {
            // A new payload is created on each prepare, so entries are added here rather than in
            // the constructor.
            CreatePayload();

            // `Convert.ToInt64(double)` rounds to the nearest value, with ties to even, instead of
            // truncating. For example, 1500.6 ms becomes 1501.
            base.Payload.AddEntry("timestamp", System.Convert.ToInt64((timestamp - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds));

            Com.Ralbevel.Ee.Dto.Pb.RawMetricDataList PB_RawMetricDataList = new Com.Ralbevel.Ee.Dto.Pb.RawMetricDataList();
            foreach (RawMetricData rawMetric in this.metrics)
            {
                // One trace line per metric, led by its name.
                Log.Trace($"{rawMetric.getMetricIdentifier().getName()} RawMetricData: {rawMetric}");
                Com.Ralbevel.Ee.Dto.Pb.RawMetricData PB_RawMetricData = new Com.Ralbevel.Ee.Dto.Pb.RawMetricData();
                PB_RawMetricData.MetricIdentifier = new Com.Ralbevel.Ee.Dto.Pb.RawMetricIdentifier();
                PB_RawMetricData.MetricValue = new Com.Ralbevel.Ee.Dto.Pb.RawMetricValue();

                // Enum-typed identifier parts are sent as their enum name strings.
                PB_RawMetricData.MetricIdentifier.AgentType = rawMetric.getMetricIdentifier().getAgentType().ToString();
                PB_RawMetricData.MetricIdentifier.ClusterRollupType = rawMetric.getMetricIdentifier().getClusterRollupType().ToString();
                PB_RawMetricData.MetricIdentifier.HoleType = rawMetric.getMetricIdentifier().getHoleType().ToString();
                PB_RawMetricData.MetricIdentifier.Id = rawMetric.getMetricIdentifier().getId();
                // A null metric name is sent as an empty string, because protobuf string fields
                // reject null.
                PB_RawMetricData.MetricIdentifier.Name = rawMetric.getMetricIdentifier().getName() != null ? rawMetric.getMetricIdentifier().getName() : string.Empty;
                PB_RawMetricData.MetricIdentifier.TimeRollupType = rawMetric.getMetricIdentifier().getTimeRollupType().ToString();

                // Count, current, max, min and sum are copied unchanged; no aggregation happens
                // here.
                PB_RawMetricData.MetricValue.Count = rawMetric.getMetricValue().getCount();
                PB_RawMetricData.MetricValue.Current = rawMetric.getMetricValue().getCurrent();
                PB_RawMetricData.MetricValue.Max = rawMetric.getMetricValue().getMax();
                PB_RawMetricData.MetricValue.Min = rawMetric.getMetricValue().getMin();
                PB_RawMetricData.MetricValue.Sum = rawMetric.getMetricValue().getSum();

                PB_RawMetricDataList.RawmetricdataList.Add(PB_RawMetricData);
            }

            base.Payload.AddEntry("metric", ProtobufPayload.Convert<Com.Ralbevel.Ee.Dto.Pb.RawMetricDataList>(PB_RawMetricDataList));

        }
		
		protected override bool isRequestOverConnectionLimit(int errorCount)
		{
			return backOffHelper.isRequestOverConnectionLimit(errorCount);
		}
		
		protected override void incrementErrorCount()
		{
			metricDataErrorCount.incrementAndGet();

		}
		
		protected override void clearErrorCount()
		{
			metricDataErrorCount.set(0);
		}
		
		protected override int getErrorCount()
		{
			return  metricDataErrorCount.get();
		}
		
		/// <summary>
		/// Static access to the same counter that `getErrorCount` returns, for callers without a
		/// request instance.
		/// </summary>
		public static int getMetricDataRequestErrorCount()
		{
			return metricDataErrorCount.get();
		}

	}

}
