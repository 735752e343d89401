/*
 * Invokers for a one-parameter instance method looked up by name through a marker type's
 * RuntimeTargetCache, in a void and a returning form. The constructor resolves the targets and
 * method metadata up front; each call then hands the marker's value and a delegate factory to the
 * base EnsureInitialized and calls the delegate it returns.
 */
using static AlviRel.Common.Utilities.Injection.OneParameterMethods;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.TypeUtils.Internal;

namespace AlviRel.Common.Utilities.Delegates
{
    internal sealed class MarkedOneParameterInstanceMethod<TMarker, TOwner, TParameter0> : InstanceMethod<TOwner, SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0>>
    {
        /// <summary>
        /// The resolved method must list exactly one parameter type, or the base constructor
        /// throws.
        /// </summary>
        public MarkedOneParameterInstanceMethod(MarkedName methodName) : base(1, RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(), RuntimeTargetCache<TMarker>.ResolveMethod(methodName.Name))
        {
        }

        private protected override SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0> DefaultDelegate => _DefaultDelegate;

        public void Invoke(Marker<TMarker, TOwner> marked, TParameter0 param0)
        {
            // A null owner is a silent no-op: no delegate is built or called.
            if (marked.Value == null)
            {
                return;
            }

            // The factory receives the runtime type and builds a delegate for MethodName with the
            // cached resolved parameter types; param0 serves only the count check.
            EnsureInitialized(marked.Value, (runtimeType) => SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0>.Create(runtimeType, MethodName, GetOrResolveParameterTypes(param0))).Call(marked.Value, param0);
        }

        /// <summary>
        /// Fallback delegate that ignores its owner and argument.
        /// </summary>
        private static readonly SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0> _DefaultDelegate = new SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0>((o, p0) => { });
    }

    internal sealed class MarkedOneParameterInstanceMethod<TRet, TMarker, TOwner, TParameter0> : InstanceMethod<TOwner, SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0>>
    {
        public MarkedOneParameterInstanceMethod(MarkedName methodName) : base(1, RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(), RuntimeTargetCache<TMarker>.ResolveMethod(methodName.Name))
        {
        }

        private protected override SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0> DefaultDelegate => _DefaultDelegate;

        public TRet Invoke(Marker<TMarker, TOwner> marked, TParameter0 param0)
        {
            if (marked.Value == null)
            {
                // A null owner yields default(TRet), the same value the fallback delegate returns.
                return default;
            }

            return EnsureInitialized(marked.Value, (runtimeType) => SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0>.Create(runtimeType, MethodName, GetOrResolveParameterTypes(param0))).Call(marked.Value, param0);
        }

        private static readonly SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0> _DefaultDelegate = new SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0>((o, p0) => default);
    }
}
