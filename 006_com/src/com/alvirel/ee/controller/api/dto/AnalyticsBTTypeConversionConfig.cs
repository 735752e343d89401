/*
 * Three DTOs for converting the type of a field. One is a persistent entry naming a field, its
 * type and a config type. One is a container pairing a list of such entries with a timestamp. One
 * is a subclass that adds application, APM config and account identifiers for storage. As
 * APersistentObject subclasses, the entries also carry an id and version, which none of these
 * constructors set.
 */
namespace com.alvirel.ee.controller.api.dto
{

using System;
using System.Collections.Generic;

[Serializable]
public class AnalyticsBTTypeConversionConfig : APersistentObject
{
    private new const long serialVersionUID = 1L;

    //Event Type Conversion Config fields
    private string fieldName;
    private string fieldType;
    private string configType;

    public AnalyticsBTTypeConversionConfig()
    {
    }

    /// <summary>
    /// Sets only the three strings; id and version stay at 0, as APersistentObject leaves them.
    /// </summary>
    public AnalyticsBTTypeConversionConfig(string fieldName, string fieldType, string configType)
    {
        this.fieldName = fieldName;
        this.fieldType = fieldType;
        this.configType = configType;
    }

    public virtual string getFieldName()
    {
        return fieldName;
    }
    public virtual void setFieldName(string fieldName)
    {
        this.fieldName = fieldName;
    }
    public virtual string getFieldType()
    {
        return fieldType;
    }
    public virtual void setFieldType(string fieldType)
    {
        this.fieldType = fieldType;
    }
    public virtual string getConfigType()
    {
        return configType;
    }
    public virtual void setConfigType(string configType)
    {
        this.configType = configType;
    }
}


[Serializable]
public class AnalyticsBTTypeConversionConfigs : RalbevelSerializable
{
    private new const long serialVersionUID = 1L;

    /// <summary>
    /// Holds the caller's list reference as given; null until setAnalyticsTypeConfigs is called.
    /// </summary>
    private IList<AnalyticsBTTypeConversionConfig> analyticsTypeConfigs;
    private long analyticsTypeConversionConfigTimestamp;

    public virtual IList<AnalyticsBTTypeConversionConfig> getAnalyticsTypeConfigs()
    {
        return analyticsTypeConfigs;
    }

    public virtual void setAnalyticsTypeConfigs(IList<AnalyticsBTTypeConversionConfig> analyticsTypeConfigs)
    {
        this.analyticsTypeConfigs = analyticsTypeConfigs;
    }

    public virtual long getAnalyticsTypeConversionConfigTimestamp()
    {
        return analyticsTypeConversionConfigTimestamp;
    }

    public virtual void setAnalyticsTypeConversionConfigTimestamp(long analyticsTypeConversionConfigTimestamp)
    {
        this.analyticsTypeConversionConfigTimestamp = analyticsTypeConversionConfigTimestamp;
    }
}


/// <summary>
/// applicationId and accountId are nullable, so an absent value can be told apart from 0.
/// </summary>
[Serializable]
public class AnalyticsBTTypeConversionPersistenceConfig : AnalyticsBTTypeConversionConfig
{
    private new const long serialVersionUID = 1L;

    private long? applicationId;
    private string apmConfigId;
    ////Below fields are set from context and not stored in coordinator
    private long? accountId;

    public AnalyticsBTTypeConversionPersistenceConfig()
    {
    }

    /// <summary>
    /// The argument order differs from the base constructor: applicationId comes between fieldType
    /// and configType, so a call reads (fieldName, fieldType, applicationId, configType,
    /// apmConfigId). accountId is left null.
    /// </summary>
    public AnalyticsBTTypeConversionPersistenceConfig(string fieldName, string fieldType, long? applicationId, string configType, string apmConfigId) : base(fieldName, fieldType, configType)
    {
        this.applicationId = applicationId;
        this.apmConfigId = apmConfigId;
    }

    public virtual long? getApplicationId()
    {
        return applicationId;
    }
    public virtual void setApplicationId(long? applicationId)
    {
        this.applicationId = applicationId;
    }
    public virtual string getApmConfigId()
    {
        return apmConfigId;
    }
    public virtual void setApmConfigId(string apmConfigId)
    {
        this.apmConfigId = apmConfigId;
    }
    public virtual long? getAccountId()
    {
        return accountId;
    }
    public virtual void setAccountId(long? accountId)
    {
        this.accountId = accountId;
    }
}


}
