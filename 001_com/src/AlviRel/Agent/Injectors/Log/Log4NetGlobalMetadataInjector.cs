/*
 * Lets the shared injector base set and remove global log metadata in log4net's
 * GlobalContext.Properties. That object is reached through reflection on the static Properties
 * getter. Its set_Item and Remove methods are called through delegates bound by name. The object
 * is fetched once, on the first SetProperty or RemoveProperty call, and then cached. Both callers
 * skip the update when no object could be obtained.
 */
using System;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.TypeUtils;
using Delegates = AlviRel.Common.Utilities.Delegates;
using AlviRel.Log;
using System.Threading;

namespace AlviRel.Agent.Injectors.Log;

internal class Log4NetGlobalMetadataInjector : LogMetadataInjectorBase
{
    private const string Log4NetAssembly = "log4net";
    
    /// <summary>
    /// Set once the getter has run without throwing, even if it returned null. After that, every
    /// call returns the cached value, null included, without looking it up again.
    /// </summary>
    private static volatile bool _Initialized;
    private static Version SupportedMinVersion = new Version(2, 0);
    private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.loganalytics.Log4NetGlobalMetadataInjector");

    private static RuntimeType GlobalContextType = new RuntimeType($"{Log4NetAssembly}.GlobalContext, {Log4NetAssembly}");
    private static RuntimeTarget GlobalContextPropertiesTarget = new RuntimeTarget($"{Log4NetAssembly}.Util.GlobalContextProperties, {Log4NetAssembly}");

    private static Delegates.TwoParameterInstanceMethod<object, string, object> _SetContextMethod = new(GlobalContextPropertiesTarget, 
        "set_Item", typeof(string), typeof(object));

    private static Delegates.OneParameterInstanceMethod<object, string> _RemoveContextMethod = new(GlobalContextPropertiesTarget,
        "Remove", typeof(string));

    private static object _GlobalContextProperties;
    
    public Log4NetGlobalMetadataInjector() : base(Log, Log4NetAssembly, SupportedMinVersion, SetProperty, RemoveProperty)
    {
    }

    private static object GetGlobalProperties()
    {
        if (_Initialized)
        {
            return _GlobalContextProperties;
        }
        
        try
        {
            // EnsureInitialized runs the factory only while the field is null. It throws
            // InvalidOperationException when the factory returns null, which the catch below turns
            // into a null result.
            return LazyInitializer.EnsureInitialized(ref _GlobalContextProperties, () =>
            {
                try
                {
                    var gcType = GlobalContextType.GetOrResolveType();
                
                    if (gcType == null)
                    {
                        Log.Warn($"Could not find type {GlobalContextType}");
                        return null;
                    }
                
                    var propertyInfo = gcType.GetProperty("Properties", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                
                    if (propertyInfo == null)
                    {
                        Log.Warn($"Expected static property 'Properties' on {gcType}");
                        return null;
                    }

                    var getMethod = propertyInfo.GetGetMethod();

                    if (getMethod == null)
                    {
                        Log.Warn($"No getter on 'Properties' property for type {gcType}");
                        return null;
                    }

                    // The assignment is made here as well, so the null check below and the final
                    // return see the value.
                    _GlobalContextProperties = getMethod.Invoke(null, null);

                    if (_GlobalContextProperties == null)
                    {
                        Log.Warn("GlobalContext.Properties is null or could not be retrieved.");
                    }

                    _Initialized = true;
                }
                catch (Exception ex)
                {
                    // An exception leaves _Initialized false, so the next call tries the lookup
                    // again.
                    Log.Error(ex, "Failed to resolve object required to inject global metadata");
                }
                return _GlobalContextProperties;
            });
        }
        catch (InvalidOperationException)
        {
            // The factory returned null; there is nothing to cache yet.
            return null;
        }
    }

    private static void SetProperty(string key, string value)
    {
        var properties = GetGlobalProperties();

        // When no properties object is available, the key and value are dropped without logging.
        if (properties != null)
        {
            _SetContextMethod.Invoke(properties, key, value);
        }
    }

    private static void RemoveProperty(string key)
    {
        var properties = GetGlobalProperties();

        if (properties != null)
        {
            _RemoveContextMethod.Invoke(properties, key);
        }
    }
}
