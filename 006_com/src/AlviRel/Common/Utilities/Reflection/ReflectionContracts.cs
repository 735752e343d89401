/*
 * Contracts describing reflected members: a method by name, parameter types and binding flags, a
 * property by member path, flags and a most-derived choice, plus the ReflectorType options.
 */
using System.Reflection;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Common.Utilities.Reflection
{
    public interface IReflectionMethod
    {
        string Name { get; }

        RuntimeType[] ParameterTypes { get; }

        BindingFlags BindingFlags { get; }
    }

    public interface IReflectionProperty
    {
        string[] Path { get; }

        BindingFlags BindingFlags { get; }

        bool ResolveMultipleWithMostDerived { get; }
    }

    public enum ReflectorType
    {
        Default = 0,
        Strong = 1,
        Weak = 2,
    }
}
