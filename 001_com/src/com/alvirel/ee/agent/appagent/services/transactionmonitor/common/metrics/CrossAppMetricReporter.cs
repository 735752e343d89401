/*
 * Collects metrics for calls that cross from one application to another: exits this agent makes to
 * registered foreign components, and downstream calls it receives. For outgoing exits, a
 * CrossAppMetricPerformanceDataHolder is found in a two-level concurrent map or created on first
 * use; the outer key is the exit component's id string and the inner key is the exit point type.
 * The calls, response times and errors are then fed into that holder's
 * GeneralPerformanceDataHolder. Received calls all go to one lazily created
 * CrossAppDownstreamMetricPerformanceDataHolder, filled from the breadcrumb on the current BT
 * context. The hot disable and enable hooks pass the switch on to every holder created so far.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.enums;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
    /// <summary>
    /// This class manages cross application metric perfdataholders.
    /// </summary>
    /// <seealso cref="com.alvirel.ee.agent.commonservices.transactionmonitor.boot.IBTDataLifecycleListener" />
    public class CrossAppMetricReporter : IBTDataLifecycleListener
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.CrossAppMetricReporter");

        /// <summary>
        /// Taken from the metric service once and handed to every data holder this class creates,
        /// so all their aggregators come from the same factory.
        /// </summary>
        private readonly IMetricReporterFactory aggregatorFactory;

        /// <summary>
        /// AppId -> -> ExitType,ExitSubType > CrossAppMetricPerformanceDataHolder
        /// </summary>
        private ADConcurrentHashMap<string, ADConcurrentHashMap<TransactionExitPointType?,
            CrossAppMetricPerformanceDataHolder>> mapOfAppIdToExitTypesToCPH;

        // stuff we reciecve
        private volatile CrossAppDownstreamMetricPerformanceDataHolder downstreamMetricDataHolder;
        /// <summary>
        /// Gives the current BT context, which holds the cross-app breadcrumb, and the config
        /// channel whose application id is attached to every downstream report.
        /// </summary>
        private readonly ITransactionMonitor txMonitor;
        /// <summary>
        /// Used only when the downstream holder is first created.
        /// </summary>
        private readonly CrossAppMetricPropertyListener crossAppMetricPropertyListener;

        public CrossAppMetricReporter(IMetricHandler metricService, ITransactionMonitor txMonitor, CrossAppMetricPropertyListener crossAppMetricPropertyListener)
        {
            this.aggregatorFactory = metricService.getAggregatorFactory();
            this.txMonitor = txMonitor;
            // The outer map is a bounded map built with 50 and two name strings. Its key is the
            // exit component id string built in getRegisteredExitPerfDataHolder, and each inner
            // map is keyed by exit point type alone.
            this.mapOfAppIdToExitTypesToCPH = new BoundedConcurrentHashMap<string, ADConcurrentHashMap<TransactionExitPointType?,
                CrossAppMetricPerformanceDataHolder>>(50, "TransactionMonitoringService",
                "CrossAppMetricReporter-mapOfAppIdToCPH-limit");

            this.crossAppMetricPropertyListener = crossAppMetricPropertyListener;
        }

        /// <summary>
        /// Should only be called by class {@link com.alvirel.ee.agent.kernel.properties.TransactionMonitorHotSwitchPropertyListener} before
        /// invoking the same interface of class {@link com.alvirel.ee.agent.services.transactionmonitor.TransactionMonitoringService}
        /// </summary>
        public virtual void onTransactionMonitorHotDisable()
        {
            // Walks every inner map and every holder in it. The downstream holder is skipped while
            // no downstream report has created it yet.
            foreach (ADConcurrentHashMap<TransactionExitPointType?, CrossAppMetricPerformanceDataHolder> dIter in mapOfAppIdToExitTypesToCPH.getAllValues())
            {
                foreach (CrossAppMetricPerformanceDataHolder cpdhIter in dIter.getAllValues())
                {
                    cpdhIter.onTransactionMonitorHotDisable();
                }
            }

            if (downstreamMetricDataHolder != null)
            {
                downstreamMetricDataHolder.onTransactionMonitorHotDisable();
            }
        }

        /// <summary>
        /// Should only be called by class {@link com.alvirel.ee.agent.kernel.properties.TransactionMonitorHotSwitchPropertyListener} after
        /// invoking the same interface of class {@link com.alvirel.ee.agent.services.transactionmonitor.TransactionMonitoringService}
        /// </summary>
        public virtual void onTransactionMonitorHotEnable()
        {
            // Same walk as the disable hook, over the same holders in the same order.
            foreach (ADConcurrentHashMap<TransactionExitPointType?, CrossAppMetricPerformanceDataHolder> dIter in mapOfAppIdToExitTypesToCPH.getAllValues())
            {
                foreach (CrossAppMetricPerformanceDataHolder cpdhIter in dIter.getAllValues())
                {
                    cpdhIter.onTransactionMonitorHotEnable();
                }
            }

            if (downstreamMetricDataHolder != null)
            {
                downstreamMetricDataHolder.onTransactionMonitorHotEnable();
            }
        }

        public virtual void reportRegisteredExitCallData(long registeredBackendId, string appId, TransactionExitPointType? exitPointType, string exitPointSubtype, bool toReportARTAndErrorMetric,
            long timeTaken, int numOfCalls, int numOfErrors, bool isTimeInNanos, long min, long max)
        {
            // The app id and registered backend id are wrapped as a foreign-app component, whose
            // id string becomes the outer map key. Unlike the single-call overload, this passes
            // pre-aggregated call and error counts and min and max straight to the data holder.
            AExitComponent outboundRegistrationIdComponent = new ExitForeignAppComponent(appId, new ADLong(registeredBackendId));
            GeneralPerformanceDataHolder gpdh = getRegisteredExitPerfDataHolder(exitPointType, exitPointSubtype, outboundRegistrationIdComponent);
            gpdh.reportMetrics(toReportARTAndErrorMetric, timeTaken, numOfCalls, numOfErrors, isTimeInNanos, min, max);
        }

        /// <summary>
        /// Reports one call: the calls-per-minute count rises by one, and time and the error flag
        /// are recorded by reportExitCallData when asked.
        /// </summary>
        public virtual void reportRegisteredExitCallData(TransactionExitPointType? type, string exitPointSubtype, bool toReportARTAndErrorMetric,
            int timeTaken, bool isError, bool isElapsedTimeInNanos, AExitComponent exitComponent)
        {
            GeneralPerformanceDataHolder gpdh = getRegisteredExitPerfDataHolder(type, exitPointSubtype, exitComponent);
            reportExitCallData(toReportARTAndErrorMetric, timeTaken, isError, gpdh, isElapsedTimeInNanos);
        }

        /// <summary>
        /// Get-or-create on two levels. Each level reads first; on a miss it builds a candidate and
        /// calls putIfAbsent, adopting the stored value if another thread got there first, so all
        /// callers for one key share one instance. The inner key is only the exit type. The subtype
        /// and component given when a holder is first built stay with it, and a later call with the
        /// same type but another subtype reuses that holder.
        /// </summary>
        private GeneralPerformanceDataHolder getRegisteredExitPerfDataHolder(TransactionExitPointType? type, string exitPointSubtype, AExitComponent exitComponent)
        {
            string compIdString = exitComponent.getComponentIdString();
            ADConcurrentHashMap<TransactionExitPointType?, CrossAppMetricPerformanceDataHolder> cpdh = this.mapOfAppIdToExitTypesToCPH.get(compIdString);
            if (cpdh == null)
            {
                // Capacity is the count of TransactionExitPointType values, one slot per exit
                // type.
                cpdh = new ADConcurrentHashMap<TransactionExitPointType?, CrossAppMetricPerformanceDataHolder>(EnumHelper.getValuesCount(typeof(TransactionExitPointType)));
                ADConcurrentHashMap<TransactionExitPointType?, CrossAppMetricPerformanceDataHolder> existing = this.mapOfAppIdToExitTypesToCPH.putIfAbsent(compIdString, cpdh);
                if (existing != null)
                {
                    cpdh = existing;
                }
            }

            CrossAppMetricPerformanceDataHolder perfDataHolder = cpdh.get(type);
            if (perfDataHolder == null)
            {
                perfDataHolder = new CrossAppMetricPerformanceDataHolder(aggregatorFactory, type, exitPointSubtype, exitComponent);
                CrossAppMetricPerformanceDataHolder existing = cpdh.putIfAbsent(type, perfDataHolder);
                if (existing != null)
                {
                    perfDataHolder = existing;
                }
            }

            return perfDataHolder.getPerformanceDataHolder();
        }

        /// <summary>
        /// The calls-per-minute count always rises by one. Response time and errors are recorded
        /// only when toReportARTAndErrorMetric is true, so with it false a failed call is counted
        /// as a call but not as an error.
        /// </summary>
        private void reportExitCallData(bool toReportARTAndErrorMetric, int timeTaken, bool isError,
            GeneralPerformanceDataHolder gpdh, bool isElapsedTimeInNanos)
        {
            gpdh.getCallsPerMinAggregator().report(1L);
            if (toReportARTAndErrorMetric)
            {
                // Nanosecond timings feed both aggregators, the nanosecond one when the holder has
                // one, with the millisecond one fed from the converted value, e.g. 2,500,000 ns
                // gives 2 or 3 ms depending on the conversion's rounding.
                if (isElapsedTimeInNanos)
                {
                    // Not every holder has a nanosecond aggregator, so it is checked before use;
                    // the millisecond aggregator is fed in both branches.
                    if (gpdh.getAvgResponseTimeInNanosAggregator() != null)
                    {
                        gpdh.getAvgResponseTimeInNanosAggregator().report(timeTaken);
                    }
                    gpdh.getAvgResponseTimeAggregator().report(ClockUtilsHelper.convertNanoSecstoMilliSecs(timeTaken));
                }
                else
                {
                    gpdh.getAvgResponseTimeAggregator().report(timeTaken);
                }
                if (isError)
                {
                    gpdh.getErrorsPerMinAggregator().report(1L);
                }
            }
        }

        /// <summary>
        /// Reports a value for one counter type of a received cross-app call, adding this agent's
        /// own application id from the config channel as the receiving side.
        /// </summary>
        public virtual void reportDownstreamCrossAppExitCall(string fromAccountGuid, string fromAppId,
            string backendId, TransactionExitPointType? exitType,
            string exitSubType, BTPerformanceCounterType? counterType,
            string fromComponent, string btid, string toComponent,
            string downstreamBTid, CrossAppBreadCrumb.CallType? callType,
            CrossAppBreadCrumb.CrossAppCorrelationType? crossAppCorrelationType, long value)
        {
            CrossAppDownstreamMetricPerformanceDataHolder recvDataHolder = getReceivedCrossAppExitDataHolder();
            recvDataHolder.report(fromAccountGuid, fromAppId, backendId, exitType, exitSubType,
                counterType, fromComponent, btid, toComponent, downstreamBTid, callType, crossAppCorrelationType,
                this.txMonitor.getConfigChannel().getApplicationID(), value);
        }

        /// <summary>
        /// Same as the overload above with a value of 1, as used for count-type counters such as
        /// calls and errors per minute.
        /// </summary>
        public virtual void reportDownstreamCrossAppExitCall(string fromAccountGuid, string fromAppId,
            string backendId, TransactionExitPointType? exitType,
            string exitSubType, BTPerformanceCounterType? counterType,
            string fromComponent, string btid, string toComponent,
            string downstreamBTid, CrossAppBreadCrumb.CallType? callType,
            CrossAppBreadCrumb.CrossAppCorrelationType? crossAppCorrelationType)
        {
            CrossAppDownstreamMetricPerformanceDataHolder recvDataHolder = getReceivedCrossAppExitDataHolder();
            recvDataHolder.report(fromAccountGuid, fromAppId, backendId, exitType, exitSubType,
                counterType, fromComponent, btid, toComponent, downstreamBTid, callType, crossAppCorrelationType,
                this.txMonitor.getConfigChannel().getApplicationID(), 1L);
        }

        /// <summary>
        /// Double-checked locking on this instance. The volatile field lets the unlocked first read
        /// see a fully built holder, and the second check inside the lock keeps two racing threads
        /// from each creating one.
        /// </summary>
        private CrossAppDownstreamMetricPerformanceDataHolder getReceivedCrossAppExitDataHolder()
        {
            if (this.downstreamMetricDataHolder == null)
            {
                lock (this)
                {
                    if (this.downstreamMetricDataHolder == null)
                    {
                        this.downstreamMetricDataHolder = new CrossAppDownstreamMetricPerformanceDataHolder(this.aggregatorFactory,
                            this.crossAppMetricPropertyListener);
                    }
                }
            }
            return downstreamMetricDataHolder;
        }

        public virtual void reportDownstreamCallEnded()
        {
            // The breadcrumb on the BT context carries the caller's identity and the call's start
            // time; with none set, nothing is reported.
            CrossAppBreadCrumb breadCrumb = this.txMonitor.getBTContext().getCrossAppBreadCrumb();
            if (breadCrumb != null)
            {
                string fromAccountGuid = breadCrumb.getFromAccountGuid();
                CrossAppBreadCrumb.CrossAppCorrelationType? correlationType = breadCrumb.getCrossAppCorrelationType();
                // Response time is the time elapsed since the breadcrumb's start, in the units
                // ClockUtils returns; e.g. start 1000 and current time 1250 give 250.
                reportDownstreamCrossAppExitCall(fromAccountGuid, breadCrumb.getFromAppId(),
                    breadCrumb.getBackendId(), breadCrumb.getExitType(),
                    breadCrumb.getExitSubType(), BTPerformanceCounterType.AVERAGE_RESPONSE_TIME,
                    breadCrumb.getFromComponent(), breadCrumb.getBtid(),
                    breadCrumb.getToComponent(), breadCrumb.getDownstreamBTid(), breadCrumb.getCallType(),
                    correlationType,
                    ClockUtils.getCurrentTime() - breadCrumb.getStartTime());
                // Then one call is counted under the same caller, backend and BT ids.
                reportDownstreamCrossAppExitCall(fromAccountGuid, breadCrumb.getFromAppId(),
                    breadCrumb.getBackendId(), breadCrumb.getExitType(),
                    breadCrumb.getExitSubType(), BTPerformanceCounterType.CALLS_PER_MIN,
                    breadCrumb.getFromComponent(), breadCrumb.getBtid(),
                    breadCrumb.getToComponent(), breadCrumb.getDownstreamBTid(), breadCrumb.getCallType(),
                    correlationType);
                // Clearing the breadcrumb stops a later end or error report on this context from
                // counting the same call again. An error must therefore be reported before the
                // call is ended.
                this.txMonitor.getBTContext().setCrossAppBreadCrumb(null);
            }
        }

        /// <summary>
        /// Counts one error for the breadcrumb's caller, leaving the breadcrumb in place so
        /// reportDownstreamCallEnded can still report time and calls afterwards.
        /// </summary>
        public virtual void reportDownstreamCallError()
        {
            CrossAppBreadCrumb breadCrumb = this.txMonitor.getBTContext().getCrossAppBreadCrumb();
            if (breadCrumb != null)
            {
                string fromAccountGuid = breadCrumb.getFromAccountGuid();

                CrossAppBreadCrumb.CrossAppCorrelationType? correlationType = breadCrumb.getCrossAppCorrelationType();
                reportDownstreamCrossAppExitCall(fromAccountGuid, breadCrumb.getFromAppId(),
                    breadCrumb.getBackendId(), breadCrumb.getExitType(),
                    breadCrumb.getExitSubType(), BTPerformanceCounterType.ERRORS_PER_MIN,
                    breadCrumb.getFromComponent(), breadCrumb.getBtid(),
                    breadCrumb.getToComponent(), breadCrumb.getDownstreamBTid(), breadCrumb.getCallType(),
                    correlationType);
            }
        }
    }
}
