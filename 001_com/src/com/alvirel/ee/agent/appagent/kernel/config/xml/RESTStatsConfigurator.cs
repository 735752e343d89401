/*
 * Links two kernel properties to RESTRequestTrackingManager. init sets the log directory and
 * registers this object as listener for both property names. From then on, propertyChanged parses
 * each new value and pushes it to the manager, and any other property name is ignored.
 */
using com.alvirel.ee.agent.commonservices;
using com.alvirel.ee.rest;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.kernel.config.xml;

public class RESTStatsConfigurator : IPropertyChangeListener
{
    public const string REST_TRACKING_ENABLED = "rest-stats-tracking-enabled";
    public const string REST_TRACKING_FREQUENCY_IN_SECONDS = "rest-stats-tracking-frequency-in-seconds";

    public virtual void init(string logsDir)
    {
        RESTRequestTrackingManager.setLogDir(logsDir);
        KernelProperties.getKernelProperties().addListener(REST_TRACKING_ENABLED, this);
        KernelProperties.getKernelProperties().addListener(REST_TRACKING_FREQUENCY_IN_SECONDS, this);
    }

    public virtual void propertyChanged(string propertyName, string newPropertyValue)
    {
        if (propertyName.Equals(REST_TRACKING_ENABLED))
        {
            // A value that cannot be parsed as a boolean turns tracking off.
            RESTRequestTrackingManager.setRestRequestTrackingEnabled(StringOperations.safeParseBoolean(newPropertyValue, false));
        }
        else if (propertyName.Equals(REST_TRACKING_FREQUENCY_IN_SECONDS))
        {
            // A value that cannot be parsed as an integer falls back to 60 seconds.
            RESTRequestTrackingManager.setStatsReportFrequencyInSeconds(StringOperations.safeParseInteger(newPropertyValue, 60));
        }
    }
}
