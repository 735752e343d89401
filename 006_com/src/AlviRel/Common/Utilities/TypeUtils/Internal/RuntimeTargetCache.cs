/*
 * Gathers the runtime targets declared for a marker type and turns the marker's members into
 * reflection descriptors. ResolveRuntimeTargets starts at TMarker and follows RuntimeTargetInclude
 * attributes to reach every included type. It then records one entry for each RuntimeTarget
 * attribute on those types, and keeps the list in a static field. Because static fields of a
 * generic class belong to each closed type, every TMarker gets its own cache and MarkerType.
 * ResolveMethod and ResolveProperty look up a public instance member on the marker. They take its
 * reflection attribute and fill in any missing name, parameter types or path from the member
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.TypeUtils.Internal;

/// <summary>
/// Marker is the examined type that carried the attribute, which can be an included type rather
/// than TMarker itself.
/// </summary>
internal struct RuntimeTargetByMarker
{
    public Type Marker { get; set; }

    public RuntimeTarget Target { get; set; }

    public RuntimeTargetByMarker(Type marker, RuntimeTarget target)
    {
        Marker = marker;
        Target = target;
    }
}

/// <summary>
/// Not to be directly consumed by anything but <see cref="RuntimeTargetCache{T}" />.
/// </summary>
internal class RuntimeTargetCache
{
    /// <summary>
    /// Because this logger is declared in the non-generic base, all TMarker instantiations share
    /// one logger instead of getting one per closed generic type.
    /// </summary>
    protected static readonly LazyLogger Log = new("AlviRel.Utils.TypeUtils.RuntimeTargetCache");
}

internal class RuntimeTargetCache<TMarker> : RuntimeTargetCache
{
    private static Type MarkerType = typeof(TMarker);

    /// <summary>
    /// As we are resolving runtime type targets, we populate this list for the next time we have to look them up again.
    /// </summary>
    private static volatile List<RuntimeTargetByMarker>? _Targets;

    /// <summary>
    /// Reset the cache, inside unit tests this should be called before the first call method on this class
    /// since there is no guarantee of which test would be called.
    /// </summary>
    internal static void ResetCache()
    {
        // Once the field is null, the next ResolveRuntimeTargets call walks the attributes again
        // and stores a new list.
        _Targets = null;
    }

    /// <summary>
    /// Use reflection to search for hooks starting at the marker interface.
    /// </summary>
    public static IList<RuntimeTargetByMarker> ResolveRuntimeTargets()
    {
        // The list is cached even when it is empty, so the walk and its warning happen only once
        // per TMarker until ResetCache is called.
        if (_Targets != null)
        {
            return _Targets;
        }

        var markerType = typeof(TMarker);

        var examined = new HashSet<Type>();
        // This is a worklist: each pass takes one pending type, marks it examined and queues the
        // types it includes, so the loop ends when no included types remain.
        var typesPendingExamination = new HashSet<Type> { markerType };

        while (typesPendingExamination.Any())
        {
            var type = typesPendingExamination.First();
            typesPendingExamination.Remove(type);

            examined.Add(type);

            var includes = type.GetCustomAttributes<RuntimeTargetIncludeAttribute>(inherit: false);
            var includeTypes = includes.Select(t => t.IncludeType);
            foreach (var includeType in includeTypes)
            {
                // An include must extend or implement the type that names it. For example, if IA
                // carries an include of IB, then IB must derive from IA, or the whole resolution
                // throws.
                if (!type.IsAssignableFrom(includeType))
                {
                    throw new InvalidOperationException(string.Format("Included type ${0} is not assignable from ${1} that includes it.", includeType, type));
                }

                typesPendingExamination.Add(includeType);
            }
        }

        // With inherit: false, only attributes declared directly on each examined type count. A
        // type with two RuntimeTarget attributes yields two entries.
        var typesWithRuntimeTargetAttributes = from type in examined
                                               from target in type.GetCustomAttributes<RuntimeTargetAttribute>(inherit: false)
                                               select new { type, target };

        var result = new List<RuntimeTargetByMarker>();

        foreach (var attribute in typesWithRuntimeTargetAttributes)
        {
            result.Add(new RuntimeTargetByMarker(attribute.type, attribute.target.Convert()));
        }

        if (result.Count == 0)
        {
            Log.Warn($"Could not find RuntimeTargetAttribute on type {markerType.FullName}");
        }

        _Targets = result;

        return result;
    }

    public static IReflectionMethod ResolveMethod(string methodName)
    {
        var methodInfo = GetMethodInfo(methodName);

        // A method without ReflectionMethodAttribute still resolves, as a new attribute named
        // after the method.
        var attribute = Attribute.GetCustomAttribute(methodInfo, typeof(ReflectionMethodAttribute));
        if (attribute is not ReflectionMethodAttribute method)
        {
            method = new ReflectionMethodAttribute(methodName);
        }

        if (method.Name is null)
        {
            method.Name = methodName;
        }

        // When the attribute gives no parameter types, they come from the method's own parameters,
        // in declaration order.
        if (method.ParameterTypes is null)
        {
            method.ParameterTypes = ResolveParameterTypesFromMethod(methodInfo);
        }

        return method;
    }

    private static RuntimeType[] ResolveParameterTypesFromMethod(System.Reflection.MethodInfo methodInfo)
    {
        var parameterTypes = new List<RuntimeType>();

        foreach (var parameter in methodInfo.GetParameters())
        {
            // A RuntimeType attribute on a parameter overrides its declared CLR type with the
            // named runtime type. That name is only resolved when it is later used.
            var attribute = Attribute.GetCustomAttribute(parameter, typeof(RuntimeTypeAttribute));
            if (attribute is RuntimeTypeAttribute type)
            {
                parameterTypes.Add(type.Convert());
            }
            else
            {
                parameterTypes.Add(new RuntimeType(parameter.ParameterType));
            }
        }

        return parameterTypes.ToArray();
    }

    public static IReflectionProperty ResolveProperty(string propertyName)
    {
        var propertyInfo = GetPropertyInfo(propertyName);

        var attribute = Attribute.GetCustomAttribute(propertyInfo, typeof(ReflectionPropertyAttribute));
        // The property's attribute is used only when it sets Path. Otherwise the path is a single
        // element, the property's own name, so a property called Items maps to the path ["Items"].
        if (attribute is ReflectionPropertyAttribute { Path: not null } property)
        {
            return property;
        }

        return new ReflectionPropertyAttribute()
        {
            Path = new string[]
            {
                propertyName,
            }
        };
    }

    private static System.Reflection.PropertyInfo GetPropertyInfo(string propertyName)
    {
        // Only public instance members of MarkerType are searched. An unknown name becomes an
        // ArgumentException that names the marker type.
        var propertyInfo = MarkerType.GetProperty(propertyName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
        if (propertyInfo is null)
        {
            throw new ArgumentException("Property " + propertyName + " was not found on TMarker marker interface " + MarkerType.FullName + ".");
        }

        return propertyInfo;
    }

    private static System.Reflection.MethodInfo GetMethodInfo(string methodName)
    {
        // Type.GetMethod with only a name and flags throws AmbiguousMatchException when the marker
        // has overloads with that name.
        var methodInfo = MarkerType.GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
        if (methodInfo is null)
        {
            throw new ArgumentException("Method " + methodName + " was not found on TMarker marker interface " + MarkerType.FullName + ".");
        }

        return methodInfo;
    }
}
