/*
 * Supplies base classes for delegates built through reflection. DelegateBase checks a fixed
 * parameter count and turns its RuntimeType list into Type objects once. GetterBase reads a value
 * from an owner through a getter delegate built for the owner's runtime type. GetterBase stores
 * the property chain, the most-derived flag and the binding flags, and hands them to
 * SafeGetterFactory.Build when its base asks for a delegate. It also supplies a default delegate
 * that yields default(TRetVal). Each getter family logs through its own static LazyLogger holder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.Delegates
{
    public abstract class DelegateBase
    {
        #region Private Members

        /// <summary>
        /// Declared parameter types, fixed at construction; its length is the count that every call
        /// to GetOrResolveParameterTypes must match.
        /// </summary>
        private readonly RuntimeType[] _paramTypes;

        /// <summary>
        /// Filled once by GetOrResolveParameterTypes and then reused; it stays null until the first
        /// call that passes the count check.
        /// </summary>
        private Type[] _resolvedParamTypes;

        #endregion

        #region Constructors

        /// <summary>
        /// Rejects a null array and any length other than paramCount; for example, paramCount 2
        /// with three types throws ArgumentOutOfRangeException. The array is stored as given.
        /// </summary>
        protected DelegateBase(int paramCount, RuntimeType[] paramTypes)
        {
            if (paramTypes == null)
            {
                throw new ArgumentNullException(nameof(paramTypes));
            }

            if (paramTypes.Length != paramCount)
            {
                throw new ArgumentOutOfRangeException($"'{nameof(paramTypes)}' has to be of length {paramCount}");
            }

            _paramTypes = paramTypes;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Only the number of paramValues is checked. The values themselves are never inspected and
        /// do not affect the resolved types, so every call returns the same array.
        /// </summary>
        protected Type[] GetOrResolveParameterTypes(params object[] paramValues)
        {
            if (paramValues == null)
            {
                throw new ArgumentNullException(nameof(paramValues));
            }

            if (paramValues.Length != _paramTypes.Length)
            {
                throw new ArgumentException(
                    $"Number of parameters in {nameof(paramValues)} ({paramValues.Length}) does not match expected parameter count of {_paramTypes.Length}");
            }

            // LazyInitializer may run the resolver on several threads at once, but only the first
            // result is kept in _resolvedParamTypes and returned to all of them.
            return LazyInitializer.EnsureInitialized(ref _resolvedParamTypes, () =>
            {
                var types = new Type[_paramTypes.Length];
                for (var i = 0; i < _paramTypes.Length; i++)
                {
                    types[i] = _paramTypes[i].GetOrResolveType();
                }

                return types;
            });
        }

        #endregion
    }

    internal static class GetterLogger
    {
        internal static readonly LazyLogger Log = new LazyLogger("AlviRel.Utils.Delegates.Getter");
    }

    /// <summary>
    /// Reads a TRetVal from an owner by following _propertyChain, using a getter delegate produced
    /// for the owner's runtime type.
    /// </summary>
    public abstract class GetterBase<TRetVal, TOwner> : RuntimeTargetingBase<TOwner,
        Injection.DynamicMethodUtils.SafeGetterDelegate<TRetVal, TOwner>> where TOwner : class
    {
        #region Private Members

        private readonly string[] _propertyChain;
        private readonly bool _resolveMultipleWithMostDerived;
        private readonly BindingFlags _bindingFlags;

        #endregion

        #region Constructors

        protected GetterBase(Type runtimeType, string[] propertyChain,
            bool resolveMultipleWithMostDerived, BindingFlags bindingFlags
        ) : base(runtimeType)
        {
            _propertyChain = propertyChain;
            _resolveMultipleWithMostDerived = resolveMultipleWithMostDerived;
            _bindingFlags = bindingFlags;
        }

        private GetterBase(string[] propertyChain, bool resolveMultipleWithMostDerived,
            BindingFlags bindingFlags, IEnumerable<RuntimeTarget> runtimeTargets
        ) : base(runtimeTargets)
        {
            _propertyChain = propertyChain;
            _resolveMultipleWithMostDerived = resolveMultipleWithMostDerived;
            _bindingFlags = bindingFlags;
        }

        /// <summary>
        /// A null target throws here instead of reaching the base as a one-element array holding
        /// null.
        /// </summary>
        protected GetterBase(RuntimeTarget runtimeTarget, string[] propertyChain,
            bool resolveMultipleWithMostDerived, BindingFlags bindingFlags
        ) : this(propertyChain, resolveMultipleWithMostDerived, bindingFlags,
            new[] {runtimeTarget ?? throw new ArgumentNullException(nameof(runtimeTarget))})
        {
        }

        protected GetterBase(IEnumerable<RuntimeTarget> runtimeTargets, string[] propertyChain,
            bool resolveMultipleWithMostDerived, BindingFlags bindingFlags
        ) : this(propertyChain, resolveMultipleWithMostDerived, bindingFlags, runtimeTargets)
        {
        }

        protected GetterBase(
            IEnumerable<RuntimeTarget> runtimeTargets,
            Reflection.IReflectionProperty property
        ) : this(property.Path, property.ResolveMultipleWithMostDerived, property.BindingFlags, runtimeTargets)
        {
        }

        /// <summary>
        /// Select is lazy, so each RuntimeTargetByMarker's Target is read whenever the base
        /// enumerates the sequence, not at this point.
        /// </summary>
        private protected GetterBase(IEnumerable<TypeUtils.Internal.RuntimeTargetByMarker> runtimeTargets, string[] propertyChain,
            bool resolveMultipleWithMostDerived, BindingFlags bindingFlags
        ) : this(propertyChain, resolveMultipleWithMostDerived, bindingFlags,
            runtimeTargets.Select(kvp => kvp.Target))
        {
        }

        private protected GetterBase(
            IEnumerable<TypeUtils.Internal.RuntimeTargetByMarker> runtimeTargets,
            Reflection.IReflectionProperty property
        ) : this(property.Path, property.ResolveMultipleWithMostDerived, property.BindingFlags,
            runtimeTargets.Select(kvp => kvp.Target))
        {
        }

        #endregion

        #region RuntimeTargetingBase Members

        private protected override ILogger Log => GetterLogger.Log;

        private protected override Injection.DynamicMethodUtils.SafeGetterDelegate<TRetVal, TOwner> DefaultDelegate =>
            _DefaultDelegate;

        /// <summary>
        /// Static, so one instance is shared by every getter with the same TRetVal and TOwner; it
        /// ignores the owner and returns default(TRetVal).
        /// </summary>
        private static Injection.DynamicMethodUtils.SafeGetterDelegate<TRetVal, TOwner> _DefaultDelegate =
            new Injection.DynamicMethodUtils.SafeGetterDelegate<TRetVal, TOwner>((owner) => default(TRetVal));

        #endregion

        #region Private Methods

        /// <summary>
        /// Passed to EnsureInitialized as the factory for a given runtime type; the chain, flag and
        /// binding flags set at construction are its only other inputs.
        /// </summary>
        private Injection.DynamicMethodUtils.SafeGetterDelegate<TRetVal, TOwner> BuildDelegate(
            Type runtimeType)
        {
            return Internal.SafeGetterFactory.Build<TRetVal, TOwner>(runtimeType, _propertyChain,
                _resolveMultipleWithMostDerived, _bindingFlags);
        }

        #endregion

        #region Protected Methods

        private protected TRetVal InvokeInternal(TOwner owner)
        {
            // A null owner returns default before any delegate lookup or build.
            if (owner == null)
            {
                return default;
            }

            return EnsureInitialized(owner, BuildDelegate).Call(owner);
        }

        #endregion
    }

    internal static class InstanceMethodLogger
    {
        internal static readonly LazyLogger Log = new LazyLogger("AlviRel.Utils.Delegates.InstanceMethod");
    }
}
