/*
 * Declares the lifecycle of automatic analytics data collection: start with a writer, stop, and
 * hooks for config-property listening and scheduling.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.analytics;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.service.analytics.autodata
{
    public interface IAnalyticsAutoDataCollectionService : IAnalyticsAutoDataCollector
    {

        void start(IAnalyticsAutoDataWriter writer);

        void stop();

        void registerConfigPropertyListener(IConfigManager configManager);

        void setScheduler(IAgentScheduledExecutorService scheduler);

    }
}
