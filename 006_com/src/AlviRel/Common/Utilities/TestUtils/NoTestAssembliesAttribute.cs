using System;

namespace AlviRel.Common.Utilities.TestUtils
{
    /// <summary>
    /// Indicates that Reflector that uses this runtime target class should not
    /// be validated by <see cref="ReflectorTestRunner"/>.
    ///
    /// Avoid using this attribute in your reflector.
    /// </summary>
    /// <remarks>
    /// This could lead to improper branches inside reflector dependent on version or conflicts
    /// on fields with the same names in different versions of dependency assembly.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = false)]
    [Obsolete("Avoid using this attribute; make sure runtime target definition is correct for your reflector and it is compatible with the reflector tests")]
    internal sealed class NoTestAssembliesAttribute : Attribute
    {
        /// <summary>
        /// Marking an interface with this skips the reflector test validation for it, and the
        /// Obsolete flag warns at each use.
        /// </summary>
        public NoTestAssembliesAttribute()
        {
        }
    }
}
