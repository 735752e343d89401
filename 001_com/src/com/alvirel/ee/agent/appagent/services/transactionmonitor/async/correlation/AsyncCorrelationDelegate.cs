/*
 * Implements IThreadsDelegate with members whose bodies do nothing: the constructor keeps neither
 * argument, every void method returns at once without touching its parameters, and getConfig
 * returns null. The class holds no fields, so calling the methods in any order, or more than once,
 * has no effect and leaves nothing to start, stop or reconfigure.
 */
using com.alvirel.ee.agent.appagent.kernel.controller;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.retransformation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.events;
using com.alvirel.ee.util.clock;
using AlviRel.Common.Translation;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async.correlation
{
    public class AsyncCorrelationDelegate : IThreadsDelegate
    {
        /// <summary>
        /// Neither the strategy nor the rule helper is stored, so later calls have nothing to work
        /// with.
        /// </summary>
        [JavaNotImplemented]
        public AsyncCorrelationDelegate(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.AsyncInstrumentationStrategy manager,
        AsyncRuleHelper ruleHelper)
        {
        }

        /// <summary>
        /// The fixer service, engine and metrics flag are accepted and ignored, and no
        /// instrumentation is set up.
        /// </summary>
        [JavaNotImplemented]
        public void start(
        com.alvirel.ee.agent.appagent.services.retransformation.BCIFixerService bciFixerService,
        com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService bciEngine,
        bool newAsyncMetricsEnabled
        )
        {
        }

        [JavaNotImplemented]
        public void init(
        IServiceConfig serviceConfig,
        IConfigManager configManager)
        {
        }

        [JavaNotImplemented]
        public void stop()
        {
        }

        [JavaNotImplemented]
        public void configure(IServiceConfig serviceConfig)
        {
        }

        [JavaNotImplemented]
        public CustomActivityRulesConfig getConfig()
        {
            // Always null here, so any caller of getConfig must check for null before using the
            // rules.
            return null;
        }

        [JavaNotImplemented]
        public void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
        {
        }

        [JavaNotImplemented]
        public void switchInstrumentationStrategy(bool useConstructorInstrumentation)
        {
        }

        [JavaNotImplemented]
        public void defineTransformationRulesInPremain()
        {
        }

    }
}
