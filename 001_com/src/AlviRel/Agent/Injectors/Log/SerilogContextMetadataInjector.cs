/*
 * Keeps Serilog metadata properties per thread and copies them onto a log event when asked. The
 * base turns each key and value into a Serilog property and calls AddProperty or RemoveProperty
 * here. Each thread sees only the properties it added itself.
 */
using System;
using System.Collections.Generic;
using AlviRel.Agent.Interceptors.Loggers.Serilog;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Log;

namespace AlviRel.Agent.Injectors.Log;

internal class SerilogContextMetadataInjector : SerilogMetadataInjectorBase
{
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.loganalytics.SerilogContextMetadataInjector");

    /// <summary>
    /// A thread-static field starts as null on every thread, so it is created on the first
    /// AddProperty call in each thread.
    /// </summary>
    [ThreadStatic] 
    private static Dictionary<string, object> _logEventProperties;
    
    public static void ApplyPropertiesToLogEvent(Marker<ILogEvent, object> logEvent)
    {
        // A thread that never added a property, or removed all of them, leaves the event
        // untouched.
        if (_logEventProperties == null || _logEventProperties.Count == 0)
        {
            return;
        }
        
        Log.Debug($"Applying {_logEventProperties.Count} properties to LogEvent");
        ApplyPropertiesToLogEvent(logEvent, _logEventProperties.Values);
    }

    public SerilogContextMetadataInjector() : base(Log)
    {
    }

    protected override void AddProperty(string key, object property)
    {
        _logEventProperties ??= new Dictionary<string, object>();
                
        // Adding the same key again replaces the earlier property.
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
