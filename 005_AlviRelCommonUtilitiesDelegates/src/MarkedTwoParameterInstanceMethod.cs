/*
 * Void and returning invokers for a two-parameter instance method found by name through a marker
 * type's RuntimeTargetCache. The constructor resolves targets and method metadata once; each call
 * returns early on a null owner, otherwise gets a delegate from the base EnsureInitialized via a
 * factory and calls it with the owner and both arguments.
 */
using static AlviRel.Common.Utilities.Injection.TwoParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.TypeUtils.Internal;

namespace AlviRel.Common.Utilities.Delegates
{
    internal sealed class MarkedTwoParameterInstanceMethod<TMarker, TOwner, TParameter0, TParameter1> : InstanceMethod<TOwner, SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1>>
    {
        /// <summary>
        /// The base throws ArgumentOutOfRangeException if the resolved method does not list exactly
        /// two parameter types.
        /// </summary>
        public MarkedTwoParameterInstanceMethod(MarkedName methodName) : base(2, RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(), RuntimeTargetCache<TMarker>.ResolveMethod(methodName.Name))
        {
        }

        private protected override SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1> DefaultDelegate => _DefaultDelegate;

        public void Invoke(Marker<TMarker, TOwner> marked, TParameter0 param0, TParameter1 param1)
        {
            // With a null owner the call returns without building or calling a delegate.
            if (marked.Value == null)
            {
                return;
            }

            // param0 and param1 are passed only so the count check sees two values; the resolved
            // types come from the declared list and are cached after the first call.
            EnsureInitialized(marked.Value, (runtimeType) => SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1>.Create(runtimeType, MethodName, GetOrResolveParameterTypes(param0, param1))).Call(marked.Value, param0, param1);
        }

        /// <summary>
        /// Fallback delegate that ignores its owner and arguments.
        /// </summary>
        private static readonly SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1> _DefaultDelegate = new SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1>((o, p0, p1) => { });
    }

    internal sealed class MarkedTwoParameterInstanceMethod<TRet, TMarker, TOwner, TParameter0, TParameter1> : InstanceMethod<TOwner, SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1>>
    {

        public MarkedTwoParameterInstanceMethod(MarkedName methodName) : base(2, RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(), RuntimeTargetCache<TMarker>.ResolveMethod(methodName.Name))
        {
        }

        private protected override SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1> DefaultDelegate => _DefaultDelegate;

        public TRet Invoke(Marker<TMarker, TOwner> marked, TParameter0 param0, TParameter1 param1)
        {
            if (marked.Value == null)
            {
                // A null owner returns default(TRet) without building a delegate.
                return default;
            }

            return EnsureInitialized(marked.Value, (runtimeType) => SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1>.Create(runtimeType, MethodName, GetOrResolveParameterTypes(param0, param1))).Call(marked.Value, param0, param1);
        }

        /// <summary>
        /// Fallback that returns default(TRet) for any input.
        /// </summary>
        private static readonly SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1> _DefaultDelegate = new SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1>((o, p0, p1) => default);
    }
}
