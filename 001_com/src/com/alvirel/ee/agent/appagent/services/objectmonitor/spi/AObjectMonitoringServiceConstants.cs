/*
 * Holds the compile-time default, false, for the show-classes setting.
 */
namespace com.alvirel.ee.agent.appagent.services.objectmonitor.spi;

public abstract class AObjectMonitoringServiceConstants
{
    public const bool SHOW_ALVIREL_CLASSES_DEFAULT = false;
}
