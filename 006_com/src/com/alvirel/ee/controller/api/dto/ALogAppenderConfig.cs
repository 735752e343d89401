/*
 * Abstract holder for log patterns keyed by appender name and stored as name/value pairs, with the
 * logging framework name left to subclasses.
 */
namespace com.alvirel.ee.controller.api.dto
{


using RalbevelSerializable = com.alvirel.ee.controller.api.RalbevelSerializable;
using System;
[Serializable]
internal abstract class ALogAppenderConfig : ILogAppenderConfig
{
    private new const long serialVersionUID = 1L;
    private NameValuePair[] appenderPatterns;

    public abstract string getFrameworkName();

    protected internal ALogAppenderConfig()
    {
    }

    /// <summary>
    /// Rebuilds a name-to-pattern map from appenderPatterns on every call and looks the name up in
    /// it, so each lookup pays for the whole conversion again.
    /// </summary>
    public virtual string getPatternForAppender(string name)
    {
        var appenderNameToPatternMap = NameValuePair.convertNameValuePairsToMap(appenderPatterns);
        return appenderNameToPatternMap.@get(name);
    }

    public virtual NameValuePair[] getAppenderPatterns()
    {
        return appenderPatterns;
    }

    public virtual void setAppenderPatterns(NameValuePair[] appenderPatterns)
    {
        this.appenderPatterns = appenderPatterns;
    }
}
}
