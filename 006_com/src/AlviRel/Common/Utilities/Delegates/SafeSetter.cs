using System;
using System.Reflection;

namespace AlviRel.Common.Utilities.Delegates
{
    /// <summary>
    /// Assigns a value along a property chain on an owner whose real type is known only at run
    /// time.
    /// </summary>
    public sealed class SafeSetter<TOwner, TValue> : SetterBase<TOwner, TValue> where TOwner : class
    {
        /// <summary>
        /// Used by the reflector builder, which creates its setters by reflection with these
        /// arguments.
        /// </summary>
        public SafeSetter(Type runtimeType, string[] propertyChain, BindingFlags bindingFlags)
            : base(runtimeType, propertyChain, bindingFlags)
        {
        }

        /// <summary>
        /// A null owner or a chain that cannot be written drops the value.
        /// </summary>
        public void Invoke(TOwner owner, TValue value)
        {
            InvokeInternal(owner, value);
        }
    }
}
