/*
 * Adapts the shared metric subscriber to the app agent. It builds registration and data requests
 * tagged with the channel's machine id and node id, logs request and response pairs when the
 * response asks for it, and passes events on to debug listeners. registerMetrics and publish wrap
 * the base calls and time them into self-metric aggregators inside finally blocks, so a call that
 * throws is still measured. After each publish, the data-request error count decides whether the
 * disable manager marks the agent as disabled or re-enabled by the data channel. hotDisable drops
 * the self-metric aggregators and resets the registered count, and hotEnable builds them again;
 * because the aggregators can be null, each use is null-checked.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.debug;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.system;
namespace com.alvirel.ee.agent.appagent.kernel.controller.metrics
{
    public class AppAgentMetricSender : com.alvirel.ee.agent.commonservices.metricgeneration.AMetricSubscriber, com.alvirel.ee.agent.appagent.kernel.spi.IDataLifecycleListener
    {
        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.METRICS.MetricSender");

        /// <summary>
        /// Wraps the metric logger and is passed only to registration requests; data requests use
        /// the plain logger.
        /// </summary>
        private static readonly AlviRel.Log.ILogger registrationLogger = new AlviRel.Log.ChattyLogger(logger);

        /// <summary>
        /// Caps the "no response" warnings logged in a row. After five null responses the warnings
        /// stop until a non-null response resets the counter.
        /// </summary>
        private const int BAD_RESPONSE_MAX_WARNINGS = 5;

        /// <summary>
        /// publish marks the agent disabled once the data-request error count exceeds this value:
        /// 22 errors change nothing, 23 trigger it.
        /// </summary>
        private const int METRIC_DATA_REQUEST_ERROR_LIMIT_THRESHOLD = 22;

        private readonly com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel configChannel;

        private readonly com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.IMetricReporterFactory metricAggregatorFactory;

        /// <summary>
        /// Times registerMetrics. Null if creation failed or after hotDisable.
        /// </summary>
        private IMetricAggregator artMetricRegistrationAggregator;

        /// <summary>
        /// Times publish. Null if creation failed or after hotDisable.
        /// </summary>
        private IMetricAggregator artMetricReportingAggregator;

        /// <summary>
        /// Receives registeredMetricCount on every publish. Null if creation failed or after
        /// hotDisable.
        /// </summary>
        private IMetricAggregator sumMetricRegistrationAggregator;

        private readonly com.alvirel.ee.agent.appagent.kernel.config.IAgentDisableManager agentDisableManager;

        /// <summary>
        /// Counts null data responses since the last non-null one. It goes on increasing past the
        /// warning cap.
        /// </summary>
        private int numBadResponseWarningsIssued = 0;

        /// <summary>
        /// Running total of metrics the controller has registered since construction or the last
        /// hotDisable.
        /// </summary>
        private int registeredMetricCount = 0;

        public AppAgentMetricSender(com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel configChannel, AlviRel.Log.ILogger logger, int controllerPort, string controllerHost, com.alvirel.ee.agent.commonservices.eventgeneration.IEventGenerationService egs, com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.IMetricReporterFactory metricAggregatorFactory, com.alvirel.ee.agent.appagent.kernel.config.IAgentDisableManager agentDisableManager) : base(logger, controllerPort, controllerHost, egs)
        {
            this.configChannel = configChannel;
            this.metricAggregatorFactory = metricAggregatorFactory;
            // createSenderMetrics needs metricAggregatorFactory, so it must follow that
            // assignment; it does not use agentDisableManager.
            createSenderMetrics();
            this.agentDisableManager = agentDisableManager;
        }

        private void createSenderMetrics()
        {
            // The two timing metrics use the averaging identifier and the count uses the
            // observation identifier, all under the Agent, Agent Channels path.
            artMetricRegistrationAggregator = getARTMetricAggregator(metricAggregatorFactory, "Metric Registration");
            artMetricReportingAggregator = getARTMetricAggregator(metricAggregatorFactory, "Metric Reporting");
            sumMetricRegistrationAggregator = getPlainMetricAggregator(metricAggregatorFactory, "Registered Metrics Count");
        }

        private IMetricAggregator getARTMetricAggregator(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.IMetricReporterFactory metricAggregatorFactory, string metricName)
        {
            // The metric path is Agent, then Agent Channels, then metricName. The identifier asks
            // for average aggregation, average time rollup, individual cluster rollup and
            // regular-counter hole handling.
            com.alvirel.ee.metrics.boot.CategoryNav categoryNav = new com.alvirel.ee.metrics.boot.CategoryNav("Agent");
            categoryNav.addMetricLink("Agent Channels");
            com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricIdentifier metricIdentifier = new com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricIdentifier(new com.alvirel.ee.metrics.boot.PerformanceCounter(categoryNav, metricName).getStringRepresentation(), new System.Nullable<com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricAggregatorType>(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricAggregatorType.AVERAGE), new System.Nullable<com.alvirel.ee.controller.api.constants.MetricTimeRollupType>(com.alvirel.ee.controller.api.constants.MetricTimeRollupType.AVERAGE), new System.Nullable<com.alvirel.ee.controller.api.constants.MetricClusterRollupType>(com.alvirel.ee.controller.api.constants.MetricClusterRollupType.INDIVIDUAL), new System.Nullable<com.alvirel.ee.controller.api.constants.MetricHoleHandlingType>(com.alvirel.ee.controller.api.constants.MetricHoleHandlingType.REGULAR_COUNTER));
            try
            {
                // A failure is logged and null is returned, so the sender is still constructed,
                // just without this self-metric.
                return metricAggregatorFactory.safeGetAggregator(metricIdentifier);
            }
            catch (System.Exception e)
            {
                logger.Warn(e, "Failed to create metric aggregator for BT Registration");
            }
            return null;
        }

        private IMetricAggregator getPlainMetricAggregator(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.IMetricReporterFactory metricAggregatorFactory, string metricName)
        {
            com.alvirel.ee.metrics.boot.CategoryNav categoryNav = new com.alvirel.ee.metrics.boot.CategoryNav("Agent");
            categoryNav.addMetricLink("Agent Channels");
            // Unlike the timing metrics, this one uses observation aggregation, current time
            // rollup and collective cluster rollup, so it reports a current value rather than an
            // average.
            com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricIdentifier metricIdentifier = new com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricIdentifier(new com.alvirel.ee.metrics.boot.PerformanceCounter(categoryNav, metricName).getStringRepresentation(), new System.Nullable<com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricAggregatorType>(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.MetricAggregatorType.OBSERVATION), new System.Nullable<com.alvirel.ee.controller.api.constants.MetricTimeRollupType>(com.alvirel.ee.controller.api.constants.MetricTimeRollupType.CURRENT), new System.Nullable<com.alvirel.ee.controller.api.constants.MetricClusterRollupType>(com.alvirel.ee.controller.api.constants.MetricClusterRollupType.COLLECTIVE), new System.Nullable<com.alvirel.ee.controller.api.constants.MetricHoleHandlingType>(com.alvirel.ee.controller.api.constants.MetricHoleHandlingType.REGULAR_COUNTER));
            try
            {
                return metricAggregatorFactory.safeGetAggregator(metricIdentifier);
            }
            catch (System.Exception e)
            {
                logger.Warn(e, $"Failed to create metric aggregator for {metricName}");
            }
            return null;
        }

        protected internal override com.alvirel.ee.rest.controller.request.spi.IMetricRegistrationRequest getMetricRegistrationRequest()
        {
            // The request carries the channel's machine id and node id. configChannel must already
            // be set, since no null check is made here.
            com.alvirel.ee.rest.controller.request.spi.IMetricRegistrationRequest request = AgentRestRequestFactory.getAgentRESTRequestFactory().getMetricRegistrationRequest(controllerHost, controllerPort, configChannel.getMachineID(), registrationLogger);
            request.setComponentNodeId(configChannel.getNodeIDString());
            return request;
        }

        protected internal override com.alvirel.ee.rest.controller.request.spi.IMetricRegistrationRequest getMetricRegistrationResponse(com.alvirel.ee.rest.controller.request.spi.IMetricRegistrationRequest metricRegistrationRequest, string responseBody)
        {
            com.alvirel.ee.rest.controller.request.spi.IMetricRegistrationRequest response = AgentRestRequestFactory.getAgentRESTRequestFactory().getMetricRegistrationResponse(responseBody, logger);
            // The pair is logged only when the response asks for it. Both casts require the
            // objects to implement IAppAgentRequest, or an InvalidCastException is thrown.
            if (response.isContextualLoggingEnabled())
            {
                AgentRequestLogger.log("MetricRegistration", (IAppAgentRequest)metricRegistrationRequest, (IAppAgentRequest)response);
            }
            return response;
        }

        protected internal override com.alvirel.ee.rest.controller.request.spi.IMetricDataRequest getMetricDataRequest()
        {
            com.alvirel.ee.rest.controller.request.spi.IMetricDataRequest request = AgentRestRequestFactory.getAgentRESTRequestFactory().getMetricDataRequest(controllerHost, controllerPort, configChannel.getMachineID(), logger);
            request.setComponentNodeId(configChannel.getNodeIDString());
            return request;
        }

        protected internal override com.alvirel.ee.rest.controller.request.spi.IMetricDataRequest getMetricDataResponse(com.alvirel.ee.util.spi.IHttpExecutionResponse httpExecutionResponse)
        {
            return AgentRestRequestFactory.getAgentRESTRequestFactory().getMetricDataResponse(httpExecutionResponse, logger);
        }

        protected internal override System.Nullable<com.alvirel.ee.controller.api.constants.AgentType> getAgentType()
        {
            return new System.Nullable<AgentType>(AgentType.APP_AGENT);
        }

        protected internal override int getMetricBlacklistLimit()
        {
            // A fixed limit handed to the base, separate from the configurable maximum held by the
            // aggregator factory.
            return 5000;
        }

        protected internal override void handleRegistrationRequestError(System.Collections.Generic.IList<com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData> unregisteredMetrics, com.alvirel.ee.util.spi.IHttpExecutionResponse httpExecutionResponse)
        {
            // Debug listeners get the failed list before the exception is thrown, because the
            // throw ends this method.
            if (AgentDebugEventSender.hasMetricListeners)
            {
                AgentDebugEventSender.getInstance().sendMetricRegistrationFailedEvent(unregisteredMetrics);
            }
            // The message ends with the HTTP response's exception message.
            throw new com.alvirel.ee.agent.commonservices.metricgeneration.metrics.MetricRegistrationException("Error registering metrics with controller " + httpExecutionResponse.getExceptionMessage());
        }

        protected internal override void handleRegistrationFailed(System.Collections.Generic.IList<com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData> unregisteredMetrics)
        {
            if (AgentDebugEventSender.hasMetricListeners)
            {
                AgentDebugEventSender.getInstance().sendMetricRegistrationFailedEvent(unregisteredMetrics);
            }
        }

        protected internal override void onMetricRegistrationEndEvent(System.Collections.Generic.IList<com.alvirel.ee.controller.api.dto.RawMetricIdentifier> metricIDList, com.alvirel.ee.util.csspecific.collections.ADMap<string, string> registeredMetrics, System.Collections.Generic.IList<com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData> unregisteredMetrics, ADHashSet<string> invalidMetricNameSet)
        {
            // Adds the size of the registered map to the running total. For example, batches of 40
            // and then 10 log 40 and then 50. Empty batches log nothing.
            int newlyRegisteredCount = registeredMetrics.Count;
            if (newlyRegisteredCount > 0)
            {
                registeredMetricCount += newlyRegisteredCount;
                logger.Info($"Number of registered metrics has reached {registeredMetricCount}");
            }
            if (AgentDebugEventSender.hasMetricListeners)
            {
                AgentDebugEventSender.getInstance().sendMetricRegistrationEvent(unregisteredMetrics);
                AgentDebugEventSender.getInstance().sendInvalidMetricsEvent(invalidMetricNameSet);
                AgentDebugEventSender.getInstance().sendRegisteredMetricsEvent(registeredMetrics, metricIDList);
            }
        }

        /// <summary>
        /// No action is taken for an empty metric data request.
        /// </summary>
        protected internal override void handleEmptyMetricDataRequest(com.alvirel.ee.rest.controller.request.spi.IMetricDataRequest request)
        {
        }

        protected internal override void handleMetricSendFailureEvent(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.MetricsForTimeslice metrics)
        {
            if (AgentDebugEventSender.hasMetricListeners)
            {
                AgentDebugEventSender.getInstance().sendMetricSendFailureEvent(metrics);
            }
        }

        protected internal override void handleMetricDataResponse(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.MetricsForTimeslice metrics, com.alvirel.ee.rest.controller.request.spi.IMetricDataRequest request, com.alvirel.ee.rest.controller.request.spi.IMetricDataRequest response)
        {
            // Any non-null response resets the warning counter. A null response increments it
            // after the comparison, so warnings are logged while the old value is 0 to 4, which is
            // five warnings.
            if (response != null)
            {
                numBadResponseWarningsIssued = 0;
                if (response.isContextualLoggingEnabled())
                {
                    AgentRequestLogger.log("MetricDataRequest", (IAgentRequest)request, (IAgentRequest)response);
                }
            }
            else if (numBadResponseWarningsIssued++ < BAD_RESPONSE_MAX_WARNINGS)
            {
                logger.Warn("Unable to get MetricDataResponse from controller");
            }
            // The send event goes to listeners whether or not a response came back.
            if (AgentDebugEventSender.hasMetricListeners)
            {
                AgentDebugEventSender.getInstance().sendMetricSendEvent(metrics);
            }
            if (logger.IsDebugEnabled)
            {
                // A null response appears as "NULL RESPONSE" in the debug line.
                logger.Debug($"Reported metrics for TimeSlice [{metrics.getTimesliceStartTimestamp()}] {(response != null ? response.getStatusMessage() : "NULL RESPONSE")}");
            }
        }

        public override void hotDisable()
        {
            // With the aggregators null, the null checks in registerMetrics and publish skip
            // self-reporting while the agent is disabled. The count is reset after the base has
            // been disabled.
            artMetricRegistrationAggregator = null;
            artMetricReportingAggregator = null;
            sumMetricRegistrationAggregator = null;
            base.hotDisable();
            registeredMetricCount = 0;
        }

        public override void hotEnable()
        {
            // The aggregators are rebuilt before the base is re-enabled, so timing is available as
            // soon as publishing resumes.
            createSenderMetrics();
            base.hotEnable();
        }

        public override System.Collections.Generic.IList<com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData> registerMetrics(System.Collections.Generic.IList<com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData> unregisteredMetrics, com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.IMetricAggregatorFactory aggregatorFactory)
        {
            long startTime;
            System.Collections.Generic.IList<com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.AgentRawMetricData> result;
            // While controller communication is inactive, this returns an empty list without
            // calling the base and without recording any timing.
            if (canRegisterMetrics())
            {
                startTime = ClockUtils.getCurrentTime();
                try
                {
                    result = base.registerMetrics(unregisteredMetrics, aggregatorFactory);
                }
                finally
                {
                    // Runs in finally, so the elapsed clock time is reported even when the base
                    // registration throws.
                    if (artMetricRegistrationAggregator != null)
                    {
                        artMetricRegistrationAggregator.report(ClockUtils.getCurrentTime() - startTime);
                    }
                }
            }
            else
            {
                return CollectionHelper.emptySerializableList<AgentRawMetricData>();
            }
            return result;
        }

        public override void publish(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.MetricsForTimeslice metrics)
        {
            if (sumMetricRegistrationAggregator != null)
            {
                // Reports the running total on every publish, even when it has not changed since
                // the last one.
                sumMetricRegistrationAggregator.report(registeredMetricCount);
            }
            long startTime = ClockUtils.getCurrentTime();
            try
            {
                base.publish(metrics);
            }
            finally
            {
                // The error count comes from static state on MetricDataRequest. Above 22 errors,
                // the agent is marked disabled if it is still enabled. At exactly 0 errors, the
                // mark is cleared if the agent is not enabled. Counts from 1 to 22 change nothing,
                // so a few errors neither disable the agent nor re-enable it.
                int errorCount = MetricDataRequest.getMetricDataRequestErrorCount();
                if (errorCount > METRIC_DATA_REQUEST_ERROR_LIMIT_THRESHOLD)
                {
                    if (configChannel.isAgentEnabled())
                    {
                        agentDisableManager.setAgentDisabledByDataChannel(true);
                    }
                }
                else if (errorCount == 0 && !configChannel.isAgentEnabled())
                {
                    agentDisableManager.setAgentDisabledByDataChannel(false);
                }
                // Also runs in finally, so publish time is recorded even when the base publish
                // throws.
                if (artMetricReportingAggregator != null)
                {
                    artMetricReportingAggregator.report(ClockUtils.getCurrentTime() - startTime);
                }
            }
        }

        protected internal override bool isShouldMergeDuplicateMetrics()
        {
            return true;
        }

        public override bool isInitialized()
        {
            // Reports initialized only when the channel is registered and metric reporting is not
            // disabled by the disable manager.
            return configChannel.isRegistered() && !agentDisableManager.isAgentMetricReportingDisabled();
        }

        private bool canRegisterMetrics()
        {
            return configChannel.isControllerCommunicationActive();
        }
    }
}
