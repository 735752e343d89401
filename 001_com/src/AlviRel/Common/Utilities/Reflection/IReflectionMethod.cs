using System.Reflection;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Common.Utilities.Reflection
{
    /// <summary>
    ///     Defines reflection method retrieval.
    /// </summary>
    public interface IReflectionMethod
    {
        /// <summary>Method name.</summary>
        string Name { get; }

        /// <summary>Method parameter types.</summary>
        RuntimeType[] ParameterTypes { get; }

        /// <summary>Flags for retrieving the method information.</summary>
        /// <see cref="BindingFlags"/>
        BindingFlags BindingFlags { get; }
    }
}
