/*
 * Describes a property reached through a path of member names, with binding flags and a
 * ResolveMultipleWithMostDerived switch.
 */
using System.Reflection;

// ReSharper disable once CheckNamespace
namespace AlviRel.Common.Utilities.Reflection
{
    public interface IReflectionProperty
    {
        string[] Path { get; }
        BindingFlags BindingFlags { get; }
        bool ResolveMultipleWithMostDerived { get; }
    }
}
