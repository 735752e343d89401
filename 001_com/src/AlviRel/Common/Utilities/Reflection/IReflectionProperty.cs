using System.Reflection;
using AlviRel.Common.Utilities.Reflectors;

namespace AlviRel.Common.Utilities.Reflection
{
    /// <summary>
    ///     Defines reflection property retrieval.
    /// </summary>
    public interface IReflectionProperty
    {
        /// <summary>Classes in inheritance path leading to the object retrieval path.</summary>
        string[] Path { get; }

        /// <summary>Flags for retrieving the property information.</summary>
        /// <see cref="BindingFlags" />
        BindingFlags BindingFlags { get; }

        /// <summary>
        /// When the name matches on more than one type in the hierarchy, selects the most derived
        /// one.
        /// </summary>
        bool ResolveMultipleWithMostDerived { get; }
    }
}
