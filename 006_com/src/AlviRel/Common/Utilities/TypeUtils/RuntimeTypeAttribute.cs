using System;

namespace AlviRel.Common.Utilities.TypeUtils;

/// <summary>
/// Tags a property, parameter or return value with the name of its runtime type (e.g. `System.Web.HttpContext, System.Web`).
/// The named type is resolved only when it is needed.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false)]
internal sealed class RuntimeTypeAttribute : Attribute
{
    public string TypeName { get; private set; }

    /// <summary>
    /// Only changes ToString output; Convert always uses TypeName.
    /// </summary>
    public string? LazyInitializer { get; set; }

    public RuntimeTypeAttribute(string typeName)
    {
        TypeName = typeName;
    }

    internal RuntimeType Convert()
    {
        // Each call parses the name again and returns a new, unresolved RuntimeType.
        return new RuntimeType((RuntimeTypeName)TypeName);
    }

    public override string ToString()
    {
        if (LazyInitializer != null)
        {
            return "Lazy(" + LazyInitializer + ")";
        }
        else
        {
            return TypeName;
        }
    }
}
