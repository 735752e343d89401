namespace AlviRel.Common.Utilities.Reflection
{
    using System;
	using AlviRel.Common.Utilities.Reflection.Internal;

    /// <summary>
    /// Wraps the instance object that will be used in a reflection context.
    /// This can hold a weak reference to the instance object by using the
    /// 'Weak' reflector type.
    /// </summary>
    /// <typeparam name="TOwner">Type of the wrapped instance object.</typeparam>
    public class ReflectedObject<TOwner> where TOwner : class
    {
        /// <summary>
        /// This method will retrieve the instance object from the owning
        /// object. When using 'Strong' reference type, this method will
        /// always return the instance object.
        /// </summary>
        private readonly Accessor<TOwner> _ownerFunc;

        /// <summary>
        /// Allows subtype rectors to recreate a reflected object from the
        /// existing source.
        /// </summary>
        internal Accessor<TOwner> OwnerFunc { get { return _ownerFunc; } }

        /// <summary>
        /// Retrieves the current instance object.
        /// </summary>
        public TOwner Object
        {
            // With a weak reference this returns null once the instance has been collected, so
            // callers must check for null even on a previously valid wrapper.
            get { return _ownerFunc.Invoke(); }
        }

        /// <summary>
        /// Creates a reflected object wrapper around the instance object.
        /// </summary>
        /// <param name="owner">The instance object to use during usage.</param>
        public ReflectedObject(TOwner owner) : this(owner, ReflectorType.Default)
        {
        }

        /// <summary>
        /// Creates a reflected object wrapper around the instance object,
        /// allowing the reflector type to specified.
        /// </summary>
        /// <param name="owner">The instance object to use during usage.</param>
        /// <param name="reflectorType">
        /// The type of wrapping to use, such as weak or strong referencing.
        /// This overrides the global dynamic reflection config setting.
        /// </param>
        public ReflectedObject(TOwner owner, ReflectorType reflectorType)
        {
            // The reference mode is fixed here; later changes to the global default do not affect
            // this wrapper.
            _ownerFunc = CreateAccessorFunc(owner, reflectorType);
        }

        /// <summary>
        /// For subtype wrappers to be able to initialize this
        /// base.
        /// </summary>
        /// <param name="ownerFunc">Delegate that retrieves the instance object.</param>
        internal ReflectedObject(Accessor<TOwner> ownerFunc)
        {
            // The delegate is shared, not copied, so a wrapper built this way sees exactly the
            // instance, strong or weak, that the source wrapper sees.
            _ownerFunc = ownerFunc;
        }

        /// <summary>
        /// Creates a delegate that accesses the owner, based on the
        /// reflection type being used.
        /// </summary>
        /// <param name="owner">The instance object to wrap.</param>
        /// <param name="reflectorType">
        /// The type of wrapping to use, such as weak or strong referencing.
        /// This overrides the global dynamic reflection config setting.
        /// </param>
        /// <returns>Delegate that retrieves the instance object.</returns>
        internal static Accessor<TOwner> CreateAccessorFunc(TOwner owner, ReflectorType reflectorType)
        {
            var defaultReflectorType = reflectorType;
            // Default is resolved against the global config at construction time, not on each
            // access.
            if (defaultReflectorType == ReflectorType.Default)
                defaultReflectorType = DynamicReflectionConfig.DefaultReflectorType;

            switch (defaultReflectorType)
            {
                // Only Weak changes behaviour; every other value, including any unknown one, falls
                // through to a strong capture.
                case ReflectorType.Weak:
                    var weakReference = new WeakReference(owner);
                    // The cast succeeds on null, so a collected target yields null rather than
                    // throwing.
                    return () => (TOwner)weakReference.Target;
                default:
                    // The closure keeps the owner alive for as long as the delegate lives.
                    return () => owner;
            }
        }
    }
}
