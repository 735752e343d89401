/*
 * Base classes for wrappers around an owner object that is fetched through an accessor delegate
 * each time it is needed. The generic layer's protected helpers run a getter, setter or
 * nested-reflector activator against the current owner. When the owner is null, they fall back to
 * a default value or Reflector.Null, and the emitted property accessors rely on this.
 */
#pragma warning disable CS1591
using System;
using AlviRel.Common.Utilities.Delegates;
using AlviRel.Common.Utilities.Reflection.Internal;

namespace AlviRel.Common.Utilities.Reflection
{
    /// <summary>
    /// Base class for all non-generic Wrappers.
    /// </summary>
    public abstract class RuntimeObjectWrapper
    {
        public Type RuntimeType { get; protected set; }

        protected RuntimeObjectWrapper()
        {
        }
    }

    /// <summary>
    /// Base class for all generic wrappers.
    /// </summary>
    public abstract class RuntimeObjectWrapper<TOwner> : RuntimeObjectWrapper
        where TOwner : class
    {
        /// <summary>
        /// Calls the accessor on every read, so a changed owner shows at once. Initialize must run
        /// first; otherwise the null delegate throws NullReferenceException.
        /// </summary>
        public TOwner Object => _ownerFunc();

        private Accessor<TOwner> _ownerFunc;

        internal void Initialize(Type runtimeType, Accessor<TOwner> ownerFunc)
        {
            RuntimeType = runtimeType;
            _ownerFunc = ownerFunc;
        }

        /// <summary>
        /// The delegate arrives by ref so that emitted code can pass a static field's address.
        /// </summary>
        protected TRet GetPropertyValue<TRet>(ref SafeGetter<TRet, TOwner> propertyDelegate)
        {
            var owner = Object;
            if (owner == null) return default(TRet);
            return propertyDelegate.Invoke(owner);
        }

        protected void SetPropertyValue<TVal>(ref SafeSetter<TOwner, TVal> propertyDelegate, TVal value)
        {
            var owner = Object;
            if (owner == null) return;
            propertyDelegate.Invoke(owner, value);
        }

        protected Reflector<TRetOwner, TRet> GetInnerReflector<TRetOwner, TRet>(ref SafeGetter<TRetOwner, TOwner> propertyDelegate, ref ReflectorActivator<TRetOwner, TRet> activator)
            where TRetOwner : class
            where TRet : class
        {
            var owner = Object;
            if (owner == null) return Reflector<TRetOwner, TRet>.Null;
            var child = propertyDelegate.Invoke(owner);
            if (child == null) return Reflector<TRetOwner, TRet>.Null;
            return activator.New(child);
        }
    }

    public abstract class RuntimeObjectWrapper<TOwner, TWrapper> : RuntimeObjectWrapper<TOwner>
        where TOwner : class
        where TWrapper : class
    {
        protected static TRet GetDefault<TRet>() => default(TRet);
    }
}
