/*
 * Runs the agent's metric pipeline by creating a metric aggregator and a metric reporter and
 * scheduling each at a fixed rate on executors obtained from the scheduler manager. The reporter
 * interval comes from a system property given in seconds, or from the static default. The
 * aggregator's first run is aimed at the next minute boundary. The reporter calls back into this
 * service to split each timeslice's metrics by whether they already have an id, and to register
 * the ones that do not. Property changes, hot enable/disable and skew-based rescheduling adjust
 * the shared volatile flags and the aggregator's scheduled task while both tasks keep running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.agent.configuration.impl;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using AlviRel.Log;
using com.alvirel.ee.util.system;
using AlviRel.Utils.Wrappers;
using Math = System.Math;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;

namespace com.alvirel.ee.agent.commonservices.metricgeneration {
    /// <summary>
    /// Central aggregation and reporting point for agent metrics.
    /// </summary>
    /// 
    public class MetricGenerationService : IPropertyChangeListener, IMetricGenerationService
    {

        // Properties
        private const string METRIC_INTERVAL_PROP_NAME = "alvirel.metric.reporting.interval";
        /// <summary>
        /// Used only in rescheduling, to push a first run that would come too soon one whole minute
        /// later.
        /// </summary>
        private const long MILLISECONDS_PER_MINUTE = 60000L;
        public static readonly Object METRIC_AGGREGATOR_RUN_END = new Object();
        public static readonly Object METRIC_AGGREGATOR_RUN_BEGIN = new Object();
        // Used to enable / disable capturing (and reporting) of metrics
        public const string METRIC_DATA_REQUEST = "metric-data-request";
        // Used to "hot disable" metric aggregation and reporting - skips metric calculation
        public const string METRIC_DATA_AGGREGATION = "metric-data-aggregation";
        /// <summary>
        /// Volatile because propertyChanged writes it while the reporter task reads it through
        /// isMetricDataRequest on its own executor thread; it starts as true.
        /// </summary>
        private volatile bool metricDataRequest = true;
        /// <summary>
        /// Only propertyChanged writes this flag here; other code reads it through
        /// isMetricDataAggregation.
        /// </summary>
        private volatile bool metricDataAggregation = true;
        private readonly com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.AMetricAggregatorFactory metricAggregatorFactory;
        private readonly MetricAggregator metricAggregator;
        private readonly MetricReporter metricReporter;
        private readonly com.alvirel.ee.agent.commonservices.timeskewhandling.spi.IControllerTimeSkewHandler skewHandler;
        private readonly IAgentAtomicInteger maxPublishQueueLength;
        /// <summary>
        /// Serves as the aggregator period both at construction and after every reschedule.
        /// </summary>
        private readonly int aggregationFrequencyInMillis;
        private readonly IAgentScheduledFuture metricsReporterScheduledFuture;
        /// <summary>
        /// Not readonly because rescheduleAggregatorTask cancels this future and replaces it.
        /// </summary>
        private IAgentScheduledFuture metricAggregatorScheduledFuture;
        private ILogger logger;
        private bool testMode = false;
        private long testModeMetricIDSequence = 0;
        /// <summary>
        /// Set by hotDisable and cleared by hotEnable; other code reads it through
        /// isBlockMetricDataAggregation.
        /// </summary>
        private volatile bool blockMetricDataAggregation = false;
        private IMetricSubscriber subscriber = null;
        private readonly IAgentSchedulerManager schedulerManager;
        /// <summary>
        /// Static and public, so a change applies only to instances constructed afterwards, and
        /// only when the interval property is absent or fails to parse.
        /// </summary>
        public static int defaultReporterIntervalMs = 10000;
        /// <summary>
        /// Set once in the constructor, before the reporter is scheduled.
        /// </summary>
        public int reporterIntervalMs = 0;
        private readonly AgentType? agentType;

        public virtual IMetricSubscriber getSubscriber() {
            return subscriber;
        }

        public virtual IControllerTimeSkewHandler getSkewHandler() {
            return skewHandler;
        }

        public virtual ILogger getLogger() {
            return logger;
        }

        public virtual int getMaxPublishQueueLength() {
            return maxPublishQueueLength.get();
        }

        public virtual bool isMetricDataRequest() {
            return metricDataRequest;
        }

        public virtual com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.IMetricReporterFactory getMetricReporterFactory()
        {
            return metricAggregatorFactory;
        }

        /// <summary>
        /// The steps follow a fixed order: first the fields, including the logger that
        /// getReportingIntervalMs may use, then the reporter and its schedule, then the aggregator
        /// and its schedule. The requested enabled or disabled state is applied last, after both
        /// tasks already exist.
        /// </summary>
        public MetricGenerationService(IAgentAtomicInteger maxPublishQueueLength, int aggregationFrequencyInMillis, ILogger logger, IControllerTimeSkewHandler skewHandler,
           AgentType? agentType, AMetricAggregatorFactory aggregatorFactory, bool isServiceDisabled, IAgentSchedulerManager schedulerManager)
        {
            this.logger = logger;
            this.skewHandler = skewHandler;
            this.metricAggregatorFactory = aggregatorFactory;
            this.aggregationFrequencyInMillis = aggregationFrequencyInMillis;
            this.schedulerManager = schedulerManager;
            this.agentType = agentType;
            this.maxPublishQueueLength = maxPublishQueueLength;
            logger.Info($"Initialized with maxPublishQueueLength [{ maxPublishQueueLength}], aggregationFrequencyInMillis [{ aggregationFrequencyInMillis}]");
            // The reporter keeps a reference to this service and calls back into it from its run
            // method.
            metricReporter = new MetricReporter(this, agentType);
            this.reporterIntervalMs = getReportingIntervalMs();
            IAgentScheduledExecutorService metricReporterScheduler = schedulerManager.getAgentMetricReporter();
            // The reporter's first run comes after one full interval, and later runs follow at
            // that same interval.
            metricsReporterScheduledFuture = metricReporterScheduler.scheduleAtFixedRate(metricReporter, reporterIntervalMs, reporterIntervalMs, AgentTimeUnit.MILLISECONDS);

            IAgentScheduledExecutorService metricAggregatorScheduler = schedulerManager.getAgentMetricAggregator();
            metricAggregator = new MetricAggregator(this);
            // Skew is not used here, so no snapshot is needed. For example, at 12:00:45.300 with a
            // 60000 ms frequency the first run comes in 14700 ms. With a 10000 ms frequency it
            // comes in 10000 ms, so the first run is never later than one period.
            var initialDelay = Math.Min(timeToNextMinuteBoundary(false, null), aggregationFrequencyInMillis);

            metricAggregatorScheduledFuture = metricAggregatorScheduler.scheduleAtFixedRate(metricAggregator,
                    initialDelay, aggregationFrequencyInMillis, AgentTimeUnit.MILLISECONDS);
              
            // If the service starts disabled, this discards anything queued and clears all
            // aggregators, even though both tasks stay scheduled.
            switchMetricServiceDisabled(isServiceDisabled);
        }

        /// <summary>
        /// Wraps the plain int queue length in a new atomic integer and uses the singleton
        /// scheduler manager.
        /// </summary>
        public MetricGenerationService(int maxInactiveTimeSlicesAllowed, int maxPublishQueueLength, int aggregationFrequencyInMillis, ILogger logger, IControllerTimeSkewHandler skewHandler,
                AgentType? agentType, AMetricAggregatorFactory aggregatorFactory, bool isServiceDisabled) 
            : this(new AgentAtomicIntegerImpl(maxPublishQueueLength), aggregationFrequencyInMillis, logger, skewHandler, agentType, aggregatorFactory, isServiceDisabled 
                  , AgentSchedulerManager.getInstance()) {
        }

        /// <summary>
        /// Reads the reporting interval (in seconds) from the system property if defined,
        /// otherwise uses the default interval.
        /// </summary>
        /// <returns>The reporting interval in milliseconds.</returns>
        private int getReportingIntervalMs() {
            // The property is read in seconds and converted to milliseconds, so "30" yields 30000.
            // When the property is absent, the default of 10000 ms stays in place.
            var reportingIntervalInMs = defaultReporterIntervalMs;
            var reportingIntervalMsSysProp = SystemUtils.getProperty(METRIC_INTERVAL_PROP_NAME);
            if (reportingIntervalMsSysProp != null) {
                try {
                    reportingIntervalInMs = Convert.ToInt32(reportingIntervalMsSysProp) * 1000;
                } catch (FormatException) {
                    if (logger != null) {
                        logger.Error($"Invalid {METRIC_INTERVAL_PROP_NAME} property value: {reportingIntervalMsSysProp}");
                    }
                }
            }
            return reportingIntervalInMs;
        }

        public virtual void setMetricSubscriber(IMetricSubscriber subscriber) {
            this.subscriber = subscriber;
        }

        /// <summary>
        /// Parses either flag with true passed as the fallback. Names that match neither flag are
        /// ignored, and a null propertyName throws.
        /// </summary>
        public virtual void propertyChanged(String propertyName, String newPropertyValue) {
            if (propertyName.Equals(METRIC_DATA_REQUEST)) {
                metricDataRequest = StringOperations.safeParseBoolean(newPropertyValue, true);
            } else if (propertyName.Equals(METRIC_DATA_AGGREGATION)) {
                metricDataAggregation = StringOperations.safeParseBoolean(newPropertyValue, true);
            }
        }

        /// <summary>
        /// Turns off the subscriber first, then blocks aggregation, and only then drops queued
        /// timeslices and aggregator state. Data cleared here is gone for good and is not restored
        /// by hotEnable.
        /// </summary>
        public virtual void hotDisable() {
            // disable subscriber - ok because we will never register metrics when metric service is disabled
            // discard all current metrics - close subscriber queue, disable aggregators
            if (subscriber != null) {
                subscriber.hotDisable();
            }
            blockMetricDataAggregation = true;
            metricReporter.clearQueue();
            metricAggregatorFactory.clearAllAggregators();
        }

        /// <summary>
        /// Restores only the subscriber and the blocking flag; the queue and aggregators stay as
        /// hotDisable left them.
        /// </summary>
        public virtual void hotEnable() {
            if (subscriber != null) {
                subscriber.hotEnable();
            }

            blockMetricDataAggregation = false;
        }

        public virtual void switchMetricServiceDisabled(bool isDisabled) {

            logger.Info($"Metric Service is : [{(isDisabled ? "disabled" : "enabled")}].");
            if (isDisabled) {
                hotDisable();
            } else {
                hotEnable();
            }
        }

        /// <summary>
        /// Partition out metrics that don't have an identifier yet from the metrics that do.
        /// 
        /// Build up a list that is given to the subscriber's registerMetrics() method and will be sent to the controller
        /// for a real "id".
        /// </summary>
        /// <param name="metricsForTimeslice">metrics for timeslice</param>
        /// <param name="registeredMetrics">A list of metrics that have an id and can now go thru posterior stages of processing in the MetricReporter</param>
        /// <returns></returns>
        public virtual IList<AgentRawMetricData> separateUnregisteredMetrics(
            MetricsForTimeslice metricsForTimeslice, IList<AgentRawMetricData> registeredMetrics) {
            // A metric whose identifier id is 0 still needs registering. Metrics in the
            // unregistered array that already have a nonzero id are appended to the caller's
            // registeredMetrics list. For example, ids 0, 42 and 0 return a list of two and append
            // one.
            AgentRawMetricData[] unregisteredMetricsArray = metricsForTimeslice.getMetrics().getUnregisteredMetrics();
            List<AgentRawMetricData> unregisteredMetricsList = new List<AgentRawMetricData>() { };
            if (unregisteredMetricsArray.Length > 0) {
                foreach (AgentRawMetricData unregisteredMetric in unregisteredMetricsArray) {
                    if (unregisteredMetric.getMetricIdentifier().getId() == 0L) {
                        if (logger.IsDebugEnabled) {
                            logger.Debug($"adding unregistered metric {unregisteredMetric.getMetricIdentifier().getName()}");
                        }
                        unregisteredMetricsList.Add(unregisteredMetric);
                    } else {
                        if (logger.IsDebugEnabled) {
                            logger.Debug($"adding registered metric {unregisteredMetric.getMetricIdentifier().getName()}");
                        }
                        registeredMetrics.Add(unregisteredMetric);
                    }
                }
            }
            // A new list that is empty when there is nothing to register; the batch's arrays are
            // not modified here.
            return unregisteredMetricsList;
        }

        /// <returns>List of registered metrics.</returns>
        /// <exception cref="MetricRegistrationException"></exception>
        public virtual IList<AgentRawMetricData> registerMetrics(IList<AgentRawMetricData> verifiedUnregisteredMetrics) { 
            // In test mode ids come from a counter that keeps going across calls, so two metrics
            // get 1 and 2 and the next call starts at 3. The same list is returned after its items
            // have been mutated.
            if (testMode) {
                // so tests can run without a connection to the controller.
                foreach (AgentRawMetricData agentRawMetricData in verifiedUnregisteredMetrics) {
                    agentRawMetricData.getMetricIdentifier().setId(++testModeMetricIDSequence);
                }
                return verifiedUnregisteredMetrics;
            } else {
                // A null or empty list returns an empty list without contacting the subscriber.
                // Otherwise the subscriber registers the metrics with help from the aggregator
                // factory.
                if (verifiedUnregisteredMetrics != null && verifiedUnregisteredMetrics.Count > 0) {
                    return subscriber.registerMetrics(verifiedUnregisteredMetrics, metricAggregatorFactory);
                } else {
                    return CollectionHelper.emptySerializableList<AgentRawMetricData>();
                }
            }
        }
            
        public virtual bool isTestMode() {
            return testMode;
        }

        public virtual void setTestMode(bool testMode) {
            this.testMode = testMode;
        }

        public virtual com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.IMetricAggregatorFactory getMetricAggregatorFactory() {
            return metricAggregatorFactory;
        }

        public virtual MetricReporter getMetricReporter() {
            return metricReporter;
        }

        public virtual bool isBlockMetricDataAggregation() {
            return blockMetricDataAggregation;
        }

        public virtual bool isMetricDataAggregation() {
            return metricDataAggregation;
        }

        /// <summary>
        /// Exposed for unit tests, but also used for initialization.
        /// </summary>
        /// <returns>The DateTime when the next aggregation will occur.</returns>
        public virtual System.DateTime getNextTimeslice() {
            return metricAggregator.nextTimeslice();
        }
        public virtual void addObserverForMetricAggregator(Observer listener) {
            metricAggregator.addObserver(listener);
        }
        public virtual void removeObserverForMetricAggregator(Observer listener) {
            metricAggregator.deleteObserver(listener);
        }

        public virtual void shutdown() {
            if (logger.IsInfoEnabled) {
                logger.Info("shutdown metric generation service.");
            }
            // Discards pending data before cancelling, so nothing queued survives shutdown.
            hotDisable();

            if (metricAggregatorScheduledFuture != null) {
                // Both tasks are cancelled with true here, while rescheduling uses false.
                metricAggregatorScheduledFuture.cancel (true);
            }
            if (metricsReporterScheduledFuture != null) {
                metricsReporterScheduledFuture.cancel (true);
            }
        }

        /// <summary>
        /// Repeats the cancellations for an instance that was never shut down. Exceptions are
        /// swallowed because an exception escaping a .NET finalizer terminates the process.
        /// </summary>
        ~MetricGenerationService() {
            try {
                if (metricAggregatorScheduledFuture != null) {
                    metricAggregatorScheduledFuture.cancel(true);
                }
                if (metricsReporterScheduledFuture != null) {
                    metricsReporterScheduledFuture.cancel(true);
                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// specify whether skew should be taken into account. controller rounds up to high bound,
        /// we start up a little after when possible to avoid collision becaues we get an agent notification first
        /// before controller rolls over. other metrics wont arrive until the rollover happens.
        /// 
        /// @param useSkew
        /// @param snapshot skew object 
        /// @return
        /// </summary>
        /// <returns></returns>
        private long timeToNextMinuteBoundary(bool useSkew, ControllerTimeSkewSnapshot snapshot) {
            var currentTime = ClockUtils.getCurrentTime();
            // The snapshot is dereferenced only when useSkew is true, so null is acceptable with
            // false.
            currentTime = useSkew ? snapshot.adjustForSkew(currentTime) : currentTime;
            // Milliseconds from the possibly skew-adjusted current time to the next whole minute,
            // for example 14700 at 12:00:45.300.
            return ClockUtils.roundUpTimestampToNextMinute(currentTime) - currentTime;
        }

        public virtual void rescheduleAggregatorTask(ControllerTimeSkewSnapshot snapshot) {
            // Cancels with false, unlike shutdown, before a new schedule replaces this task.
            metricAggregatorScheduledFuture.cancel(false);
            var delay = timeToNextMinuteBoundary(true, snapshot);
            // A delay of 30000 ms or less gets a minute added, so the first rescheduled run is
            // always more than 30 seconds away. For example, 20000 becomes 80000 and 45000 stays
            // 45000.
            long delayTmp = delay > 30000 ? delay : delay + MILLISECONDS_PER_MINUTE;
            // After rescheduling, the aggregator runs on the same aggregator executor used in the
            // constructor.
            metricAggregatorScheduledFuture = schedulerManager.getAgentMetricAggregator()
               .scheduleAtFixedRate(this.metricAggregator, delayTmp, aggregationFrequencyInMillis, AgentTimeUnit.MILLISECONDS);
            logger.Info($"MetricAggregation re-scheduled at {delayTmp} every {aggregationFrequencyInMillis}");
        }

        protected internal virtual IAgentScheduledFuture getMetricsReporterScheduledFuture() {
            return metricsReporterScheduledFuture;
        }

        protected internal virtual IAgentScheduledFuture getMetricAggregatorScheduledFuture() {
            return metricAggregatorScheduledFuture;
        }
    }
}
