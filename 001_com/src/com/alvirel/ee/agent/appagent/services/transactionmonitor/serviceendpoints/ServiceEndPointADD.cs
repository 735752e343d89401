using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.util.clock;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints
{
    /// <summary>
    /// A registered service endpoint entered by the current request: when it ends it reports its
    /// response time, one call and, when an error occurred in it, one error under the endpoint's
    /// metric branch (BTM|Application Diagnostic Data|SEP|id).
    /// </summary>
    public class ServiceEndPointADD
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.serviceendpoints.ServiceEndPointADD");

        private readonly ServiceEndpoint serviceEndpoint;
        private readonly IMetricReporterFactory aggregatorFactory;
        private readonly long startTime;
        private volatile bool errorReported;

        public ServiceEndPointADD(ServiceEndpoint serviceEndpoint, IMetricReporterFactory aggregatorFactory)
        {
            this.serviceEndpoint = serviceEndpoint;
            this.aggregatorFactory = aggregatorFactory;
            startTime = ClockUtils.getCurrentTime();
        }

        public virtual ServiceEndpoint getServiceEndpoint()
        {
            return serviceEndpoint;
        }

        /// <summary>
        /// An error raised while the endpoint runs: the endpoint's call counts as failed when it
        /// ends.
        /// </summary>
        public virtual void reportServiceEndpointError(IErrorObject errorObject)
        {
            if (errorObject != null)
            {
                errorReported = true;
            }
        }

        /// <summary>
        /// Ends the endpoint now: the response time is the time since it was entered.
        /// </summary>
        public virtual void reportServiceEndPointEnd(bool errorOccurred)
        {
            reportServiceEndpoint(ClockUtils.getCurrentTime() - startTime, errorOccurred);
        }

        public virtual void reportServiceEndpoint(long responseTime, bool errorOccurred)
        {
            if (!serviceEndpoint.isAddIdSet())
            {
                return;
            }
            long id = serviceEndpoint.getAddID().Value;
            report(id, BTPerformanceCounterType.AVERAGE_RESPONSE_TIME, responseTime);
            report(id, BTPerformanceCounterType.CALLS_PER_MIN, 1L);
            if (errorOccurred || errorReported)
            {
                report(id, BTPerformanceCounterType.ERRORS_PER_MIN, 1L);
            }
        }

        private void report(long serviceEndpointId, BTPerformanceCounterType type, long value)
        {
            IMetricAggregator aggregator = aggregatorFactory.safeGetAggregator(new SEPPerformanceCounter(serviceEndpointId, type).generateMetricIdentifier());
            if (aggregator != null)
            {
                aggregator.report(value);
            }
            else if (logger.IsDebugEnabled)
            {
                logger.Debug($"No {type} aggregator for {serviceEndpoint}");
            }
        }

        public override string ToString()
        {
            return "ServiceEndPointADD" + serviceEndpoint;
        }
    }
}
