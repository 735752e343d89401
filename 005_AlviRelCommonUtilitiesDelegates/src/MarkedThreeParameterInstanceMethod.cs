/*
 * Void and returning invokers for a three-parameter instance method found by name through a marker
 * type's RuntimeTargetCache. Construction resolves the runtime targets and the method's metadata;
 * each call skips a null owner, otherwise obtains a delegate from the base EnsureInitialized
 * through a factory and calls it with the owner and the three arguments.
 */
using static AlviRel.Common.Utilities.Injection.ThreeParameterMethods;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.TypeUtils.Internal;

namespace AlviRel.Common.Utilities.Delegates
{
    internal sealed class MarkedThreeParameterInstanceMethod<TMarker, TOwner, TParameter0, TParameter1, TParameter2> : InstanceMethod<TOwner, SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2>>
    {
        /// <summary>
        /// The base constructor throws unless the resolved method lists exactly three parameter
        /// types.
        /// </summary>
        public MarkedThreeParameterInstanceMethod(MarkedName methodName) : base(3, RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(), RuntimeTargetCache<TMarker>.ResolveMethod(methodName.Name))
        {
        }

        private protected override SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2> DefaultDelegate => _DefaultDelegate;

        public void Invoke(Marker<TMarker, TOwner> marked, TParameter0 param0, TParameter1 param1, TParameter2 param2)
        {
            // A null owner is skipped silently.
            if (marked.Value == null)
            {
                return;
            }

            // The argument values only let GetOrResolveParameterTypes check that three were given;
            // the types used come from the declared parameter list, resolved once.
            EnsureInitialized(marked.Value, (runtimeType) => SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2>.Create(runtimeType, MethodName, GetOrResolveParameterTypes(param0, param1, param2))).Call(marked.Value, param0, param1, param2);
        }

        /// <summary>
        /// Fallback delegate that ignores its owner and arguments.
        /// </summary>
        private static readonly SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2> _DefaultDelegate = new SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2>((o, p0, p1, p2) => { });
    }

    internal sealed class MarkedThreeParameterInstanceMethod<TRet, TMarker, TOwner, TParameter0, TParameter1, TParameter2> : InstanceMethod<TOwner, SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2>>
    {
        public MarkedThreeParameterInstanceMethod(MarkedName methodName) : base(3, RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(), RuntimeTargetCache<TMarker>.ResolveMethod(methodName.Name))
        {
        }

        private protected override SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2> DefaultDelegate => _DefaultDelegate;

        public TRet Invoke(Marker<TMarker, TOwner> marked, TParameter0 param0, TParameter1 param1, TParameter2 param2)
        {
            if (marked.Value == null)
            {
                // A null owner returns default(TRet) without building a delegate.
                return default;
            }

            // Same path as the void form, but the delegate's result is returned to the caller.
            return EnsureInitialized(marked.Value, (runtimeType) => SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2>.Create(runtimeType, MethodName, GetOrResolveParameterTypes(param0, param1, param2))).Call(marked.Value, param0, param1, param2);
        }

        /// <summary>
        /// Fallback that returns default(TRet) for any input.
        /// </summary>
        private static readonly SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2> _DefaultDelegate = new SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2>((o, p0, p1, p2) => default);
    }
}
