/*
 * Tracks separate reasons the agent may be disabled or have its metric reporting switched off, and
 * derives the overall state from them. Each setter changes its flag only when the value differs.
 * The four agent-disable setters then call toggleAgentDisabled, which ORs those flags and acts
 * only when the combined value flips: it pushes the value to the interceptor boot layer, raises an
 * agent status event, logs, and moves the agent delegate to disabled or back to the config
 * context's current state. The metric-reporting flags never trigger the toggle and are read only
 * through the reporting queries. setConfigContext must be called before the agent can be
 * re-enabled.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.util.collection;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.events;
using com.alvirel.ee.util.clock;

namespace com.alvirel.ee.agent.appagent.kernel.config
{
    public class AgentDisableManager : IAgentDisableManager
    {
        private readonly ILogger logger;

        private bool isAgentDisabledByNodeProperty;
        private bool isAgentDisabledAtAppConfigLevel;
        private bool isAgentDisabledByDataChannel;
        private bool isAgentDisabledForVersionMismatch;
        private bool allMetricReportingDisabledByConfigChannel;
        private bool jvmMetricReportingDisabledByProperty;
        private IConfigurationChannelContext configContext;
        /// <summary>
        /// Cached OR of the four disable reasons; only toggleAgentDisabled writes it, and
        /// isAgentDisabled returns it.
        /// </summary>
        private bool isAgentDisabledOverall;

        public AgentDisableManager(ILogger logger)
        {
            this.logger = logger;
            isAgentDisabledOverall = false;
            isAgentDisabledByNodeProperty = false;
            allMetricReportingDisabledByConfigChannel = false;
            jvmMetricReportingDisabledByProperty = false;
            isAgentDisabledAtAppConfigLevel = false;
            isAgentDisabledByDataChannel = false;
            isAgentDisabledForVersionMismatch = false;
        }

        public virtual bool isAgentDisabled()
        {
            return isAgentDisabledOverall;
        }

        /// <summary>
        /// caller only labels the debug message and does not affect the outcome.
        /// </summary>
        private void toggleAgentDisabled(string caller)
        {
            // For example, node property true and every other reason false gives true; all four
            // must be false for the agent to be enabled.
            bool newDisableState = isAgentDisabledByNodeProperty ||
                                   isAgentDisabledAtAppConfigLevel ||
                                   isAgentDisabledByDataChannel ||
                                   isAgentDisabledForVersionMismatch;

            if (logger.IsDebugEnabled)
            {
                // The debug text is built by hand with the logger's interpolated-string handler,
                // and appending is skipped when the handler reports the level off.
                var dblh = new ILogger.DebugLogInterpolatedStringHandler(85, 5, logger, out var isEnabled);

                if (isEnabled)
                {
                    dblh.AppendLiteral("toggleAgentDisabled: acnp: ");
                    dblh.AppendFormatted(isAgentDisabledByNodeProperty);
                    dblh.AppendLiteral(" app config: ");
                    dblh.AppendFormatted(isAgentDisabledAtAppConfigLevel);
                    dblh.AppendLiteral(" data channel: ");
                    dblh.AppendFormatted(isAgentDisabledByDataChannel);
                    dblh.AppendLiteral("  version mismatch: ");
                    dblh.AppendFormatted(isAgentDisabledForVersionMismatch);
                    dblh.AppendLiteral(", source: ");
                    dblh.AppendFormatted(caller);
                }

                logger.Debug(dblh);
            }

            // Side effects run only when the combined value changes, so a second reason turning on
            // while the agent is already disabled only produces the debug log.
            if (isAgentDisabledOverall != newDisableState)
            {
                isAgentDisabledOverall = newDisableState;

                BaseMethodInterceptorDelegatorBoot.setAgentDisabled(isAgentDisabledOverall);

                string eventMessage = (isAgentDisabledOverall ? "disabled" : "enabled");

                IEventGenerationService eventService = TransactionMonitoringService.getTransactionMonitor().getEventService();
                // Without an event service, no status event is raised, but the state change below
                // still goes ahead.
                if (eventService != null)
                {
                    AgentEventData agentEventData =
                        new AgentEventData(ClockUtils.getCurrentTime(), NotificationSeverity.INFO, EventType.AGENT_STATUS,
                            AgentCollectionHelper.emptyMap<string, string>(), "App server agent " + eventMessage);
                    eventService.addApplicationEvent(agentEventData);
                }

                // Logs the literal key disable-agent followed by True or False.
                logger.Info($"Setting {"disable-agent"} to {isAgentDisabledOverall}");

                if (isAgentDisabledOverall)
                {
                    AgentDelegateFactory.getAgentDelegate().setStateToDisabled();
                }
                else
                {
                    // This reads configContext, so it throws if setConfigContext was never called,
                    // after the overall flag and the boot layer have already been updated.
                    AgentDelegateFactory.getAgentDelegate().notifyStateChange(configContext.getCurrentState(),logger);
                }
            }
        }

        /// <summary>
        /// A repeated value is a no-op, so pushing the same setting again does not rerun the
        /// toggle; this pattern holds for every setter here.
        /// </summary>
        public virtual void setAgentDisabledByNodeProperty(bool agentDisabledByNodeProperty)
        {
            if (isAgentDisabledByNodeProperty != agentDisabledByNodeProperty)
            {
                isAgentDisabledByNodeProperty = agentDisabledByNodeProperty;
                toggleAgentDisabled("ACNP");
            }
        }

        /// <summary>
        /// Stores the flag only; the agent keeps running, and the value is seen only through the
        /// metric-reporting queries.
        /// </summary>
        public virtual void setAllMetricReportingDisabledByConfigChannel(bool allMetricReportingDisabledByConfigChannel)
        {
            if (this.allMetricReportingDisabledByConfigChannel != allMetricReportingDisabledByConfigChannel)
            {
                this.allMetricReportingDisabledByConfigChannel = allMetricReportingDisabledByConfigChannel;
            }
        }

        public virtual void setJvmMetricReportingDisabledByProperty(bool jvmMetricReportingDisabledByProperty)
        {
            if (this.jvmMetricReportingDisabledByProperty != jvmMetricReportingDisabledByProperty)
            {
                this.jvmMetricReportingDisabledByProperty = jvmMetricReportingDisabledByProperty;
            }
        }

        public virtual void setAgentDisabledAtAppConfigLevel(bool agentDisabledAtAppConfigLevel)
        {
            if (isAgentDisabledAtAppConfigLevel != agentDisabledAtAppConfigLevel)
            {
                isAgentDisabledAtAppConfigLevel = agentDisabledAtAppConfigLevel;
                toggleAgentDisabled("APP_CONFIG");
            }
        }

        public virtual void setAgentDisabledByDataChannel(bool agentDisabledByDataChannel)
        {
            if (isAgentDisabledByDataChannel != agentDisabledByDataChannel)
            {
                isAgentDisabledByDataChannel = agentDisabledByDataChannel;
                toggleAgentDisabled("dataChannel");
            }
        }

        public virtual void setAgentDisabledByVersionMismatch(bool agentDisabledByVersionMismatch)
        {
            if (isAgentDisabledForVersionMismatch != agentDisabledByVersionMismatch)
            {
                isAgentDisabledForVersionMismatch = agentDisabledByVersionMismatch;
                // Version mismatch changes are labelled configChannel in the debug log.
                toggleAgentDisabled("configChannel");
            }
        }

        public virtual void setConfigContext(IConfigurationChannelContext context)
        {
            configContext = context;
        }

        public virtual bool isAgentMetricReportingDisabled()
        {
            // Node-property and data-channel disables are left out here, so general metric
            // reporting can still read as enabled while the agent is disabled for those reasons.
            return allMetricReportingDisabledByConfigChannel || isAgentDisabledAtAppConfigLevel ||
                   isAgentDisabledForVersionMismatch;
        }

        public virtual bool isAgentJvmMetricReportingDisabled()
        {
            // Same reasons as the general check plus the JVM property, so turning off all metric
            // reporting turns off JVM metrics as well.
            return allMetricReportingDisabledByConfigChannel || jvmMetricReportingDisabledByProperty ||
                   isAgentDisabledAtAppConfigLevel || isAgentDisabledForVersionMismatch;
        }

        public virtual bool isJvmMetricReportingDisabledByProperty()
        {
            return jvmMetricReportingDisabledByProperty;
        }

        public virtual bool isAllMetricReportingDisabledByConfigChannel()
        {
            return allMetricReportingDisabledByConfigChannel;
        }
    }
}
