using System.Collections.Generic;
using AlviRel.Agent.Interceptors.Loggers.Serilog;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Log;

namespace AlviRel.Agent.Injectors.Log;

/// <summary>
/// Keeps Serilog properties in one static dictionary shared by all threads, applied to each
/// intercepted log event.
/// </summary>
internal class SerilogGlobalMetadataInjector : SerilogMetadataInjectorBase
{
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.loganalytics.SerilogGlobalMetadataInjector");

    /// <summary>
    /// Dictionary shared across threads; replaced as a whole under a lock on each change, never modified in place.
    /// </summary>
    private static volatile Dictionary<string, object> _logEventProperties;

    private static readonly object PropertiesLock = new object();
    
    public static void ApplyPropertiesToLogEvent(Marker<ILogEvent, object> logEvent)
    {
        var properties = _logEventProperties;
        if (properties == null || properties.Count == 0)
        {
            return;
        }
        
        Log.Debug($"Applying {properties.Count} properties to LogEvent");
        ApplyPropertiesToLogEvent(logEvent, properties.Values);
    }

    public SerilogGlobalMetadataInjector() : base(Log)
    {
    }

    protected override void AddProperty(string key, object property)
    {
        // Created lazily, so ApplyPropertiesToLogEvent returns early until the first property is
        // set.
        lock (PropertiesLock)
        {
            var properties = _logEventProperties == null
                ? new Dictionary<string, object>()
                : new Dictionary<string, object>(_logEventProperties);
                
            properties[key] = property;
            _logEventProperties = properties;
        }
    }

    protected override void RemoveProperty(string key)
    {
        lock (PropertiesLock)
        {
            if (_logEventProperties != null && _logEventProperties.ContainsKey(key))
            {
                var properties = new Dictionary<string, object>(_logEventProperties);
                properties.Remove(key);
                _logEventProperties = properties;
            }
        }
    }
}
