using System;
using System.Reflection;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Common.Utilities.Delegates
{
    /// <summary>
    /// Reads a property chain from an owner whose real type is known only at run time. Without a
    /// type or target the chain is resolved on the owner's own type.
    /// </summary>
    public sealed class SafeGetter<TRetValue, TOwner> : GetterBase<TRetValue, TOwner> where TOwner : class
    {
        private const BindingFlags DefaultFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public SafeGetter(params string[] propertyChain)
            : base((Type)null, propertyChain, false, DefaultFlags)
        {
        }

        public SafeGetter(string[] propertyChain, bool resolveMultipleWithMostDerived)
            : base((Type)null, propertyChain, resolveMultipleWithMostDerived, DefaultFlags)
        {
        }

        /// <summary>
        /// Used by the reflector builder, which creates its getters by reflection with these
        /// arguments.
        /// </summary>
        public SafeGetter(Type runtimeType, string[] propertyChain, bool resolveMultipleWithMostDerived, BindingFlags bindingFlags)
            : base(runtimeType, propertyChain, resolveMultipleWithMostDerived, bindingFlags)
        {
        }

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
        public TRetValue Invoke(TOwner owner)
        {
            return InvokeInternal(owner);
        }
    }
}
