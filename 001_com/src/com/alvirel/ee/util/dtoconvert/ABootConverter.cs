namespace com.alvirel.ee.util.dtoconvert;

using System;
using csspecific.collections;
using enums;

public abstract class ABootConverter
{
    /// <summary>
    /// Keys each value by its ToString name, so converting between enums works only through members
    /// with the same names.
    /// </summary>
    protected internal static ADMap<string, T?> createMapFromEnum<T>(T?[] arrayOfValues) where T : struct
    {
        var enumClazz = typeof(T);
        if (!enumClazz.IsEnum)
        {
            throw new ArgumentException("EnumHelper called on non-enum: " + enumClazz);
        }

        // Duplicate names are put one over the other, and the later value is the one kept.
        ADMap<string, T?> theMap = new ADHashMap<string, T?>(arrayOfValues.Length);
        foreach (var value in arrayOfValues)
        {
            theMap.put(value.ToString(), value);
        }
        return theMap;
    }

    /// <summary>
    /// Converts using strings. originalEnum, and the return value from return value map are assumed to have the same enough number </summary>
    /// <param name="originalEnum"> not null this is the original value we wish to convert </param>
    /// <param name="returnValueMap"> not null - a map with original enum values as keys and the return values as values </param>
    /// <returns> the value from the map or null if originalenum is null. if the key is missing from the map null is returned </returns>
    ///                                  <exception cref="ArgumentException">if T is not an enum</exception>
    protected internal static T? convertGeneric<T, U>(U? originalEnum, ADMap<string, T?> returnValueMap) where T : struct where U : struct
    {
        return convertGeneric<T, U>(originalEnum, returnValueMap, null);
    }

    /// <summary>
    /// Converts using strings. originalEnum, and the return value from return value map are assumed to have the same enough number </summary>
    /// <param name="originalEnum"> not null this is the original value we wish to convert </param>
    /// <param name="returnValueMap"> not null - a map with original enum values as keys and the return values as values </param>
    /// <param name="undefinedValue">
    /// the value to return in case the original enum is not found in in the return value map </param>
    /// <returns> the value from the map or null if originalenum is null. if the key is missing from the map the undefined value is returned </returns>
    ///                                  <exception cref="ArgumentException">if T is not an enum</exception>
    protected internal static T? convertGeneric<T, U>(U? originalEnum, ADMap<string, T?> returnValueMap, T? undefinedValue) where T : struct where U : struct
    {
        var enumClazz = typeof(T);
        if (!enumClazz.IsEnum)
        {
            throw new ArgumentException("EnumHelper called on non-enum: " + enumClazz);
        }

        // A null input gives null, not undefinedValue; only a name missing from the map falls back
        // to undefinedValue.
        if (originalEnum != null)
        {
            // Looks up by member name, e.g. a source value named FOO maps to whichever target
            // member is also named FOO.
            var res = returnValueMap.@get(originalEnum.ToString());
            return res == null ? undefinedValue : res;
        }
        else
        {
            return default(T?);
        }
    }
}
