/*
 * Shared base for the Serilog injectors, which differ only in where they keep properties. A set
 * call turns a string value into a Serilog scalar value inside a log event property and hands it
 * to the subclass's AddProperty; a remove call goes to RemoveProperty. Subclasses later copy the
 * stored properties onto each log event.
 */
using System;
using System.Collections.Generic;
using AlviRel.Agent.Interceptors.Loggers.Serilog;
using AlviRel.Common.Utilities.Delegates;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Log;

namespace AlviRel.Agent.Injectors.Log;

internal abstract class SerilogMetadataInjectorBase : LogMetadataInjectorBase
{
    private const string SerilogAssembly = "Serilog";
    private static Version SupportedMinVersion = new Version(2, 0);
    private static readonly MarkedOneParameterInstanceMethod<ILogEvent, object, object> AddPropertyIfAbsentMethod = new("AddPropertyIfAbsent");
    
    private readonly LazyLogger Log;

    protected abstract void AddProperty(string key, object property);

    protected abstract void RemoveProperty(string key);
    
    protected static void ApplyPropertiesToLogEvent(Marker<ILogEvent, object> logEvent, IEnumerable<object> properties)
    {
        foreach (var property in properties)
        {
            // AddPropertyIfAbsent leaves a property the event already has with the same name
            // unchanged, so the event's own values win.
            AddPropertyIfAbsentMethod.Invoke(logEvent, property);
        }
    }
    
    protected SerilogMetadataInjectorBase(LazyLogger logger) : base(logger, SerilogAssembly, SupportedMinVersion)
    {
        Log = logger;
        // The callbacks are passed here, not in the base constructor call, because instance
        // methods cannot be used in a constructor initializer.
        SetMethods(SetContextMethod, RemoveContextMethod);
    }
    
    private void SetContextMethod(string key, string value)
    {
        Log.Trace($"Creating LogEventProperty for key={key}, value={value}");
                    
        var property = SerilogReflection.CreateLogEventProperty(key, SerilogReflection.CreateScalarValue(value));

        AddProperty(key, property);
    }
    
    private void RemoveContextMethod(string key)
    {
        Log.Trace($"Removing LogEventProperty for key={key}");
        
        RemoveProperty(key);
    }
}
