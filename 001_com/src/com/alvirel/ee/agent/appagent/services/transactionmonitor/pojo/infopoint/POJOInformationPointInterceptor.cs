/*
 * Intercepts instrumented method calls for information points and turns each call into load,
 * timing and custom metric data. onMethodBeginTrackedImpl returns the current clock time as
 * per-call state, or null when the account profile disables information points.
 * onMethodEndTrackedImpl checks the profile again, computes the elapsed time from that state,
 * picks the request data store and hands everything to a helper keyed by transformation ID.
 * processFor is the per-context step. It matches the call against the context's method definition,
 * reports the load occurrence, adds snapshot data and parses each custom metric value into a sum
 * or average report.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.stringop;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint
{
    public class POJOInformationPointInterceptor : AFastTrackedRateLimitMethodInterceptor
    {

        private const String NAME = "com.alvirel.POJOInformationPointInterceptor";
        private const String DESCRIPTION = "data.InformationPoint";
        internal const String LOGGER_NAME = "com.alvirel.infopoints.POJOInformationPointInterceptor";
        /// <summary>
        /// Format placeholders take the metric ID and the raw gathered value.
        /// </summary>
        private const String INVALID_CUSTOM_METRIC_MESSAGE = "Information point custom metric with ID: {0} has invalid value, has to be numeric - " +
                                                             "Returned value[{1}]";
        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.infopoints.POJOInformationPointInterceptor");
        /// <summary>
        /// The rate-limit manager is passed to the base class, which applies rate limiting around
        /// the tracked callbacks.
        /// </summary>
        internal POJOInformationPointInterceptor(IRateLimitManager rateLimitManager)
        : base(rateLimitManager)
        {
        }

        public override Object onMethodBeginTrackedImpl(Object invokedObject,
                                                String className, String methodName, Object[] paramValues, int transformationId)
        {
            // A missing account profile does not block collection; only a profile present with
            // information points turned off returns null.
            AccountProfile accountProfile = AgentProperties.getInstance().getAccountProfile();
            if (accountProfile != null && !accountProfile.isInformationPointsEnabled())
            {
                return null;
            }
            // The boxed start time becomes the state handed back to onMethodEndTrackedImpl.
            Object startTime = ClockUtils.getCurrentTime();
            return startTime;
        }

        public override void onMethodEndTrackedImpl(Object state, Object invokedObject, String className,
                                           String methodName, Object[] paramValues, Exception thrownException, Object returnValue,
                                           int transformationId)
        {
            if (logger.IsTraceEnabled)
            {
                logger.Trace($"Info point onMethodEnd called for {className}.{methodName}");
            }

            // The profile is checked again at end, so a call that began while points were enabled
            // is dropped if they were turned off before it returned.
            AccountProfile accountProfile = AgentProperties.getInstance().getAccountProfile();
            if (accountProfile != null && !accountProfile.isInformationPointsEnabled())
            {
                if (logger.IsTraceEnabled)
                {
                    logger.Trace($"Profile is prohibiting information points from being enabled, profile={accountProfile}");
                }
                return;
            }

            // A null state means begin either returned null or did not run, so there is no start
            // time to measure from.
            if (state == null)
            {
                if (logger.IsTraceEnabled)
                {
                    logger.Trace("Interceptor state is null!");
                }
                return;
            }
            // Unboxes the start time and narrows the difference to int. For example, a start of
            // 1000 and a current time of 1250 give 250.
            Int32 timeTaken = (Int32)(ClockUtils.getCurrentTime() - ((long?)state));
            TransactionMonitor _transactionMonitor = TransactionMonitoringService.getTransactionMonitor();
            IRequestDataStore iRequestDataStore = _transactionMonitor.getCurrentTransaction();
            // With no current transaction, the current request context is used instead, but only
            // when info point data is enabled for snapshots; otherwise the store stays null.
            if (iRequestDataStore == null && _transactionMonitor.getSnapshotService().isEnableInfoPointDataInSnapshots())
            {
                iRequestDataStore = _transactionMonitor.getCurrentRequestContext();
            }
            // Passes the gathered call data, elapsed time and chosen data store to
            // POJOInformationPointInterceptorHelper, which resolves the call's rule from
            // transformationId.
            POJOInformationPointInterceptorHelper.
            processFromTransformationId(transformationId,
                                        invokedObject, className,
                                        methodName, paramValues,
                                        thrownException, returnValue, timeTaken,
                                        iRequestDataStore, logger);
        }

        /// <summary>
        /// Processes one call for one context. A null context is only traced. A call that matches
        /// the method definition is recorded, and a call that does not match is only debug-logged.
        /// </summary>
        public static void processFor(InformationPointRuleContext infoPointContext,
                                      Object invokedObject,
                                      String className, String methodName, Object[] paramValues,
                                      Exception thrownException, Object returnValue, int timeTaken, IRequestDataStore requestDataStore)
        {
            if (infoPointContext == null)
            {
                if (logger.IsTraceEnabled)
                {
                    logger.Trace("infoPointContext is null!");
                }
                return;
            }
            // Matching uses the whole call environment: the target object, names, arguments, the
            // thrown exception and the return value.
            if (InstrumentationPointUtil.matchMethod(infoPointContext.getMethodDefinition(),
                                                      invokedObject, className,
                                                      methodName, paramValues,
                                                      thrownException,
                                                      returnValue))
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"Method environment matched for info point ID [{infoPointContext.getInformationPointID()}]");
                }
                ITransactionMonitor _transactionMonitor = TransactionMonitoringService.getTransactionMonitor();
                // Records the elapsed time and whether an exception was thrown, keyed by the
                // information point ID.
                _transactionMonitor.getInfoPointMetricReporter().addToLoadOccurrence(timeTaken,
                                                                                          thrownException != null,
                                                                                          infoPointContext
                                                                                          .getInformationPointID(),
                                                                                          infoPointContext);
                // Snapshot data is added under the context's display name only when snapshots
                // accept info point data and a data store was found.
                if (_transactionMonitor.getSnapshotService().isEnableInfoPointDataInSnapshots() && requestDataStore != null)
                {
                    requestDataStore.addInfoPointData(infoPointContext.getName(), timeTaken);
                }

                foreach (InfoPointMetricDefinition customMetric in infoPointContext.getCustomMetrics())
                {
                    // Each custom metric gathers its own string value from the call data according
                    // to its gatherer configuration.
                    String customMetricValue = InstrumentationPointUtil.
                                               getDataForMethod(invokedObject,
                                                                className, methodName,
                                                                paramValues,
                                                                returnValue,
                                                                customMetric.getMethodDataGathererConfig(),
                                                                true);
                    // Values that StringOperations.isNotEmpty rejects are skipped quietly, with no
                    // warning and no change to the invalid count.
                    if (StringOperations.isNotEmpty(customMetricValue))
                    {
                        try
                        {
                            // Parses the value as a double and truncates it toward zero, so "12.7"
                            // reports 12 and "-3.9" reports -3. Non-numeric text throws
                            // FormatException.
                            long numericCustomMetricVal = (long)Convert.ToDouble(customMetricValue);
                            // AVERAGE rollups go to the average report, and every other rollup
                            // type is summed.
                            if (MetricTimeRollupType.AVERAGE == customMetric.getMetricTimeRollupType())
                            {
                                _transactionMonitor.getInfoPointMetricReporter().reportAverageCustomMetric(customMetric.getName(),
                                                                                                           numericCustomMetricVal,
                                                                                                           infoPointContext
                                                                                                           .getInformationPointID(),
                                                                                                           infoPointContext);
                            }
                            else
                            {
                                _transactionMonitor.getInfoPointMetricReporter().reportSumCustomMetric(customMetric.getName(),
                                                                                                       numericCustomMetricVal,
                                                                                                       infoPointContext
                                                                                                       .getInformationPointID(),
                                                                                                       infoPointContext);
                            }
                        }
                        catch (FormatException)
                        {
                            // Each warning increments the shared invalid-metric counter. Once the
                            // reporter says the count is beyond its limit, further bad values
                            // reach only the debug log.
                            if (!_transactionMonitor.getInfoPointMetricReporter().isInvalidCustomMetricCountBeyondLimit())
                            {
                                // Directly log the message to file; else agent data alerting would constantly spam controller and undermine controller functionality
                                logger.Warn(string.Format(INVALID_CUSTOM_METRIC_MESSAGE, customMetric.getMetricId(), customMetricValue));
                                _transactionMonitor.getInfoPointMetricReporter().incrementInvalidCustomMetricCount();
                            }
                            else
                            {
                                if (logger.IsDebugEnabled)
                                {
                                    logger.Debug(string.Format(INVALID_CUSTOM_METRIC_MESSAGE, customMetric.getMetricId(), customMetricValue));
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"Method environment did not match for info point ID [{infoPointContext.getInformationPointID()}]");
                }
            }
        }

        /// <summary>
        /// The ID comes from the fast interceptor registry rather than from this class.
        /// </summary>
        public override int getInterceptorId()
        {
            return FastInterceptorClassRegistry.getInfoPointInterceptorId();
        }




        /// <summary>
        /// The end callback is needed because the elapsed time and all metric reporting happen
        /// there.
        /// </summary>
        public override bool shouldCallOnMethodEnd()
        {
            return true;
        }

        /// <summary>
        /// Parameters are requested at begin, although begin itself only reads the clock and the
        /// profile.
        /// </summary>
        public override bool shouldPassParamsToOnMethodBegin()
        {
            return true;
        }

        /// <summary>
        /// The return value is required, because method matching and custom metric gathering can
        /// both read it.
        /// </summary>
        public override bool shouldPassReturnValueToOnMethodEnd()
        {
            return true;
        }

        public override String getName()
        {
            return NAME;
        }

        public override String getDescription()
        {
            return DESCRIPTION;
        }

        public override AlviRel.Log.ILogger getLogger()
        {
            return logger;
        }
    }
}
