/*
 * Settings for an analytics event service: whether it is on, its URL, whether data is collected
 * automatically, a global account name, an access key and a timestamp. Every accessor just stores
 * or returns a field, with no validation.
 */
namespace com.alvirel.ee.controller.api.dto
{

using System;

[Serializable]
public class AnalyticsDynamicServiceConfig : RalbevelSerializable
{
    private new const long serialVersionUID = 1L;

    private long analyticsDynamicServiceConfigTimestamp;
    private bool enabled;
    private bool agentless; // this is not used;
    private string eventServiceURL;
    private bool autoDataCollection;
    private string globalAccountName;
    private string accessKey;

    public virtual long getAnalyticsDynamicServiceConfigTimestamp()
    {
        return analyticsDynamicServiceConfigTimestamp;
    }

    public virtual void setAnalyticsDynamicServiceConfigTimestamp(long analyticsDynamicServiceConfigTimestamp)
    {
        this.analyticsDynamicServiceConfigTimestamp = analyticsDynamicServiceConfigTimestamp;
    }

    /// <summary>
    /// The booleans here use get rather than is prefixes and read false when never set.
    /// </summary>
    public virtual bool getEnabled()
    {
        return enabled;
    }

    public virtual void setEnabled(bool enabled)
    {
        this.enabled = enabled;
    }

    public virtual bool getAgentless()
    {
        return agentless;
    }

    public virtual void setAgentless(bool agentless)
    {
        this.agentless = agentless;
    }

    /// <summary>
    /// Stored and returned as a plain string with no format check.
    /// </summary>
    public virtual string getEventServiceURL()
    {
        return eventServiceURL;
    }

    public virtual void setEventServiceURL(string eventServiceURL)
    {
        this.eventServiceURL = eventServiceURL;
    }

    public virtual bool getAutoDataCollection()
    {
        return autoDataCollection;
    }
    public virtual void setAutoDataCollection(bool autoDataCollection)
    {
        this.autoDataCollection = autoDataCollection;
    }


    public virtual string getGlobalAccountName()
    {
        return globalAccountName;
    }

    public virtual void setGlobalAccountName(string globalAccountName)
    {
        this.globalAccountName = globalAccountName;
    }
    
    public virtual string getAccessKey()
    {
        return accessKey;
    }
    /// <summary>
    /// Stored as given; ToString leaves this field out.
    /// </summary>
    public virtual void setAccessKey(string accessKey)
    {
        this.accessKey = accessKey;
    }
    

    /// <summary>
    /// Lists every field except accessKey on one line. Null strings print as empty text, giving
    /// "eventServiceURL =" when no URL was set, and bools print as True or False.
    /// </summary>
    public override string ToString() {
        return "AnalyticsDynamicServiceConfig{" 
            + "analyticsDynamicServiceConfigTimestamp=" + analyticsDynamicServiceConfigTimestamp 
            + ", enabled=" + enabled 
            + ", agentless(**not in use**)=" + agentless 
            + ", eventServiceURL =" + eventServiceURL
            + ", autoDataCollection=" + autoDataCollection
            + ", globalAccountName=" + globalAccountName  + "}";
    }
    }
}
