/*
 * Lets derived setters write a value through a chain of member names on owners whose concrete type
 * is only known at runtime. Every constructor stores the chain and binding flags and passes a
 * runtime type or targets on to RuntimeTargetingBase. InvokeInternal skips null owners, asks the
 * base's EnsureInitialized for a delegate with BuildDelegate as the factory, and calls it.
 * SafeSetterFactory turns the stored chain and flags into that delegate, and a shared no-op
 * delegate is offered to the base as its default.
 */
using static AlviRel.Common.Utilities.Injection.DynamicMethodUtils;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.TypeUtils.Internal;
using AlviRel.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using AlviRel.Common.Utilities.Delegates.Internal;

namespace AlviRel.Common.Utilities.Delegates
{
    public abstract class SetterBase<TOwner, TValue> : RuntimeTargetingBase<TOwner, SafeSetterDelegate<TOwner, TValue>>
        where TOwner : class
    {
        /// <summary>
        /// Member names followed in order to reach what is set; the array is stored as given, not
        /// copied, so the caller's array is shared.
        /// </summary>
        private readonly string[] _propertyChain;
        private readonly System.Reflection.BindingFlags _bindingFlags;

        private protected SetterBase(Type runtimeType, string[] propertyChain, System.Reflection.BindingFlags bindingFlags)
            : base(runtimeType)
        {
            _propertyChain = propertyChain;
            _bindingFlags = bindingFlags;
        }

        private SetterBase(string[] propertyChain, System.Reflection.BindingFlags bindingFlags, IEnumerable<RuntimeTarget> runtimeTargets)
            : base(runtimeTargets)
        {
            _propertyChain = propertyChain;
            _bindingFlags = bindingFlags;
        }

        /// <summary>
        /// A null target throws here, before the one-element array is built and reaches the base
        /// constructor.
        /// </summary>
        private protected SetterBase(RuntimeTarget runtimeTarget, string[] propertyChain, System.Reflection.BindingFlags bindingFlags) 
            : this(propertyChain, bindingFlags, new[] { runtimeTarget ?? throw new ArgumentNullException(nameof(runtimeTarget)) })
        {
        }

        private protected SetterBase(IEnumerable<RuntimeTarget> runtimeTargets, string[] propertyChain, System.Reflection.BindingFlags bindingFlags) 
            : this(propertyChain, bindingFlags, runtimeTargets)
        {
        }

        /// <summary>
        /// Marker entries are projected to their Target, so the markers themselves are not kept.
        /// </summary>
        private protected SetterBase(IEnumerable<RuntimeTargetByMarker> runtimeTargets, string[] propertyChain, System.Reflection.BindingFlags bindingFlags) 
            : this(propertyChain, bindingFlags, runtimeTargets.Select(kvp => kvp.Target))
        {
        }

        /// <summary>
        /// The length check runs only after the chained constructors finish; any path that is not
        /// exactly one name, such as a two-step path, throws ArgumentException.
        /// </summary>
        private protected SetterBase(IEnumerable<RuntimeTargetByMarker> runtimeTargets, IReflectionProperty property) 
            : this(property.Path, property.BindingFlags, runtimeTargets.Select(kvp => kvp.Target))
        {
            if (property.Path.Length != 1)
                throw new ArgumentException($"{nameof(MarkedSetter<object, object>)} only works with direct properties, no property paths.", nameof(property.Path));
        }

        private protected override ILogger Log => SetterLogger.Log;

        /// <summary>
        /// One instance per closed TOwner/TValue pair, shared by every setter of that pair; it
        /// ignores both arguments.
        /// </summary>
        private static readonly SafeSetterDelegate<TOwner, TValue> _DefaultDelegate = new SafeSetterDelegate<TOwner, TValue>((owner, value) => { });
        private protected override SafeSetterDelegate<TOwner, TValue> DefaultDelegate => _DefaultDelegate;

        private SafeSetterDelegate<TOwner, TValue> BuildDelegate(Type runtimeType) =>
            SafeSetterFactory.Build<TOwner, TValue>(runtimeType, _propertyChain, _bindingFlags);

        private protected void InvokeInternal(TOwner owner, TValue value)
        {
            // A null owner is a silent no-op: no delegate is requested and nothing is written.
            if (owner is null)
                return;

            var fieldDelegate = EnsureInitialized(owner, BuildDelegate);
            fieldDelegate.Call(owner, value);
        }
    }
}
