/*
 * Keeps process-wide on/off switches for object-monitoring features in static atomic booleans that
 * all start false. Each switch has a static getter and setter. Only the instance-monitoring getter
 * adds a runtime check on top of its stored flag.
 */
namespace com.alvirel.ee.agent.appagent.services.objectmonitor.config.boot;

using IAgentAtomicBoolean = com.alvirel.ee.util.spi.IAgentAtomicBoolean;
using AgentAtomicBooleanImpl = com.alvirel.ee.util.csspecific.atomic.AgentAtomicBooleanImpl;
using AgentPropertiesBase = com.alvirel.ee.agent.appagent.kernel.spi.AgentPropertiesBase;


public class ObjectMonitoringServiceConfig
{
    /// <summary>
    /// Static, so every caller in the process shares one value; the atomic wrappers make a set
    /// visible to other threads' get.
    /// </summary>
    private static readonly IAgentAtomicBoolean instanceMonitoringEnabled = new AgentAtomicBooleanImpl(false);
    private static readonly IAgentAtomicBoolean collectionMonitoringEnabled = new AgentAtomicBooleanImpl(false);
    private static readonly IAgentAtomicBoolean objectSizeMonitoringEnabled = new AgentAtomicBooleanImpl(false);

    //
    // Developer only configs, which need to be set at boot time.
    //
    private static readonly IAgentAtomicBoolean showAlviRelClasses = new AgentAtomicBooleanImpl(false);
    /// <summary>
    /// Grouped with showAlviRelClasses as a boot-time setting, though nothing here blocks later
    /// changes.
    /// </summary>
    private static readonly IAgentAtomicBoolean enableEventLogging = new AgentAtomicBooleanImpl(false);

    /// <summary>
    /// Private so the class is used only through its static members.
    /// </summary>
    private ObjectMonitoringServiceConfig()
    {
    }

    public static bool isInstanceMonitoringEnabled()
    {
        // True only when the runtime reports a Sun JVM or .NET and the flag is set; on any other
        // runtime, a set(true) still reads back false.
        return (AgentPropertiesBase.getIAgentProperties().isSunJVM() || AgentPropertiesBase.getIAgentProperties().isDotNet()) && instanceMonitoringEnabled.get();
    }

    public static void setInstanceMonitoringEnabled(bool instanceMonitoringEnabled)
    {
        // Stores the value unconditionally; the runtime check applies only when reading.
        ObjectMonitoringServiceConfig.instanceMonitoringEnabled.set(instanceMonitoringEnabled);
    }

    public static bool isCollectionMonitoringEnabled()
    {
        return collectionMonitoringEnabled.get();
    }

    public static void setCollectionMonitoringEnabled(bool collectionMonitoringEnabled)
    {
        ObjectMonitoringServiceConfig.collectionMonitoringEnabled.set(collectionMonitoringEnabled);
    }

    public static bool isObjectSizeMonitoringEnabled()
    {
        return objectSizeMonitoringEnabled.get();
    }

    public static void setObjectSizeMonitoringEnabled(bool objectSizeMonitoringEnabled)
    {
        ObjectMonitoringServiceConfig.objectSizeMonitoringEnabled.set(objectSizeMonitoringEnabled);
    }

    public static bool isShowAlviRelClasses()
    {
        return showAlviRelClasses.get();
    }

    public static void setShowAlviRelClasses(bool showAlviRelClasses)
    {
        ObjectMonitoringServiceConfig.showAlviRelClasses.set(showAlviRelClasses);
    }

    public static bool getEnableEventLogging()
    {
        return enableEventLogging.get();
    }

    public static void setEnableEventLogging(bool enableEventLogging)
    {
        ObjectMonitoringServiceConfig.enableEventLogging.set(enableEventLogging);
    }

}
