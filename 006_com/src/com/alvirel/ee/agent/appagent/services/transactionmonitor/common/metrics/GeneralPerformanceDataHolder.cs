/*
 * Feeds per-call timing, call counts, error counts and optional socket usage into metric
 * aggregators. reportMetrics is the entry point: it updates calls per minute, then response time
 * and errors when asked, converting nanosecond timings for the millisecond aggregator. It then
 * passes any socket usage reporter on to reportSocketMetrics. The socket aggregators start out
 * null and are set up lazily, once, on the first report whose stats are available, by handing this
 * holder to an optional network aggregator creator; setNetworkAggregators is where they get
 * stored. unregisterAggregators hands the held aggregators back to a factory.
 */
using System;
using System.Runtime.CompilerServices;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using MetricAggregator = com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot.IMetricAggregator;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.util.log4j;
using com.alvirel.ee.util.clock;
using com.alvirel.util.org.apache.log4j;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    public sealed class GeneralPerformanceDataHolder
    {
        private readonly MetricAggregator avgResponseTimeAggregator;
        private readonly MetricAggregator callsPerMinAggregator;
        private MetricAggregator avgResponseTimeInNanosAggregator;
        private MetricAggregator socketReadsAggregator;
        private MetricAggregator socketWriteBytesAggregator;
        private INetworkMetricAggregatorCreator networkMetricAggregatorCreator;
        /// <summary>
        /// Holds the errors-per-minute aggregator plus four of the six socket aggregators (read
        /// time, read bytes, writes, write time); socket reads and write bytes live in their own
        /// fields.
        /// </summary>
        private HttpAsyncExitComponentPerfData socketReadWritesAggregator = new HttpAsyncExitComponentPerfData ();
        /// <summary>
        /// Volatile so the unlocked check in reportSocketMetrics sees the value written inside the
        /// synchronized createSocketMetricsAggregators; once true, it is never reset.
        /// </summary>
        private volatile bool networkMetricsCreated;

        /// <summary>
        /// With a null creator, this class never builds socket aggregators itself, so
        /// reportSocketMetrics records nothing for them unless setNetworkAggregators is called
        /// directly.
        /// </summary>
        public GeneralPerformanceDataHolder (MetricAggregator avgResponseTimeAggregator,
            MetricAggregator callsPerMinAggregator,
            MetricAggregator errorsPerMinAggregator):this(avgResponseTimeAggregator, callsPerMinAggregator, errorsPerMinAggregator, null)
        {
        }

        public GeneralPerformanceDataHolder (MetricAggregator avgResponseTimeAggregator,
            MetricAggregator callsPerMinAggregator,
            MetricAggregator errorsPerMinAggregator,
            INetworkMetricAggregatorCreator networkMetricAggregatorCreator)
        {
            this.avgResponseTimeAggregator = avgResponseTimeAggregator;
            this.callsPerMinAggregator = callsPerMinAggregator;
            this.socketReadWritesAggregator.errorsPerMinAggregator = errorsPerMinAggregator;
            this.networkMetricAggregatorCreator = networkMetricAggregatorCreator;
        }

        /// <summary>
        /// Synchronized on this instance, so concurrent first reports run the creator at most once:
        /// the flag is rechecked under the lock. The finally block sets the flag even when the
        /// creator is absent or throws. A failed creation is therefore logged and never retried,
        /// and the socket aggregators stay null.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void  createSocketMetricsAggregators()
        {
            try {
                if (!networkMetricsCreated) {
                    if (networkMetricAggregatorCreator != null) {
                        networkMetricAggregatorCreator.createNetworkMetrics (this);
                    }
                }
            }
            catch(Exception e) {
                log.error (e.ToString(),e);
            }
            finally{
                networkMetricsCreated = true;
            }
        }

        /// <summary>
        /// Stores the six socket aggregators; any passed as null is skipped by both
        /// reportSocketMetrics and unregisterAggregators.
        /// </summary>
        public void  setNetworkAggregators(MetricAggregator socketReadsAggregator,
            MetricAggregator socketReadTimeAggregator,
            MetricAggregator socketReadBytesAggregator,
            MetricAggregator socketWritesAggregator,
            MetricAggregator socketWriteTimeAggregator,
            MetricAggregator socketWriteBytesAggregator)
        {
            this.socketReadsAggregator = socketReadsAggregator;
            this.socketReadWritesAggregator.socketReadTimeAggregator = socketReadTimeAggregator;
            this.socketReadWritesAggregator.socketReadBytesAggregator = socketReadBytesAggregator;
            this.socketReadWritesAggregator.socketWritesAggregator = socketWritesAggregator;
            this.socketReadWritesAggregator.socketWriteTimeAggregator = socketWriteTimeAggregator;
            this.socketWriteBytesAggregator = socketWriteBytesAggregator;
        }

        public MetricAggregator getAvgResponseTimeInNanosAggregator ()
        {
            return avgResponseTimeInNanosAggregator;
        }

        public void  setAvgResponseTimeInNanosAggregator (MetricAggregator avgResponseTimeInNanosAggregator)
        {
            this.avgResponseTimeInNanosAggregator = avgResponseTimeInNanosAggregator;
        }

        public MetricAggregator getAvgResponseTimeAggregator ()
        {
            return avgResponseTimeAggregator;
        }

        public MetricAggregator getCallsPerMinAggregator ()
        {
            return callsPerMinAggregator;
        }

        public MetricAggregator getErrorsPerMinAggregator()
        {
            return this.socketReadWritesAggregator.errorsPerMinAggregator;
        }

        public void  reportMetrics (bool toReportARTAndErrorMetric, long timeTaken, int numOfCalls, int numOfErrors, bool isTimeInNanos, long min, long max)
        {
            // Same as the full overload with no socket usage reporter, so no socket metrics are
            // recorded.
            reportMetrics(toReportARTAndErrorMetric, timeTaken, numOfCalls, numOfErrors, isTimeInNanos, min, max, null);
        }
 
        /// <summary>
        /// Calls per minute are recorded only for a positive count, and response time and errors
        /// only when toReportARTAndErrorMetric is true. For example, numOfCalls 0 with the flag set
        /// skips calls per minute but still passes timeTaken with a count of 0 to the response-time
        /// aggregator.
        /// </summary>
        public void  reportMetrics (bool toReportARTAndErrorMetric, long timeTaken, int numOfCalls, int numOfErrors, bool isTimeInNanos, long min, long max, ISocketUsageReporter socketUsageReporter)
        {
            if (numOfCalls > 0) {
                getCallsPerMinAggregator().processValue(numOfCalls);
            }
            if (toReportARTAndErrorMetric) {
                if (isTimeInNanos) {
                    // The nanosecond aggregator gets the total when one was set. The millisecond
                    // aggregator gets the total, min and max converted.
                    if (getAvgResponseTimeInNanosAggregator() != null) {
                        getAvgResponseTimeInNanosAggregator().processValue(timeTaken);
                    }
                    getAvgResponseTimeAggregator().processValue(ConversionUtil.convertNanosToMillis(timeTaken), numOfCalls, ConversionUtil.convertNanosToMillis(min), ConversionUtil.convertNanosToMillis(max));
                } else {
                    getAvgResponseTimeAggregator().processValue(timeTaken, numOfCalls, min, max);
                }
                // Sits inside the flag branch, so errors are dropped whenever
                // toReportARTAndErrorMetric is false, and a zero count records nothing.
                if (numOfErrors > 0) {
                    getErrorsPerMinAggregator().processValue(numOfErrors);
                }
            }
            // Socket usage is reported regardless of the flag and of the call count.
            if (socketUsageReporter != null) {
                reportSocketMetrics(socketUsageReporter);
            }
        }

        /// <summary>
        /// socketUsageReporter must not be null here, since it is dereferenced directly. Nothing is
        /// recorded while areStatsAvailable is false, and the socket aggregators are not created
        /// until the first report that has stats.
        /// </summary>
        public void  reportSocketMetrics(ISocketUsageReporter socketUsageReporter)
        {

            if (socketUsageReporter.areStatsAvailable()) {
                if (!networkMetricsCreated) {
                    createSocketMetricsAggregators();
                }
                // Each socket aggregator is null-checked because creation may have failed, there
                // may be no creator, or the creator may not have set all six.
                if (socketReadsAggregator != null) {
                    socketReadsAggregator.processValue((socketUsageReporter.getNumSocketReads ()));
                }
                if (socketReadWritesAggregator.socketReadTimeAggregator != null) {
                    socketReadWritesAggregator.socketReadTimeAggregator.processValue (socketUsageReporter.getSocketReadTime ());
                }
                if (socketReadWritesAggregator.socketReadBytesAggregator != null) {
                    socketReadWritesAggregator.socketReadBytesAggregator.processValue ((socketUsageReporter.getSocketReadBytes ()));
                }
                if (socketReadWritesAggregator.socketWritesAggregator != null) {
                    socketReadWritesAggregator.socketWritesAggregator.processValue ((socketUsageReporter.getNumSocketWrites ()));
                }
                if (socketReadWritesAggregator.socketWriteTimeAggregator != null) {
                    socketReadWritesAggregator.socketWriteTimeAggregator.processValue (socketUsageReporter.getSocketWriteTime ());
                }
                if (socketWriteBytesAggregator != null) {
                    socketWriteBytesAggregator.processValue ((socketUsageReporter.getSocketWriteBytes ()));
                }
            }
        }

        /// <summary>
        /// The first four are passed without a null check, including the nanosecond aggregator,
        /// which stays null unless setAvgResponseTimeInNanosAggregator was called; the socket
        /// aggregators are unregistered only when present.
        /// </summary>
        public void  unregisterAggregators (MetricAggregatorFactory aggregatorFactory)
        {
            aggregatorFactory.unregisterAggregator (avgResponseTimeAggregator);
            aggregatorFactory.unregisterAggregator (avgResponseTimeInNanosAggregator);
            aggregatorFactory.unregisterAggregator (callsPerMinAggregator);
            aggregatorFactory.unregisterAggregator (this.socketReadWritesAggregator.errorsPerMinAggregator);
            if (socketReadsAggregator != null) {
                aggregatorFactory.unregisterAggregator (socketReadsAggregator);
            }
            if (socketReadWritesAggregator.socketReadTimeAggregator != null) {
                aggregatorFactory.unregisterAggregator (socketReadWritesAggregator.socketReadTimeAggregator);
            }
            if (socketReadWritesAggregator.socketReadBytesAggregator != null) {
                aggregatorFactory.unregisterAggregator (socketReadWritesAggregator.socketReadBytesAggregator);
            }
            if (socketReadWritesAggregator.socketWritesAggregator != null) {
                aggregatorFactory.unregisterAggregator (socketReadWritesAggregator.socketWritesAggregator);
            }
            if (socketReadWritesAggregator.socketWriteTimeAggregator != null) {
                aggregatorFactory.unregisterAggregator (socketReadWritesAggregator.socketWriteTimeAggregator);
            }
            if (socketWriteBytesAggregator != null) {
                aggregatorFactory.unregisterAggregator (socketWriteBytesAggregator);
            }
        }

        /// <summary>
        /// Shared by all instances; logs exceptions thrown while the socket aggregators are being
        /// created.
        /// </summary>
        private static readonly Logger log = Logger.getLogger(LogContext.TRANSACTION_SERVICE + typeof (GeneralPerformanceDataHolder));
    }
}
