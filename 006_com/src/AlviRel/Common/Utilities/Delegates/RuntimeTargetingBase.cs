/*
 * Caches, per instance, a delegate built for a runtime type tied to the owner passed in, and picks
 * that type in one of three ways: the owner's own type, a pre-specified type the owner must be an
 * instance of, or a type resolved from a list of runtime targets. EnsureInitialized reads the
 * cached type/delegate pair and calls Initialize only when the pair's IsRuntimeType check fails
 * for the owner. Derived classes supply the logger, the initializer callback and the
 * DefaultDelegate fallback, which is used when no type fits or the callback returns null. The pair
 * starts as a placeholder built on UninitializedType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.TypeUtils.Internal;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.Delegates
{
    /// <summary>
    /// Represents a runtime type targeting base.
    /// </summary>
    /// <typeparam name="TOwner">The target type.</typeparam>
    /// <typeparam name="TDelegate">The delegate type to initialize.</typeparam>
    public abstract partial class RuntimeTargetingBase<TOwner, TDelegate>
    {
        /// <summary>
        /// The default pre-<typeparamref name="TDelegate"/>-initialized pair. This is also restored by <see cref="Reset_ForTestingPurposes"/>.
        /// </summary>
        private static readonly TypeDelegatePair<TDelegate, TOwner> UninitializedPair = TypeDelegatePair<TDelegate, TOwner>.Create(typeof(UninitializedType), default);

        /// <summary>
        /// The logger of the current instance.
        /// </summary>
        private protected abstract ILogger Log { get; }

        /// <summary>
        /// The default delegate to use when the owner is not a runtime type.
        /// </summary>
        private protected abstract TDelegate DefaultDelegate { get; }

        /// <summary>
        /// Sets back the internal state of the current instance to its uninitialized value.
        /// </summary>
        public void Reset_ForTestingPurposes() => _runtimePair = UninitializedPair;

        /// <summary>
        /// Set only by the Type constructor; when non-null it takes precedence over _runtimeTargets
        /// in Initialize.
        /// </summary>
        private readonly Type _preSpecifiedRuntimeType;
        /// <summary>
        /// Filled only by the IEnumerable constructor; when it is empty and no pre-specified type
        /// is set, the owner's own type is used.
        /// </summary>
        private readonly List<RuntimeTarget> _runtimeTargets = new List<RuntimeTarget>();

        /// <summary>
        /// Type and delegate sit in one object, so a single reference write swaps both together.
        /// </summary>
        private TypeDelegatePair<TDelegate, TOwner> _runtimePair = UninitializedPair;

        private protected RuntimeTargetingBase(Type runtimeType) => _preSpecifiedRuntimeType = runtimeType;

        private protected RuntimeTargetingBase(IEnumerable<RuntimeTarget> runtimeTargets)
        {
            // A null sequence throws, while an empty one is accepted and behaves like no targets
            // at all.
            if (runtimeTargets == null)
            {
                throw new ArgumentNullException(nameof(runtimeTargets));
            }
            _runtimeTargets.AddRange(runtimeTargets);
        }

        /// <summary>
        /// Ensures that the delegate is initialized for the owner type.
        /// </summary>
        private protected TDelegate EnsureInitialized(TOwner owner, Func<Type, TDelegate> initializerFunc)
        {
            // Reading the field once means the check and the returned delegate come from the same
            // pair, even if another thread replaces it.
            var pair = _runtimePair;
            if (!pair.IsRuntimeType(owner))
            {
                return Initialize(owner, initializerFunc);
            }
            return pair.Delegate;
        }

        private TDelegate Initialize(TOwner owner, Func<Type, TDelegate> initializerFunc)
        {
            var ownerType = owner.GetType();

            Log.Trace($"Initializing from '{ownerType.AssemblyQualifiedName}'");

            TDelegate func;

            if (_preSpecifiedRuntimeType == null && _runtimeTargets.Count == 0)
            {
                func = initializerFunc(ownerType);
            }
            else if (_preSpecifiedRuntimeType != null)
            {
                // Example: pre-specified Base with an owner of Derived passes, so the delegate is
                // built for Base and cached under Base.
                if (_preSpecifiedRuntimeType.IsInstanceOfType(owner))
                {
                    ownerType = _preSpecifiedRuntimeType;
                    func = initializerFunc(ownerType);
                }
                else
                {
                    Log.Warn($"The owner type '{owner.GetType().AssemblyQualifiedName}' is not an instance of the pre-specified runtime type '{_preSpecifiedRuntimeType.AssemblyQualifiedName}'. Using default delegate.");
                    func = DefaultDelegate;
                }
            }
            else
            {
                var resolved = RuntimeTargetResolver.ResolveType(owner, _runtimeTargets?.Select(t => new RuntimeTargetByMarker(null, t)));
                // A resolved type that the owner is not an instance of is treated like no match.
                if (resolved == null || !resolved.ResolvedType.IsInstanceOfType(owner))
                {
                    Log.Debug($"The owner type '{owner.GetType().AssemblyQualifiedName}' could not be resolved from the specified runtime type(s). Using default delegate.");
                    // The fallback is cached under the owner's concrete type.
                    ownerType = owner.GetType();
                    func = DefaultDelegate;
                }
                else
                {
                    func = initializerFunc(resolved.ResolvedType);
                }
            }

            // A null result from the initializer is replaced so that callers always get a callable
            // delegate.
            if (func == null)
            {
                func = DefaultDelegate;
            }

            Log.Trace($"Initialized with '{ownerType.AssemblyQualifiedName}'");
            var pair = TypeDelegatePair<TDelegate, TOwner>.Create(ownerType, func);
            // The full fence keeps the writes made while building the pair from moving after the
            // store that publishes it to other threads.
            Thread.MemoryBarrier();
            _runtimePair = pair;
            return func;
        }
    }
}
