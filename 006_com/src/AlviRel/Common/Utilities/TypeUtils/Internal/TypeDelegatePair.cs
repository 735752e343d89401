using System;

namespace AlviRel.Common.Utilities.TypeUtils.Internal
{
    /// <summary>
    /// Associates a static type with a delegate meant for values of that type.
    /// </summary>
    internal class TypeDelegatePair<TDelegate>
    {
        public Type Type { get; }
        public TDelegate Delegate { get; }

        public TypeDelegatePair(Type type, TDelegate @delegate)
        {
            Type = type;
            Delegate = @delegate;
        }

        public bool IsCompatible(Type otherType)
        {
            // If 'otherType' can be cast by static type, 'Type' then it will be compatible.
            // However the opposite is not true: to check for possible runtime type 'IsRuntimeType'
            // should be used.
            return Type.IsAssignableFrom(otherType);
        }
    }

    internal abstract class TypeDelegatePair<TDelegate, TOwner> : TypeDelegatePair<TDelegate>
    {
        public abstract bool IsRuntimeType(TOwner obj);

        protected TypeDelegatePair(Type type, TDelegate @delegate) : base(type, @delegate)
        {
        }

        /// <summary>
        /// Builds the private subclass closed over the given type, so IsRuntimeType can use a
        /// compiled 'is' test instead of reflection. The type must satisfy the generic constraints,
        /// otherwise MakeGenericType throws.
        /// </summary>
        public static TypeDelegatePair<TDelegate, TOwner> Create(Type type, TDelegate @delegate)
        {
            return (TypeDelegatePair<TDelegate, TOwner>) Activator.CreateInstance(
                typeof(TypeDelegatePairWithStaticType<>).MakeGenericType(typeof(TDelegate),
                    typeof(TOwner), type), type, @delegate);
        }

        private class TypeDelegatePairWithStaticType<TRuntime> : TypeDelegatePair<TDelegate, TOwner>
        {
            public TypeDelegatePairWithStaticType(Type type, TDelegate @delegate) : base(type, @delegate)
            {
            }

            /// <summary>
            /// A null obj always yields false.
            /// </summary>
            public override bool IsRuntimeType(TOwner obj)
            {
                // 'is' checks derived types
                return obj is TRuntime;
            }
        }
    }
}
