/*
 * Holds string properties in two layers: a local table filled by setProperty and an optional
 * defaults table copied from the constructor argument. Only the one-argument getProperty looks at
 * the defaults, and only when the local lookup yields null.
 */
using System.Collections.Generic;

namespace AlviRel.Agent.java.util;

public class Properties
{
    private readonly Dictionary<string, string> _defaults = null;

    private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();

    public Properties()
    {
    }

    public Properties(IDictionary<string, string> javaProperties)
    {
        if (javaProperties != null)
        {
            // Copies the entries, so later changes to the caller's dictionary are not seen here.
            _defaults = new Dictionary<string, string>(javaProperties);
        }
    }

    /// <summary>
    /// Looks only at local entries; a missing key and a key set to null both yield defaultValue.
    /// Being virtual, an override also changes what the one-argument overload and setProperty see.
    /// </summary>
    public virtual string getProperty(string propName, string defaultValue)
    {
        if (_properties.TryGetValue(propName, out var localValue))
        {
            // It's (potentially) here, let me check...
            return localValue ?? defaultValue;
        }

        // Not here, falling back to defaults
        return defaultValue;
    }

    public string getProperty(string propName)
    {
        var val = getProperty(propName, null);

        // Example: with defaults {a=1} after setProperty("a", null), the local lookup gives null,
        // so "1" is returned.
        if (val == null && _defaults != null)
        {
            _defaults.TryGetValue(propName, out val);
            return val;
        }

        return val;
    }

    public string setProperty(string propName, string newValue)
    {
        // The returned old value comes from local entries only, never from the defaults.
        var oldValue = getProperty(propName, null);
        _properties[propName] = newValue;
        return oldValue;
    }
}
