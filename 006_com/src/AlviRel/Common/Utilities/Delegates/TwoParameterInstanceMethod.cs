/*
 * Calls a two-parameter instance method without a return value, found by name on the owner's
 * runtime type, through a typed delegate. The constructors pass the count 2 and one target,
 * several targets or a ready Type to InstanceMethod. Invoke ignores null owners, then asks
 * EnsureInitialized for a delegate built from the runtime type, MethodName and the resolved
 * parameter types.
 */
using static AlviRel.Common.Utilities.Injection.TwoParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using System.Collections.Generic;

namespace AlviRel.Common.Utilities.Delegates
{
    public sealed class TwoParameterInstanceMethod<TOwner, TParameter0, TParameter1>
        : InstanceMethod<TOwner, SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1>>
    {
        public TwoParameterInstanceMethod(RuntimeTarget runtimeTarget, string methodName, params RuntimeType[] paramTypes)
            : base(2, runtimeTarget, methodName, paramTypes)
        {
        }

        public TwoParameterInstanceMethod(IEnumerable<RuntimeTarget> runtimeTargets, string methodName, params RuntimeType[] paramTypes)
            : base(2, runtimeTargets, methodName, paramTypes)
        {
        }

        public TwoParameterInstanceMethod(Type preSpecifiedRuntimeType, string methodName, params RuntimeType[] paramTypes)
            : base(2, preSpecifiedRuntimeType, methodName, paramTypes)
        {
        }

        /// <summary>
        /// Given to the base as DefaultDelegate; it ignores its three arguments and does nothing.
        /// </summary>
        private static readonly SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1> _DefaultDelegate =
            new SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1>(
                (TOwner o, TParameter0 p0, TParameter1 p1) => { });

        private protected override SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1> DefaultDelegate => _DefaultDelegate;

        public void Invoke(TOwner owner, TParameter0 param0, TParameter1 param1)
        {
            // A null owner makes the call a no-op, with no delegate requested.
            if (owner is null)
                return;

            // The boxed argument values go to GetOrResolveParameterTypes to form the signature
            // passed to Create.
            var fieldDelegate = EnsureInitialized(owner, runtimeType => SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1>.Create(
                runtimeType,
                MethodName,
                GetOrResolveParameterTypes(new object?[] { param0, param1 })));
            fieldDelegate!.Call(owner, param0, param1);
        }
    }
}
