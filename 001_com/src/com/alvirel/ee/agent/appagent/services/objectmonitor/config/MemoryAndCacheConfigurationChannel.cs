/*
 * Relays memory and cache configuration between the agent's configuration requests and the
 * object-monitoring components. On outgoing requests, updateAppAgentConfigurationRequest stamps
 * the timestamps of the last memory and cache configuration received, or -1 for both when a full
 * update is asked for. On incoming data, serviceConfigChanged records the new timestamps and
 * routes each part: the memory configuration to the object registry, instance tracker settings to
 * the instance counting manager, and custom cache settings to the rule applier. The two timestamp
 * fields are the only state carried from one exchange to the next.
 */
namespace com.alvirel.ee.agent.appagent.services.objectmonitor.config;

using IAppAgentConfigurationRequest = com.alvirel.ee.rest.controller.request.spi.IAppAgentConfigurationRequest;
using InstanceCountingManager = com.alvirel.ee.agent.appagent.services.objectmonitor.memory.instancecount.InstanceCountingManager;
using MIDSManager = com.alvirel.ee.agent.appagent.services.objectmonitor.memory.custommemorystructures.MIDSManager;
using IServiceConfigListener = com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IServiceConfigListener;
using IServiceConfigListenerBase = com.alvirel.ee.agent.appagent.kernel.spi.IServiceConfigListenerBase;
using MemoryMonitoringRuleApplier = com.alvirel.ee.agent.appagent.services.objectmonitor.memory.MemoryMonitoringRuleApplier;
using ObjectRegistry = com.alvirel.ee.agent.appagent.services.objectmonitor.memory.ObjectRegistry;
using MemoryConfiguration = com.alvirel.ee.controller.api.dto.memory.MemoryConfiguration;

using AlviRel.Log;
using System;


public class MemoryAndCacheConfigurationChannel : IServiceConfigListener
{
    private static readonly ILogger logger = new LazyLogger("com.alvirel.objectmonitor.MemoryAndCacheConfigurationChannel");

    private MemoryMonitoringRuleApplier memoryMonitoringRuleApplier;

    private InstanceCountingManager instanceCountingMgr;

    private ObjectRegistry objRegistry;

    /// <summary>
    /// -1 means nothing has been received yet; it is sent as-is until serviceConfigChanged sees
    /// memory configuration info.
    /// </summary>
    private long memoryConfigurationInfoTimestamp = -1;

    private long cacheConfigurationInfoTimestamp = -1;

    public MemoryAndCacheConfigurationChannel(MemoryMonitoringRuleApplier memoryMonitoringRuleApplier, InstanceCountingManager instanceCountingMgr, ObjectRegistry objRegistry)
    {
        this.memoryMonitoringRuleApplier = memoryMonitoringRuleApplier;
        this.instanceCountingMgr = instanceCountingMgr;
        this.objRegistry = objRegistry;
    }

    /// <summary>
    /// Allows Memory Monitoring Service to update the config request with
    /// the timestamps it has for the previous (if any) configurations it has received.
    /// </summary>
    public virtual void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest appAgentConfigRequest)
    {
        // A full update sends -1 for both timestamps without touching the stored values, so the
        // next ordinary request goes back to sending the recorded ones.
        if (appAgentConfigRequest.isFullConfigUpdateRequested())
        {
            if (logger.IsTraceEnabled)
                logger.Trace($"Full config update requested, setting timestamps for appagent configuration request - [{-1}]");
            appAgentConfigRequest.setCacheConfigurationInfoTimestamp(-1);
            appAgentConfigRequest.setMemoryConfigurationInfoTimestamp(-1);
        }
        else
        {
            if (logger.IsTraceEnabled)
            {
                logger.Trace($"Setting timestamp for appagent configuration request - CacheConfigInfo [{cacheConfigurationInfoTimestamp}]");
                logger.Trace($"Setting timestamp for appagent configuration request - MemoryConfigInfo[{memoryConfigurationInfoTimestamp}]");
            }
            appAgentConfigRequest.setCacheConfigurationInfoTimestamp(cacheConfigurationInfoTimestamp);
            appAgentConfigRequest.setMemoryConfigurationInfoTimestamp(memoryConfigurationInfoTimestamp);
        }
    }

    /// <summary>
    /// Update configurations provided for the embedded service.
    /// </summary>
    public virtual void serviceConfigChanged(IAppAgentConfigurationRequest serviceConfigData)
    {
        var memoryConfigurationInfo = serviceConfigData.getMemoryConfigurationInfo();
        if (memoryConfigurationInfo != null)
        {
            // Recorded before the payload is checked, so a memory info with a null configuration
            // or no tracker configs still advances the timestamp.
            memoryConfigurationInfoTimestamp = memoryConfigurationInfo.getTimestamp();

            MemoryConfiguration memoryConfiguration = memoryConfigurationInfo.getMemoryConfiguration();
            if (memoryConfiguration != null)
            {
                objRegistry.applyMemoryConfiguration(memoryConfiguration);
            }

            var instanceTrackerConfigs = memoryConfigurationInfo.getInstanceTrackerConfigs();
            // A null or empty tracker array is skipped, so an empty list in the response leaves
            // the current instance trackers as they are.
            if (instanceTrackerConfigs != null && instanceTrackerConfigs.Length > 0)
            {
                instanceCountingMgr.applyInstanceTrackerConfiguration(instanceTrackerConfigs);
            }
        }

        var cacheConfigurationInfo = serviceConfigData.getCacheConfigurationInfo();
        if (cacheConfigurationInfo != null)
        {
            // Like the memory timestamp, this advances whenever cache info is present, whatever
            // its contents.
            cacheConfigurationInfoTimestamp = cacheConfigurationInfo.getTimestamp();

            var customMemoryStructureConfigs = cacheConfigurationInfo.getCustomCacheConfigs();
            // Unlike the tracker branch, an empty array is still applied; only null is skipped.
            if (customMemoryStructureConfigs != null)
            {
                // The current value of MIDSManager.disabled is read at call time and passed along
                // with the rules.
                memoryMonitoringRuleApplier.applyRules(customMemoryStructureConfigs, MIDSManager.disabled.get());
            }
        }
    }
}
