/*
 * Provides the analytics auto-data collection service type. Its constructor and every method have
 * empty bodies marked JavaNotImplemented, so creating it or calling any member changes nothing,
 * and none of the constructor arguments are stored.
 */
using AlviRel.Common.Translation;


namespace com.alvirel.ee.service.analytics.autodata {
public class AnalyticsAutoDataCollectionService : IAnalyticsAutoDataCollectionService , com.alvirel.ee.agent.appagent.services.analytics.IAnalyticsAutoDataCollector
{
  [JavaNotImplemented]
  public AnalyticsAutoDataCollectionService(com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService bciEngine, com.alvirel.ee.agent.appagent.services.ThreadLocalManager threadLocalManager, com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel configChannel, com.alvirel.ee.agent.appagent.services.snapshot.callstack.CallGraphFilteringConfig filteringConfig, com.alvirel.ee.agent.appagent.services.transactionmonitor.error.GeneratedClassChecker generatedClassChecker)
  {
  }

  [JavaNotImplemented]
  public void collectStackTrace()
  {
  }

  [JavaNotImplemented]
  public void registerConfigPropertyListener(com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager configManager)
  {
  }

  [JavaNotImplemented]
  public void stop()
  {
  }

  [JavaNotImplemented]
  public void setScheduler(com.alvirel.ee.util.spi.IAgentScheduledExecutorService scheduler)
  {
  }

  /// <summary>
  /// The writer passed in is neither stored nor started.
  /// </summary>
  [JavaNotImplemented]
  public void start(IAnalyticsAutoDataWriter writer)
  {
  }
}
}
