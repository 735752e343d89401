/*
 * Holds one memory-monitoring configuration entry keyed by a numeric id, which MemoryConfigCache
 * stores and indexes by class name or by class-and-field name. The id and kind are fixed at
 * construction. The enabled and deep-size flags sit in atomic booleans so setters can flip them
 * later, and the custom structure settings come only through the longer constructor.
 */
namespace com.alvirel.ee.agent.appagent.services.objectmonitor.config;

using CustomCacheConfiguration = com.alvirel.ee.controller.api.dto.memory.CustomCacheConfiguration;
using IAgentAtomicBoolean = com.alvirel.ee.util.spi.IAgentAtomicBoolean;
using AgentAtomicBooleanImpl = com.alvirel.ee.util.csspecific.atomic.AgentAtomicBooleanImpl;

public class ConfigurationInfo
{
    private long configId;
	/// <summary>
	/// Both flags start false and are overwritten in the constructor; the atomic wrappers let
	/// readers see a later set without locking.
	/// </summary>
	private IAgentAtomicBoolean configEnabled = new AgentAtomicBooleanImpl(false);
    private IAgentAtomicBoolean deepSizeEnabled = new AgentAtomicBooleanImpl(false);
    /// <summary>
    /// Nullable; MemoryConfigCache.updateConfigCache prunes only entries whose type equals the type
    /// it is passed, so a null here matches only a null argument.
    /// </summary>
    private ConfigurationInfo.Type? type;

    /// <summary>
    /// Configuration for custom memory structures
    /// </summary>
    private CustomCacheConfiguration customMemoryStructureConfig;

    /// <summary>
    /// Class name to instrument, built when custom structure configuration is changed
    /// </summary>
    private string customMemoryStructureClsToInstrument;

    public ConfigurationInfo(long configId, bool configEnabled, bool deepSizeEnabled, ConfigurationInfo.Type? type)
    {
        this.configId = configId;
        this.configEnabled.set(configEnabled);
        this.deepSizeEnabled.set(deepSizeEnabled);
        this.type = type;
    }

    /// <summary>
    /// Delegates to the four-argument constructor first, so id, flags and type are set before the
    /// custom cache settings; the other constructor leaves those settings null.
    /// </summary>
    public ConfigurationInfo(long configId, bool configEnabled, bool deepSizeEnabled, ConfigurationInfo.Type? type, CustomCacheConfiguration customMemoryStructureConfig) : this(configId, configEnabled, deepSizeEnabled, type)
    {
        this.customMemoryStructureConfig = customMemoryStructureConfig;
    }

    public virtual bool isConfigEnabled()
    {
        return configEnabled.get();
    }

    public virtual bool isDeepSizeEnabled()
    {
        return deepSizeEnabled.get();
    }

    public virtual void setConfigEnabled(bool configEnabled)
    {
        this.configEnabled.set(configEnabled);
    }

    public virtual void setDeepSizeEnabled(bool deepSizeEnabled)
    {
        this.deepSizeEnabled.set(deepSizeEnabled);
    }

    public virtual long getConfigId()
    {
        return configId;
    }

    public virtual ConfigurationInfo.Type? getType()
    {
        return type;
    }

    /// <summary>
    /// MemoryConfigCache.getCurrentCustomCacheConfig returns this value only when it is non-null
    /// and enabled.
    /// </summary>
    public virtual CustomCacheConfiguration getCustomMemoryStructureConfig()
    {
        return customMemoryStructureConfig;
    }

    public virtual string getCustomMemoryStructureClsToInstrument()
    {
        return customMemoryStructureClsToInstrument;
    }

    /// <summary>
    /// Stays null until this setter runs; no constructor fills it.
    /// </summary>
    public virtual void setCustomMemoryStructureClsToInstrument(string customMemoryStructureClsToInstrument)
    {
        this.customMemoryStructureClsToInstrument = customMemoryStructureClsToInstrument;
    }

    public enum Type
    {
        INSTANCE_TRACKING,
        MEMORY_STRUCTURE
    }
}
