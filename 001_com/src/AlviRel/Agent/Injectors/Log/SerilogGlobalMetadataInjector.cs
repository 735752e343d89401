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
    /// Plain Dictionary with no locking, shared across threads.
    /// </summary>
    private static Dictionary<string, object> _logEventProperties;
    
    public static void ApplyPropertiesToLogEvent(Marker<ILogEvent, object> logEvent)
    {
        if (_logEventProperties == null || _logEventProperties.Count == 0)
        {
            return;
        }
        
        Log.Debug($"Applying {_logEventProperties.Count} properties to LogEvent");
        ApplyPropertiesToLogEvent(logEvent, _logEventProperties.Values);
    }

    public SerilogGlobalMetadataInjector() : base(Log)
    {
    }

    protected override void AddProperty(string key, object property)
    {
        // Created lazily, so ApplyPropertiesToLogEvent returns early until the first property is
        // set.
        _logEventProperties ??= new Dictionary<string, object>();
                
        _logEventProperties[key] = property;
    }

    protected override void RemoveProperty(string key)
    {
        if (_logEventProperties != null && _logEventProperties.ContainsKey(key))
        {
            _logEventProperties.Remove(key);
        }
    }
}
