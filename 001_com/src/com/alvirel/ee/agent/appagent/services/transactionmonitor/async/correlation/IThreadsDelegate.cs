/*
 * Lifecycle for thread correlation support. init takes the service config and config manager,
 * configure takes the service config again, and start takes the BCI fixer, the BCI engine and a
 * new async metrics flag. It also returns CustomActivityRulesConfig, receives property changes,
 * switches the instrumentation strategy, and defines rules in premain.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.retransformation;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.@async.correlation
{
    public interface IThreadsDelegate
    {
        void start(BCIFixerService bciFixerService, IBCIEngineService bciEngine, bool newAsyncMetricsEnabled);

        void init(IServiceConfig serviceConfig, IConfigManager configManager);

        void stop();

        void configure(IServiceConfig serviceConfig);

        CustomActivityRulesConfig getConfig();

        void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue);

        void switchInstrumentationStrategy(bool useConstructorInstrumentation);

        void defineTransformationRulesInPremain();
    }
}
