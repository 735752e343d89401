/*
 * Void and returning invokers for a parameterless instance method found by name through a marker
 * type's RuntimeTargetCache. Targets and method metadata are resolved at construction; each call
 * ignores a null owner, otherwise gets a delegate from the base EnsureInitialized through a
 * factory and calls it on the owner.
 */
using static AlviRel.Common.Utilities.Injection.ZeroParameterMethods;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.TypeUtils.Internal;

namespace AlviRel.Common.Utilities.Delegates
{
    internal sealed class MarkedZeroParameterInstanceMethod<TMarker, TOwner> : InstanceMethod<TOwner, SafeZeroParameterVoidInstanceMethodDelegate<TOwner>>
    {
        /// <summary>
        /// Zero is checked against the resolved method's parameter types, so the method must take
        /// none.
        /// </summary>
        public MarkedZeroParameterInstanceMethod(MarkedName methodName) : base(0, RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(), RuntimeTargetCache<TMarker>.ResolveMethod(methodName.Name))
        {
        }

        private protected override SafeZeroParameterVoidInstanceMethodDelegate<TOwner> DefaultDelegate => _DefaultDelegate;

        public void Invoke(Marker<TMarker, TOwner> marked)
        {
            if (marked.Value == null)
            {
                return;
            }

            // With no arguments, GetOrResolveParameterTypes compares an empty array with an empty
            // declared list and resolves an empty Type array.
            EnsureInitialized(marked.Value, (runtimeType) => SafeZeroParameterVoidInstanceMethodDelegate<TOwner>.Create(runtimeType, MethodName, GetOrResolveParameterTypes())).Call(marked.Value);
        }

        /// <summary>
        /// Fallback delegate that does nothing.
        /// </summary>
        private static readonly SafeZeroParameterVoidInstanceMethodDelegate<TOwner> _DefaultDelegate = new SafeZeroParameterVoidInstanceMethodDelegate<TOwner>((o) => { });
    }

    internal sealed class MarkedZeroParameterInstanceMethod<TRet, TMarker, TOwner> : InstanceMethod<TOwner, SafeZeroParameterInstanceMethodDelegate<TRet, TOwner>>
    {
        public MarkedZeroParameterInstanceMethod(MarkedName methodName) : base(0, RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(), RuntimeTargetCache<TMarker>.ResolveMethod(methodName.Name))
        {
        }

        private protected override SafeZeroParameterInstanceMethodDelegate<TRet, TOwner> DefaultDelegate => _DefaultDelegate;

        public TRet Invoke(Marker<TMarker, TOwner> marked)
        {
            if (marked.Value == null)
            {
                // A null owner returns default(TRet) without building a delegate.
                return default;
            }

            return EnsureInitialized(marked.Value, (runtimeType) => SafeZeroParameterInstanceMethodDelegate<TRet, TOwner>.Create(runtimeType, MethodName, GetOrResolveParameterTypes())).Call(marked.Value);
        }

        /// <summary>
        /// Fallback that returns default(TRet) for any owner.
        /// </summary>
        private static readonly SafeZeroParameterInstanceMethodDelegate<TRet, TOwner> _DefaultDelegate = new SafeZeroParameterInstanceMethodDelegate<TRet, TOwner>((o) => default);
    }
}
