/*
 * Describes a method to look up by reflection: its name, the runtime types of its parameters and
 * its binding flags.
 */
using AlviRel.Common.Utilities.TypeUtils;
using System.Reflection;

// ReSharper disable once CheckNamespace
namespace AlviRel.Common.Utilities.Reflection
{
    public interface IReflectionMethod
    {
        string Name { get; }
        TypeUtils.RuntimeType[] ParameterTypes { get; }
        BindingFlags BindingFlags { get; }
    }
}
