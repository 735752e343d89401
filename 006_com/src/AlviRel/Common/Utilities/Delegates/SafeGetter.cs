using System;
using System.Reflection;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Common.Utilities.Delegates
{
    /// <summary>
    /// Reads a property chain from an owner given as object, found by name on its runtime type.
    /// </summary>
    public sealed class SafeGetter<TRetValue> : GetterBase<TRetValue, object>
    {
        private const BindingFlags DefaultFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public SafeGetter(RuntimeTarget runtimeTarget, string property, bool resolveMultipleWithMostDerived = false, BindingFlags bindingFlags = DefaultFlags)
            : base(runtimeTarget, new[] { property }, resolveMultipleWithMostDerived, bindingFlags)
        {
        }

        public SafeGetter(RuntimeTarget runtimeTarget, string[] propertyChain, bool resolveMultipleWithMostDerived = false, BindingFlags bindingFlags = DefaultFlags)
            : base(runtimeTarget, propertyChain, resolveMultipleWithMostDerived, bindingFlags)
        {
        }

        /// <summary>
        /// Returns the default value when the owner is null or the chain cannot be read.
        /// </summary>
        public TRetValue Invoke(object owner)
        {
            return InvokeInternal(owner);
        }
    }
}
