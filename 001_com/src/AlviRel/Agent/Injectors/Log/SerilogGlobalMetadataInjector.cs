/*
 * Keeps Serilog metadata properties in one map shared by all threads and copies them onto a log
 * event when asked. The base turns each key and value into a Serilog property and calls
 * AddProperty or RemoveProperty here.
 */
using System.Collections.Generic;
using AlviRel.Agent.Interceptors.Loggers.Serilog;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Log;
using com.alvirel.ee.util.collections;

namespace AlviRel.Agent.Injectors.Log;

internal class SerilogGlobalMetadataInjector : SerilogMetadataInjectorBase
{
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.loganalytics.SerilogGlobalMetadataInjector");

    /// <summary>
    /// Shared across threads; each change swaps in a new copy, so a reader keeps one snapshot.
    /// </summary>
    private static readonly CopyOnWriteMap<string, object> _logEventProperties = new CopyOnWriteMap<string, object>();
    
    public static void ApplyPropertiesToLogEvent(Marker<ILogEvent, object> logEvent)
    {
        // The snapshot is read once, so the count check and the copy use the same set even if
        // another thread changes the map.
        var properties = _logEventProperties.values();
        if (properties.Count == 0)
        {
            return;
        }
        
        Log.Debug($"Applying {properties.Count} properties to LogEvent");
        ApplyPropertiesToLogEvent(logEvent, properties);
    }

    public SerilogGlobalMetadataInjector() : base(Log)
    {
    }

    protected override void AddProperty(string key, object property)
    {
        // Putting an existing key replaces its property for all later log events.
        _logEventProperties.put(key, property);
    }

    protected override void RemoveProperty(string key)
    {
        _logEventProperties.remove(key);
    }
}
