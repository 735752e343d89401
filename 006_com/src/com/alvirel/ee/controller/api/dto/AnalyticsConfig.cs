/*
 * Carries the log analytics settings together with a timestamp for them; both are stored and
 * returned unchanged through their getters and setters.
 */
namespace com.alvirel.ee.controller.api.dto
{

using System;

[Serializable]
public class AnalyticsConfig : RalbevelSerializable
{
    private new const long serialVersionUID = 1L;

    private long analyticsConfigTimestmap;
    private LogAnalyticsConfig logAnalyticsConfig;

    public virtual long getAnalyticsConfigTimestamp()
    {
        return analyticsConfigTimestmap;
    }

    public virtual void setAnalyticsConfigTimestamp(long analyticsConfigTimestamp)
    {
        this.analyticsConfigTimestmap = analyticsConfigTimestamp;
    }

    /// <summary>
    /// Null until set; the getter hands back the same instance that was stored.
    /// </summary>
    public virtual LogAnalyticsConfig getLogAnalyticsConfig()
    {
        return logAnalyticsConfig;
    }
    public virtual void setLogAnalyticsConfig(LogAnalyticsConfig logAnalyticsConfig)
    {
        this.logAnalyticsConfig = logAnalyticsConfig;
    }
}
}
