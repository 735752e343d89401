using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.TypeUtils.Internal;
namespace AlviRel.Common.Utilities.Reflection
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Linq;
    using AlviRel.Log;

    /// <summary>
    /// Represents a factory instance that can be used to create wrapper objects around a
    /// specific type of underlying objects. The factory can be configured by
    /// specifying which reflector type to use, defaulting to the configured dynamic reflection
    /// config default.
    /// </summary>
    /// <typeparam name="TOwner">Type being wrapped by the wrapper interface.</typeparam>
    /// <typeparam name="TWrapper">Interface used to reflect on the underlying type.</typeparam>
    public sealed class ReflectorActivator<TOwner, TWrapper> where TOwner : class where TWrapper : class
    {
        /// <summary>
        /// Logger instance used for logging.
        /// </summary>
        private static readonly LazyLogger Log =
           new LazyLogger("AlviRel.Utils.Reflection.ReflectorActivator");

        /// <summary>
        /// Provides the reflector type to create wrapping Reflector objects as.
        /// This allows delayed configuration of the reflectors. However, because runtime
        /// type is resolved up-front, the function should never change the return value
        /// if the reflector has already been created as that will throw a runtime
        /// exception during the construction of the reflector.
        /// </summary>
        private Func<ReflectorType> _reflectorTypeFunc;

        /// <summary>
        /// Used to indicate the type wasn't initialized.
        /// </summary>
        private sealed class UninitializedType
        {
        }

        /// <summary>
        /// Represents an uninitialized type/delegate pair as a shared instance.
        /// </summary>
        private static readonly TypeDelegatePair<Constructor<TOwner, TWrapper>, TOwner> UninitializedPair =
            TypeDelegatePair<Constructor<TOwner, TWrapper>, TOwner>.Create(typeof(UninitializedType), null);

        /// <summary>
        /// Holds the initialized constructor type/pair reference.
        /// </summary>
        private volatile TypeDelegatePair<Constructor<TOwner, TWrapper>, TOwner> _runtimePair =
            UninitializedPair;

        /// <summary>
        /// Specifies which types are possible sources for this wrapper.
        /// </summary>
        private readonly IList<RuntimeTargetByMarker> _possibleReflectorTargets;

        /// <summary>
        /// Resets the resolved runtime type, so that the next object given to the
        /// activator initializes it again. Intended for use in tests.
        /// </summary>
        public void ResetRuntimeType_ForTest()
        {
            // Assigning the shared sentinel makes the next EnsureCompatibleDelegate call see a
            // type mismatch and rebuild.
            _runtimePair = UninitializedPair;
        }

        /// <summary>
        /// Creates an reflector factory that will construct wrapper objects around a
        /// specific type of underlying objects using the default reflection type.
        /// </summary>
        public ReflectorActivator() : this(() => ReflectorType.Default)
        {
        }

        /// <summary>
        /// Creates an reflector factory that will construct wrapper objects around a
        /// specific type of underlying objects using the specified reflection type.
        /// </summary>
        /// <param name="reflectorType">Reflection type to use for wrapped objects.</param>
        public ReflectorActivator(ReflectorType reflectorType) : this(() => reflectorType)
        {
        }

        /// <summary>
        /// Creates an reflector factory that will construct wrapper objects around a
        /// specific type of underlying objects using a changeable reflection type.
        /// The func must return the same value if the factory has already been created
        /// as overriding the reflection type may be incompatible with the runtime
        /// type resolved earlier.
        /// </summary>
        /// <param name="reflectorTypeFunc">Provides the reflection type to use.</param>
        public ReflectorActivator(Func<ReflectorType> reflectorTypeFunc)
        {
            _reflectorTypeFunc = reflectorTypeFunc;
            // Targets are resolved once per activator, so types loaded later are not considered by
            // this instance.
            _possibleReflectorTargets = RuntimeTargetCache<TWrapper>.ResolveRuntimeTargets();
        }

        /// <summary>
        /// Creates an reflector factory that will construct wrapper objects around a
        /// specific type of underlying objects using a changeable reflection type,
        /// and only a specific set of class types. This enables hiding internal or
        /// private classes from the reflector and restricting the possible choices
        /// which can help performance and provides an easier language experience for
        /// unit testing.
        /// </summary>
        /// <param name="reflectorType">Reflection type to use for wrapped objects.</param>
        /// <param name="runtimeTargets">Possible runtime targets for the wrapper.</param>
        public ReflectorActivator(ReflectorType reflectorType, IEnumerable<RuntimeTarget> runtimeTargets)
        {
            _reflectorTypeFunc = () => reflectorType;
            // Each target is tagged with TWrapper as its marker, so only the given types are
            // candidates.
            _possibleReflectorTargets = new
                List<RuntimeTargetByMarker>(runtimeTargets.Select(t =>
                    new RuntimeTargetByMarker(typeof(TWrapper), t)));
        }

        /// <summary>
        /// Checks to see if the given object is compatible with the known object type.
        /// Calling this function will not cause a failure to occur in New.
        /// </summary>
        /// <param name="objectToWrap">Object instance to test for compatibility.</param>
        /// <returns>True if objectToWrap is compatible with wrapper interface, False otherwise.</returns>
        public bool IsCompatible(TOwner objectToWrap)
        {
            RuntimeTargetResolver.ResolvedRuntimeType resolved;
            // The cached pair is checked first to skip resolution; the out value is discarded and
            // nothing is cached, so this never changes the activator state.
            return _runtimePair.IsRuntimeType(objectToWrap) ||
                RuntimeTargetResolver.TryResolveType(objectToWrap, _possibleReflectorTargets, out resolved);
        }

        /// <summary>
        /// Constructs a Reflector for the given object, doing the appropriate logic to check if
        /// the given object will work with this class. If there's a precond
        /// violation, the Reflector will return ReflectorWrapper.Null.
        /// </summary>
        /// <param name="objectToWrap">Object instance to wrap with dynamic complied adapter class.</param>
        /// <returns>Constructed instance of wrapper, or ReflectorWrapper.Null.</returns>
        public Reflector<TOwner, TWrapper> New(TOwner objectToWrap)
        {
            if (objectToWrap == null)
            {
                return Reflector<TOwner, TWrapper>.Null;
            }

            // The reflector type function is evaluated for every instance, which is why it must
            // keep returning the same value once a pair has been built.
            return new Reflector<TOwner, TWrapper>(objectToWrap, _reflectorTypeFunc(), EnsureCompatibleDelegate(objectToWrap));
        }

        /// <summary>
        /// Constructs a Reflector for the given object, using the given reflected
        /// object as the base source instead of the object itself. This can be used
        /// when objects may refer to the underlying object but continually swapping
        /// instances. Do the appropriate logic to check if
        /// the object will work with this factory. If there's a precond
        /// violation, the Reflector will return ReflectorWrapper.Null.
        /// </summary>
        /// <param name="reflectedObject">Reflected object to wrap with dynamic complied adapter class.</param>
        /// <returns>Constructed instance of wrapper, or ReflectorWrapper.Null.</returns>
        public Reflector<TOwner, TWrapper> New(ReflectedObject<TOwner> reflectedObject)
        {
            // A weak reflected object may already have lost its target, which is handled the same
            // way as a null argument.
            var objectToWrap = reflectedObject == null ? null : reflectedObject.Object;
            if (objectToWrap == null)
            {
                return Reflector<TOwner, TWrapper>.Null;
            }
            // The existing owner delegate is reused, so the new wrapper keeps the source wrapper's
            // strong or weak mode.
            return new Reflector<TOwner, TWrapper>(reflectedObject, EnsureCompatibleDelegate(objectToWrap));
        }

        /// <summary>
        /// Ensures the delegate to construct the adapter object is compatible with the
        /// object to wrap.
        /// </summary>
        /// <param name="objectToWrap">Object instance to compare against current instance.</param>
        /// <returns>Delegate/type pair compatible with the object instance.</returns>
        private TypeDelegatePair<Constructor<TOwner, TWrapper>> EnsureCompatibleDelegate(TOwner objectToWrap)
        {
            // Reads the volatile field once so the check and the return use the same pair even if
            // another thread swaps it.
            var pair = _runtimePair;
            if (!pair.IsRuntimeType(objectToWrap))
            {
                // A mismatched type rebuilds and replaces the cached pair, so alternating two
                // runtime types on one activator rebuilds each time.
                return Initialize(objectToWrap);
            }

            return pair;
        }

        /// <summary>
        /// Initializes the internal type and constructor fields based on the runtime
        /// type of the given object. This method is thread-safe.
        /// </summary>
        /// <param name="objectToWrap">Object instance to initialize from.</param>
        /// <returns>Delegate/type pair to use as the base for further instances.</returns>
        private TypeDelegatePair<Constructor<TOwner, TWrapper>> Initialize(TOwner objectToWrap)
        {
            var objectType = objectToWrap.GetType();
            Log.Trace($"Initializing from '{objectType.AssemblyQualifiedName}'");

            var matchInfo = RuntimeTargetResolver.ResolveType(objectToWrap, _possibleReflectorTargets);
            if (matchInfo == null)
            {
                // When no registered target matches, the object's own runtime type is used
                // directly as the build target.
                matchInfo = new RuntimeTargetResolver.ResolvedRuntimeType(typeof(TWrapper), objectToWrap.GetType());
            }
            
            // Concurrent callers may each build a separate adapter type; the last one to publish
            // wins and the others are left unused.
            var constructor = DynamicReflectorFactory.Build<TOwner, TWrapper>(matchInfo.ResolvedType, matchInfo.ReflectorType);
            var pair = TypeDelegatePair<Constructor<TOwner, TWrapper>, TOwner>.Create(matchInfo.ResolvedType, constructor);

            Log.Trace($"Initialized with '{objectType.AssemblyQualifiedName}'");
            // Keeps the pair fully built before it is published to other threads through
            // _runtimePair.
            Thread.MemoryBarrier();

            // Publishing after the build means readers only ever see the sentinel or a complete
            // pair.
            _runtimePair = pair;
            return pair;
        }
    }

    /// <summary>
    /// Controls how an object is wrapped for the attributed property. If specified,
    /// this value overrides DynamicReflectionConfig.DefaultReflectorType.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Property,
        AllowMultiple=false)]
    public sealed class ReflectorTypeAttribute : Attribute
    {
        /// <summary>
        /// Value to use when resolving object instance during usage.
        /// </summary>
        public ReflectorType Type { get; set; }

        /// <summary>
        /// Initializes object to use the default type.
        /// </summary>
        public ReflectorTypeAttribute()
        {
        }

        /// <summary>
        /// Initializes object to use an explicct type.
        /// </summary>
        /// <param name="type">Type to use for object resolution.</param>
        public ReflectorTypeAttribute(ReflectorType type)
        {
            this.Type = type;
        }
    }

    /// <summary>
    /// Represents a wrapper around an underlying object, exposing it through the
    /// wrapper interface without a compile-time reference to the underlying type.
    /// </summary>
    /// <typeparam name="TOwner">Type being wrapped by the wrapper interface.</typeparam>
    /// <typeparam name="TWrapper">Interface used to reflect on the underlying type.</typeparam>
    public class Reflector<TOwner, TWrapper> : ReflectedObject<TOwner> where TOwner : class where TWrapper : class
    {
        /// <summary>
        /// A static instance representing an empty wrapper.
        /// </summary>
        public static readonly Reflector<TOwner, TWrapper> Null = new Reflector<TOwner, TWrapper>();

        /// <summary>
        /// The type which was utilized to created the wrapper.
        /// </summary>
        public Type RuntimeType { get; }

        /// <summary>
        /// Pointer to the constructor delegate that compiled out when an adapter is built.
        /// </summary>
        private readonly Constructor<TOwner, TWrapper> _constructor;

        /// <summary>
        /// Adapter instance wrapped around the 'this' instance.
        /// </summary>
        private TWrapper _wrapper;

        /// <summary>
        /// Default constructor for the empty wrapper.
        /// </summary>
        private Reflector()
            : this(null, () => null, (Constructor<TOwner, TWrapper>)null)
        {
        }

        /// <summary>
        /// All public construction goes through here; RuntimeType and the constructor delegate are
        /// immutable afterwards.
        /// </summary>
        private Reflector(Type runtimeType, Accessor<TOwner> ownerFunc, Constructor<TOwner, TWrapper> constructor) :
            base(ownerFunc)
        {
            RuntimeType = runtimeType;
            _constructor = constructor;
        }

        /// <summary>
        /// Builds a fresh owner accessor, so the reflector type applies to this wrapper only.
        /// </summary>
        internal Reflector(TOwner owner, ReflectorType reflectorType, TypeDelegatePair<Constructor<TOwner, TWrapper>> runtimePair)
            : this(runtimePair.Type, CreateAccessorFunc(owner, reflectorType), runtimePair.Delegate)
        {
        }
        
        /// <summary>
        /// Shares the source wrapper's accessor instead of creating a new reference to the object.
        /// </summary>
        internal Reflector(ReflectedObject<TOwner> reflectedObject, TypeDelegatePair<Constructor<TOwner, TWrapper>> runtimePair)
            : this(runtimePair.Type, reflectedObject.OwnerFunc, runtimePair.Delegate)
        {
        }
        
        /// <summary>
        /// Retrieves the dynamically built adapter wrapped around the referenced object.
        /// Once the wrapper has been constructed and stored, it is reused.
        /// If no constructor delegate exists, as for the Null wrapper, this returns null.
        /// </summary>
        /// <returns>The wrapper interface, or null if the adapter is not constructed.</returns>
        public TWrapper Wrapper
        {
            // The lazy creation is not locked; two threads may each build an adapter, and one of
            // them is discarded.
            get
            {
                // For the Null wrapper the constructor is null, so this always returns null.
                if (_wrapper == null && _constructor != null)
                {
                    // The adapter gets the accessor, not the object, so it respects weak
                    // references on every member access.
                    _wrapper = _constructor(OwnerFunc);
                }

                return _wrapper;
            }
        }
    }

    /// <summary>
    /// Provides a thread-safe activator for a reflector type that selects the appropiate
    /// reflector to use for any given type of object, potentially recreating
    /// reflectors for each unique target type.
    /// </summary>
    /// <typeparam name="TOwner">Type being wrapped by the wrapper interface.</typeparam>
    /// <typeparam name="TWrapper">Interface used to reflect on the underlying type.</typeparam>
    public sealed class TypedReflectorActivator<TOwner, TWrapper> where TOwner : class where TWrapper : class
    {
        /// <summary>
        /// Logger instance used for logging.
        /// </summary>
        private static readonly LazyLogger Log =
           new LazyLogger("AlviRel.Utils.Reflection.TypedReflectorActivator");

        /// <summary>
        /// Provides the reflector type to create wrapping Reflector objects as.
        /// This allows delayed configuration of the reflectors. However, because runtime
        /// type is resolved up-front, the function should never change the return value
        /// if the reflector has already been created as that will throw a runtime
        /// exception during the construction of the reflector.
        /// </summary>
        private readonly Func<ReflectorType> _reflectorTypeFunc;

        /// <summary>
        /// One activator per concrete runtime type, so each type keeps its own cached adapter and
        /// is never rebuilt by a different type.
        /// </summary>
        private readonly
            System.Collections.Concurrent.
            ConcurrentDictionary<Type, ReflectorActivator<TOwner, TWrapper>>
            _activators = new
                System.Collections.Concurrent.
                ConcurrentDictionary<Type, ReflectorActivator<TOwner, TWrapper>>();

        /// <summary>
        /// Creates an reflector factory that will construct wrapper objects around a
        /// specific type of underlying objects using the default reflection type.
        /// </summary>
        public TypedReflectorActivator() : this(() => ReflectorType.Default)
        {
        }

        /// <summary>
        /// Creates an reflector factory that will construct wrapper objects around a
        /// specific type of underlying objects using the specified reflection type.
        /// </summary>
        /// <param name="reflectorType">Reflection type to use for wrapped objects.</param>
        public TypedReflectorActivator(ReflectorType reflectorType) : this(() => reflectorType)
        {
        }

        /// <summary>
        /// Creates an reflector factory that will construct wrapper objects around a
        /// specific type of underlying objects using a changeable reflection type.
        /// The func must return the same value if the factory has already been created
        /// as overriding the reflection type may be incompatible with the runtime
        /// type resolved earlier.
        /// </summary>
        /// <param name="reflectorTypeFunc">Provides the reflection type to use.</param>
        public TypedReflectorActivator(Func<ReflectorType> reflectorTypeFunc)
        {
            _reflectorTypeFunc = reflectorTypeFunc;
        }

        /// <summary>
        /// Constructs a Reflector for the given object, doing the appropriate logic to check if
        /// the given object will work with this class. If there's a precond
        /// violation, the Reflector will return ReflectorWrapper.Null.
        /// </summary>
        /// <param name="objectToWrap">Object instance to wrap with dynamic complied adapter class.</param>
        /// <returns>Constructed instance of wrapper, or ReflectorWrapper.Null.</returns>
        public Reflector<TOwner, TWrapper> New(TOwner objectToWrap)
        {
            if (objectToWrap == null)
            {
                return Reflector<TOwner, TWrapper>.Null;
            }

            var objectType = objectToWrap.GetType();
            // GetOrAdd may run the factory more than once under contention; only one activator is
            // kept.
            return _activators.GetOrAdd(
                objectType,
                (t) => {
                    Log.Debug($"Creating reflector activator for {objectType.FullName}");

                    // Every activator shares the same reflector type function.
                    return new ReflectorActivator<TOwner, TWrapper>(_reflectorTypeFunc);
                    }).New(objectToWrap);
        }
    }
}
