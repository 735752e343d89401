/*
 * Maps information-point ids and metric definitions to performance counters, turns each counter
 * into a metric identifier, and asks the injected reporter factory to get or unregister the
 * aggregator for that identifier. The four getters for built-in counters catch the factory's
 * type-mismatch and overflow exceptions, log a warning and return null, so callers must handle a
 * null aggregator. safeGetMetricAggregator has no catch, so those exceptions reach its caller.
 * Teardown runs through undefineAllMetricsFor, which unregisters the rule context's custom metrics
 * first and then one identifier per built-in counter type; hot enable and disable do nothing here.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using AlviRel.Log;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    /// <summary>
    /// Holds no aggregators itself; every get or unregister goes to the factory.
    /// </summary>
    public class InfoPointPerformanceDataHolder : IBTDataLifecycleListener
    {
        /// <summary>
        /// The only instance state, set once in the constructor and used by every method that gets
        /// or unregisters an aggregator.
        /// </summary>
        private readonly IMetricReporterFactory aggregatorFactory;
        private static readonly ILogger logger = new LazyLogger("com.alvirel.infopoints.InfoPointPerformanceDataHolder");

        public InfoPointPerformanceDataHolder(IMetricReporterFactory aggregatorFactory)
        {
            this.aggregatorFactory = aggregatorFactory;
        }

        /// <summary>
        /// Empty, so a hot disable leaves all aggregators registered with the factory.
        /// </summary>
        public virtual void onTransactionMonitorHotDisable()
        {
        }

        public virtual void onTransactionMonitorHotEnable()
        {
        }

        /// <summary>
        /// Unlike the getters below, this catches nothing, so a type mismatch or overflow from the
        /// factory propagates to the caller.
        /// </summary>
        public virtual IMetricAggregator safeGetMetricAggregator(InfoPointPerformanceCounter counter)
        {
            return aggregatorFactory.safeGetAggregator(counter.generateMetricIdentifier());
        }

        /// <summary>
        /// Protected and virtual, so a subclass can change which identifier getCallsPerMinReporter
        /// asks the factory for.
        /// </summary>
        protected internal virtual AgentRawMetricIdentifier getCallsPerMinMetricId(string id)
        {
            return (new OOBInfoPointMetricPerformanceCounter(id, InfoPointPerformanceCounterType.CALLS_PER_MIN)).generateMetricIdentifier();
        }

        /// <summary>
        /// Returns null instead of throwing when the factory reports a type mismatch or a metric
        /// overflow; the warning is the only trace of the failure.
        /// </summary>
        public virtual IMetricAggregator getCallsPerMinReporter(string infoPointId)
        {
            AgentRawMetricIdentifier counterIdentifier = this.getCallsPerMinMetricId(infoPointId);
            try
            {
                return aggregatorFactory.safeGetAggregator(counterIdentifier);
            }
            catch (MetricReporterTypeMismatchException ex)
            {
                logger.Warn(ex, "Error creating metric reporter for component");
            }
            catch (MetricOverflowException ex)
            {
                logger.Warn(ex, "Metric overflow, Error creating metric reporter for component");
            }
            return null;
        }

        /// <summary>
        /// Same pattern as getCallsPerMinReporter, with the identifier taken from the overridable
        /// getResponseTimeMetricId.
        /// </summary>
        public virtual IMetricAggregator getResponseTimeReporter(string infoPointId)
        {
            AgentRawMetricIdentifier identifier = getResponseTimeMetricId(infoPointId);
            try
            {
                return aggregatorFactory.safeGetAggregator(identifier);
            }
            catch (MetricReporterTypeMismatchException ex)
            {
                logger.Warn(ex, "Error creating metric reporter for component");
            }
            catch (MetricOverflowException ex)
            {
                logger.Warn(ex, "Metric overflow, Error creating metric reporter for component");
            }
            return null;
        }

        protected internal virtual AgentRawMetricIdentifier getResponseTimeMetricId(string infoPointId)
        {
            return (new OOBInfoPointMetricPerformanceCounter
                (infoPointId, InfoPointPerformanceCounterType.AVERAGE_RESPONSE_TIME)).generateMetricIdentifier();
        }

        /// <summary>
        /// Builds its counter inline instead of through an overridable id method, so a subclass
        /// cannot redirect it; both catches log the same message.
        /// </summary>
        public virtual IMetricAggregator getNumberOfErrorsReporter(string infoPointId)
        {
            OOBInfoPointMetricPerformanceCounter counter = new OOBInfoPointMetricPerformanceCounter(infoPointId, InfoPointPerformanceCounterType.NUMBER_OF_ERRORS);
            try
            {
                return aggregatorFactory.safeGetAggregator(counter.generateMetricIdentifier());
            }
            catch (MetricReporterTypeMismatchException ex)
            {
                logger.Warn(ex, "Error creating metric reporter for component");
            }
            catch (MetricOverflowException ex)
            {
                logger.Warn(ex, "Error creating metric reporter for component");
            }
            return null;
        }

        public virtual IMetricAggregator getErrorsPerMinReporter(string infoPointId)
        {
            try
            {
                // The identifier is built inside the try here, so only the two listed exceptions
                // are turned into a null result, whatever the call throws.
                AgentRawMetricIdentifier counterIdentifier = this.getErrorsPerMinMetricId(infoPointId);
                return aggregatorFactory.safeGetAggregator(counterIdentifier);
            }
            catch (MetricReporterTypeMismatchException ex)
            {
                logger.Warn(ex, "Error creating metric reporter for component");
            }
            catch (MetricOverflowException ex)
            {
                logger.Warn(ex, "Metric overflow, Error creating metric reporter for component");
            }
            return null;
        }

        protected internal virtual AgentRawMetricIdentifier getErrorsPerMinMetricId(string infoPointId)
        {
            return (new OOBInfoPointMetricPerformanceCounter(infoPointId, InfoPointPerformanceCounterType.ERRORS_PER_MIN)).generateMetricIdentifier();
        }

        public virtual void undefineCustomMetric(InfoPointMetricDefinition customMetric, string informationPointID)
        {
            // Goes through getCounterForCustomMetric, so a roll-up other than AVERAGE or SUM
            // throws NotImplementedException before anything is unregistered.
            InfoPointPerformanceCounter counter = getCounterForCustomMetric(informationPointID, customMetric);
            aggregatorFactory.unregisterAggregator(counter.generateMetricIdentifier());
            // The level check skips building the interpolated message and calling
            // generateMetricIdentifier a second time when tracing is off.
            if (logger.IsTraceEnabled)
                logger.Trace($"Aggregator for metric {counter.generateMetricIdentifier().getName()} has been undefined");
        }

        public virtual void undefineAllMetricsFor(InformationPointRuleContext ruleContext)
        {
            string informationPointID = ruleContext.getInformationPointID();
            // With a null id nothing is unregistered, neither custom nor built-in metrics.
            if (informationPointID != null)
            {
                // we consider all defined metrics for this IP!
                // start with the custom metrics, as defined in the infopoint
                InfoPointMetricDefinition[] customMetrics = ruleContext.getCustomMetrics();
                // A null custom metric array is skipped, and the built-in counters are still
                // unregistered.
                if (customMetrics != null)
                {
                    foreach (InfoPointMetricDefinition customMetric in customMetrics)
                    {
                        // An exception from one custom metric leaves the loop, so the remaining
                        // custom metrics and all built-in counters stay registered.
                        undefineCustomMetric(customMetric, informationPointID);
                    }
                }
                // now the OOB ones.
                foreach (InfoPointPerformanceCounterType counterType in EnumHelper.getValues<InfoPointPerformanceCounterType>(typeof(InfoPointPerformanceCounterType)))
                {
                    // Covers every value of the counter type enum, not only the four that have
                    // getters in this class.
                    OOBInfoPointMetricPerformanceCounter oobCounter = new OOBInfoPointMetricPerformanceCounter(informationPointID, counterType);
                    aggregatorFactory.unregisterAggregator(oobCounter.generateMetricIdentifier());
                    if (logger.IsTraceEnabled)
                        logger.Trace($"Aggregator for metric {oobCounter.generateMetricIdentifier().getName()} has been undefined");
                }
            }
        }

        public virtual InfoPointPerformanceCounter getCounterForCustomMetric(string infoPointId, InfoPointMetricDefinition customMetric)
        {
            CustomInfoPointPerformanceCounterType? counterType = null;
            // Only two roll-ups are mapped: AVERAGE gives the AVERAGE counter type and SUM gives
            // SUM, while any other value reaches the throw.
            if (customMetric.getMetricTimeRollupType() == MetricTimeRollupType.AVERAGE)
            {
                counterType = CustomInfoPointPerformanceCounterType.AVERAGE;
            }
            else if (customMetric.getMetricTimeRollupType() == MetricTimeRollupType.SUM)
            {
                counterType = CustomInfoPointPerformanceCounterType.SUM;
            }
            else
            {
                throw new System.NotImplementedException("Unsupported roll-up type for custom counter"
                        + customMetric.getMetricTimeRollupType());
            }
            // The custom counter is built from the point id, the mapped counter type and the
            // metric's name.
            return new CustomInfoPointMetricPerformanceCounter(infoPointId, counterType, customMetric.getName());
        }
    }

}
