/*
 * The constructor and applyRules have empty bodies, so the logger, BCI engine, scheduler, cache
 * configurations and disabled flag passed in are neither kept nor acted on.
 */
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.controller.api.dto.memory;
using com.alvirel.ee.util.spi;
using AlviRel.Log;
using AlviRel.Common.Translation;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor.memory
{
    public class MemoryMonitoringRuleApplier
    {
        [JavaNotImplemented]
        public MemoryMonitoringRuleApplier(ILogger logger, IBCIEngineService bciEngine, IAgentScheduledExecutorService scheduler)
        {

        }

        [JavaNotImplemented]
        public void applyRules(CustomCacheConfiguration[] cacheConfigurations, bool disabled)
        {

        }
    }
}
