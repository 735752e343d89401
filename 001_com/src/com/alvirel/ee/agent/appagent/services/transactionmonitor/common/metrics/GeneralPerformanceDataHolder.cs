using System;

using AlviRel.Log;
using com.alvirel.ee.agent.appagent.boot.heapcount;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.resources.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.clock;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	/// <summary>
	/// GeneralPerformanceDataHolder holds general performance data like art, calls and errors aggregators along with aggregators for tcp and socket tracking.
	/// </summary>
	public sealed class GeneralPerformanceDataHolder
	{
		/// <summary>
		/// The three core aggregators are fixed at construction. Every other aggregator field may
		/// stay null for the holder's whole lifetime.
		/// </summary>
		private readonly IMetricAggregator avgResponseTimeAggregator;
        private readonly IMetricAggregator callsPerMinAggregator;
        private readonly IMetricAggregator errorsPerMinAggregator;
        /// <summary>
        /// The socket aggregators stay null until setNetworkAggregators is called, normally by the
        /// network creator from createNetworkAggregators. Every use of them checks for null first.
        /// </summary>
        private IMetricAggregator socketReadsAggregator;
        private IMetricAggregator socketReadTimeAggregator;
        private IMetricAggregator socketReadBytesAggregator;
        private IMetricAggregator socketWritesAggregator;
        private IMetricAggregator socketWriteTimeAggregator;
        private IMetricAggregator socketWriteBytesAggregator;
        private IMetricAggregator numHeapAllocationsAggregator;
        /// <summary>
        /// This is set only through setAvgResponseTimeInNanosAggregator, and reportMetrics reads it
        /// on the nanosecond path.
        /// </summary>
        private IMetricAggregator avgResponseTimeInNanosAggregator;

 

        private INetworkMetricAggregatorCreator networkMetricAggregatorCreator;
        private readonly IHeapAllocationsAggregatorCreator numHeapAllocationsAggregatorCreator;
		/// <summary>
		/// Volatile so that the unlocked check in reportSocketMetrics sees the flag once the
		/// synchronized creator has set it.
		/// </summary>
		private volatile bool networkAggregatorsCreated;
		/// <summary>
		/// Once this is set, creating the heap allocations aggregator is never attempted again for
		/// this holder.
		/// </summary>
		private volatile bool errorCreatingNumHeapAllocationsAggregator;
		private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.GeneralPerformanceDataHolder");

		/// <summary>Instantiates a new general performance data holder.</summary>
		/// <param name="avgResponseTimeAggregator">
		/// the response time aggregator that should be used by the
		/// <c>GeneralPerformanceDataHolder</c>.
		/// </param>
		/// <param name="callsPerMinAggregator">
		/// the calls per min aggregator that should be used by the
		/// <c>GeneralPerformanceDataHolder</c>.
		/// </param>
		/// <param name="errorsPerMinAggregator">
		/// the errors per min aggregator that should be used by the
		/// <c>GeneralPerformanceDataHolder</c>.
		/// </param>
		public GeneralPerformanceDataHolder(IMetricAggregator avgResponseTimeAggregator, IMetricAggregator callsPerMinAggregator, IMetricAggregator errorsPerMinAggregator) : this(avgResponseTimeAggregator, callsPerMinAggregator, errorsPerMinAggregator, null, null)
        {
        }

		/// <summary>Instantiates a new general performance data holder.</summary>
		/// <param name="avgResponseTimeAggregator">
		/// the response time aggregator that should be used by the
		/// <c>GeneralPerformanceDataHolder</c>.
		/// </param>
		/// <param name="callsPerMinAggregator">
		/// the calls per min aggregator that should be used by the
		/// <c>GeneralPerformanceDataHolder</c>.
		/// </param>
		/// <param name="errorsPerMinAggregator">
		/// the errors per min aggregator that should be used by the
		/// <c>GeneralPerformanceDataHolder</c>.
		/// </param>
		/// <param name="numHeapAllocationsAggregatorCreator">creator responsible for creating the number of heap allocations aggregator</param>
		/// <param name="networkMetricAggregatorCreator">creator responsible for creating the socket aggregators</param>
		public GeneralPerformanceDataHolder(IMetricAggregator avgResponseTimeAggregator, IMetricAggregator callsPerMinAggregator, IMetricAggregator errorsPerMinAggregator, 
                                            IHeapAllocationsAggregatorCreator numHeapAllocationsAggregatorCreator, INetworkMetricAggregatorCreator networkMetricAggregatorCreator)
		{
			this.avgResponseTimeAggregator = avgResponseTimeAggregator;
			this.callsPerMinAggregator = callsPerMinAggregator;
			this.errorsPerMinAggregator = errorsPerMinAggregator;
			this.numHeapAllocationsAggregatorCreator = numHeapAllocationsAggregatorCreator;
			this.networkMetricAggregatorCreator = networkMetricAggregatorCreator;
			// The resource metrics holder is only assigned when an injector exists at construction
			// time; otherwise it stays null.
			ServiceComponent injector = LifeCycleManager.getInjector();
			if (injector != null)
			{
				resourceMetricsHolder = injector.getResourceMetricsHolder();
			}
		}

        private ResourceMetricsHolder resourceMetricsHolder;

        /// <summary>
        /// Synchronized on the instance. Together with the flag re-check inside, this makes the
        /// creator run at most once per holder, even when several threads report socket metrics for
        /// the first time together.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        private void createNetworkAggregators()
        {
            if (!networkAggregatorsCreated)
            {
                try
                {
                    if (networkMetricAggregatorCreator != null)
                    {
                        // The creator receives this holder and is expected to call back into
                        // setNetworkAggregators with the aggregators it built.
                        networkMetricAggregatorCreator.createNetworkMetrics(this);
                    }
                }
                catch (Exception e)
                {
                    // A creator failure is logged rather than thrown, so reporting socket usage
                    // never breaks the caller's metric reporting.
                    logger.Error(e, e.ToString());
                }
                finally
                {
                    // Set in finally so that a failing or absent creator is not retried on every
                    // report. The socket aggregators then stay null and socket reporting becomes a
                    // no-op.
                    networkAggregatorsCreated = true;
                }
            }
        }

        /// <summary>
        /// Any argument may be null. A null aggregator is skipped both when reporting and when
        /// unregistering.
        /// </summary>
        public void setNetworkAggregators(IMetricAggregator socketReadsAggregator, IMetricAggregator socketReadTimeAggregator,
                                                               IMetricAggregator socketReadBytesAggregator, IMetricAggregator socketWritesAggregator,
                                                               IMetricAggregator socketWriteTimeAggregator, IMetricAggregator socketWriteBytesAggregator) 
                                                                {
                                                                     this.socketReadsAggregator = socketReadsAggregator;
                                                                this.socketReadTimeAggregator = socketReadTimeAggregator;
                                                                this.socketReadBytesAggregator = socketReadBytesAggregator;
                                                                this.socketWritesAggregator = socketWritesAggregator;
                                                                this.socketWriteTimeAggregator = socketWriteTimeAggregator;
                                                                  this.socketWriteBytesAggregator = socketWriteBytesAggregator;
                                                                 }
                /// <summary>Gets the avg response time in nanos aggregator.</summary>
                /// <returns>the avg response time in nanos aggregator</returns>
                public IMetricAggregator getAvgResponseTimeInNanosAggregator()
                {
                    return avgResponseTimeInNanosAggregator;
                }

                /// <summary>Sets the avg response time in nanos aggregator.</summary>
                /// <param name="avgResponseTimeInNanosAggregator">the new avg response time in nanos aggregator</param>
                public void setAvgResponseTimeInNanosAggregator(IMetricAggregator avgResponseTimeInNanosAggregator)
                {
                    this.avgResponseTimeInNanosAggregator = avgResponseTimeInNanosAggregator;
                }

                /// <summary>Gets the response time aggregator.</summary>
                /// <returns>the response time aggregator</returns>
                public IMetricAggregator getAvgResponseTimeAggregator()
                {
                    return avgResponseTimeAggregator;
                }

                /// <summary>Gets the calls per min aggregator.</summary>
                /// <returns>the calls per min aggregator</returns>
                public IMetricAggregator getCallsPerMinAggregator()
                {
                    return callsPerMinAggregator;
                }

                /// <summary>Gets the errors per min aggregator.</summary>
                /// <returns>the errors per min aggregator</returns>
                public IMetricAggregator getErrorsPerMinAggregator()
                {
                    return errorsPerMinAggregator;
                }



                /// <summary>Gets the num heap allocations aggregator.</summary>
                /// <returns>the num heap allocations aggregator</returns>
                /// <seealso cref="numHeapAllocationsAggregator"/>
                public IMetricAggregator getNumHeapAllocationsAggregator()
                {
                    // The aggregator is created lazily, and only when a creator was supplied, heap
                    // counting is currently enabled and no earlier attempt has failed.
                    if (numHeapAllocationsAggregator == null && numHeapAllocationsAggregatorCreator != null
                                                         && !errorCreatingNumHeapAllocationsAggregator && AHeapCounter.currentHeapCounter.isEnabled())
                    {
                        try
                        {
                            numHeapAllocationsAggregator = numHeapAllocationsAggregatorCreator.createAggregator();
                        }
                        catch (Exception e)
                        {
                            logger.Error(e, $"Unable to create numHeapAllocationsAggregator because of {e.ToString()}");
                        }
                        // Both a thrown exception and a null result count as failure, so later
                        // calls return null without calling the creator again.
                        if (numHeapAllocationsAggregator == null)
                        {
                            errorCreatingNumHeapAllocationsAggregator = true;
                        }
                    }
                    return numHeapAllocationsAggregator;
                }

                /// <summary>Report metrics without socket usage.</summary>
                /// <param name="toReportARTAndErrorMetric">whether the response time and error metrics are reported</param>
                /// <param name="timeTaken">the time taken</param>
                /// <param name="numOfCalls">the num of calls</param>
                /// <param name="numOfErrors">the num of errors</param>
                /// <param name="isTimeInNanos">yes if the time taken is in nanos, false otherwise</param>
                public void reportMetrics(bool toReportARTAndErrorMetric, long timeTaken, int numOfCalls, int numOfErrors, bool isTimeInNanos, 
                                                            long min, long max)
                {
                    reportMetrics(toReportARTAndErrorMetric, timeTaken, numOfCalls, numOfErrors, isTimeInNanos, min, max, null);
                }

                /// <summary>Report metrics.</summary>
                /// <param name="toReportARTAndErrorMetric">whether the response time and error metrics are reported</param>
                /// <param name="timeTaken">the time taken</param>
                /// <param name="numOfCalls">the num of calls</param>
                /// <param name="numOfErrors">the num of errors</param>
                /// <param name="isTimeInNanos">yes if the time taken is in nanos, false otherwise</param>
                /// <param name="socketUsageReporter">the socket usage reporter</param>
                public void reportMetrics(bool toReportARTAndErrorMetric, long timeTaken, int numOfCalls, int numOfErrors, bool isTimeInNanos, 
                                                            long min, long max, 
                                                            ISocketUsageReporter socketUsageReporter)
                {
                    // Calls are reported only when the count is positive; zero or negative counts
                    // are ignored.
                    if (numOfCalls > 0)
                    {
                        getCallsPerMinAggregator().report(numOfCalls);
                    }
                    // When this is false, only the call count and socket usage are reported, and
                    // errors are skipped along with the response time.
                    if (toReportARTAndErrorMetric)
                    {
                        if (isTimeInNanos) 
                        {
                            // In nanosecond mode the raw value goes to the nanos aggregator, when
                            // one was set, and the value converted to milliseconds goes to the
                            // regular response time aggregator.
                            if (getAvgResponseTimeInNanosAggregator() != null)
                            {
                                getAvgResponseTimeInNanosAggregator().report(timeTaken);
                            }
                            getAvgResponseTimeAggregator().report(ClockUtilsHelper.convertNanoSecstoMilliSecs(timeTaken), numOfCalls, ClockUtilsHelper.convertNanoSecstoMilliSecs(min), ClockUtilsHelper.convertNanoSecstoMilliSecs(max));
                        }
                        else 
                        {
                            getAvgResponseTimeAggregator().report(timeTaken, numOfCalls, min, max);
                        }
                        // Errors are reported only when response time reporting is enabled and the
                        // error count is positive.
                        if (numOfErrors > 0)
                        {
                            getErrorsPerMinAggregator().report(numOfErrors);
                        }
                    }
                    // The overload without a reporter passes null here, so socket metrics are
                    // reported only when a reporter is given.
                    if (socketUsageReporter != null)
                    {
                        reportSocketMetrics(socketUsageReporter);
                    }
                }

                /// <summary>Report socket metrics.</summary>
                /// <param name="socketUsageReporter">the socket usage reporter</param>
                public void reportSocketMetrics(ISocketUsageReporter socketUsageReporter)
                {
                    // When no stats are available, nothing is reported and the network aggregators
                    // are not created yet.
                    if (socketUsageReporter.areStatsAvailable())
                    {
                        // This is an unlocked fast path; createNetworkAggregators re-checks the
                        // flag under its lock.
                        if (!networkAggregatorsCreated)
                        {
                            createNetworkAggregators();
                        }
                        // Each socket aggregator is checked on its own, because the creator may
                        // have set only some of them or failed before setting any.
                        if (socketReadsAggregator != null)
                        {
                            socketReadsAggregator.report(socketUsageReporter.getNumSocketReads());
                        }
                        if (socketReadTimeAggregator != null)
                        {
                            socketReadTimeAggregator.report(socketUsageReporter.getSocketReadTime());
                        }
                        if (socketReadBytesAggregator != null)
                        {
                            socketReadBytesAggregator.report(socketUsageReporter.getSocketReadBytes());
                        }
                        if (socketWritesAggregator != null)
                        {
                            socketWritesAggregator.report(socketUsageReporter.getNumSocketWrites());
                        }
                        if (socketWriteTimeAggregator != null)
                        {
                            socketWriteTimeAggregator.report(socketUsageReporter.getSocketWriteTime());
                        }
                        if (socketWriteBytesAggregator != null)
                        {
                            socketWriteBytesAggregator.report(socketUsageReporter.getSocketWriteBytes());
                        }
                    }
                }

                /// <summary>
                /// Report metric for a resource.
                /// </summary>
                /// <param name="resource">the resource for which this metric belongs to</param>
                /// <param name="metricType">the metric type</param>
                /// <param name="exitPointType">the exit type</param>
                /// <param name="compId">the comp id</param>
                /// <param name="asyncActivityAddId">the async activity id</param>
                /// <param name="time">the metric time</param>
                public void reportResourceMetric(IResource resource, string metricType, string compId, System.Nullable<TransactionExitPointType> exitPointType, 
                                                            string asyncActivityAddId, long time, IResourceMetricAggregatorFactory metricAggregatorFactory)
                {
                    // This delegates to the holder obtained from the injector at construction.
                    resourceMetricsHolder.reportResourceMetric(resource, metricType, compId, exitPointType, asyncActivityAddId, time, metricAggregatorFactory);
                }

                /// <summary>Unregister aggregators, specially for scenario when performance and calls-error aggregators are not reset after each snapshot.</summary>
                /// <param name="aggregatorFactory">the aggregator factory</param>
                public void unregisterAggregators(IMetricReporterFactory aggregatorFactory)
                {
                    aggregatorFactory.unregisterAggregator(avgResponseTimeAggregator);
                    aggregatorFactory.unregisterAggregator(avgResponseTimeInNanosAggregator);
                    aggregatorFactory.unregisterAggregator(callsPerMinAggregator);
                    aggregatorFactory.unregisterAggregator(errorsPerMinAggregator);
                    // Optional aggregators are unregistered only if they were ever created or set.
                    if (numHeapAllocationsAggregator != null)
                    {
                        aggregatorFactory.unregisterAggregator(numHeapAllocationsAggregator);
                    }
                    if (socketReadsAggregator != null)
                    {
                        aggregatorFactory.unregisterAggregator(socketReadsAggregator);
                    }
                    if (socketReadTimeAggregator != null)
                    {
                        aggregatorFactory.unregisterAggregator(socketReadTimeAggregator);
                    }
                    if (socketReadBytesAggregator != null)
                    {
                        aggregatorFactory.unregisterAggregator(socketReadBytesAggregator);
                    }
                    if (socketWritesAggregator != null)
                    {
                        aggregatorFactory.unregisterAggregator(socketWritesAggregator);
                    }
                    if (socketWriteTimeAggregator != null)
                    {
                        aggregatorFactory.unregisterAggregator(socketWriteTimeAggregator);
                    }
                    if (socketWriteBytesAggregator != null)
                    {
                        aggregatorFactory.unregisterAggregator(socketWriteBytesAggregator);
                    }
                }
            }
        }
