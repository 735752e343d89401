/*
 * Attribute placed on an interface, possibly more than once, that carries one Type stored as
 * given, including null.
 */
using System;

namespace AlviRel.Common.Utilities.TypeUtils
{
    [AttributeUsage(AttributeTargets.Interface, AllowMultiple = true)]
    sealed class RuntimeTargetIncludeAttribute : Attribute
    {
        public Type IncludeType { get; }

        public RuntimeTargetIncludeAttribute(Type includeType)
        {
            IncludeType = includeType;
        }
    }
}
