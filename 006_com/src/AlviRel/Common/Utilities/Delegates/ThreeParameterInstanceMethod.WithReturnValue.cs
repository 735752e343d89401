/*
 * Calls a three-parameter instance method that returns a value, found by name on the owner's
 * runtime type, through a typed delegate. The constructors pass the count 3 and one target,
 * several targets or a ready Type to InstanceMethod. Invoke guards against a null owner, then asks
 * the base's EnsureInitialized for a delegate, giving it a factory that builds one from the
 * runtime type, MethodName and the resolved parameter types.
 */
using static AlviRel.Common.Utilities.Injection.ThreeParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using System.Collections.Generic;

namespace AlviRel.Common.Utilities.Delegates
{
    public sealed class ThreeParameterInstanceMethod<TRet, TOwner, TParameter0, TParameter1, TParameter2>
        : InstanceMethod<TOwner, SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2>>
    {
        public ThreeParameterInstanceMethod(RuntimeTarget runtimeTarget, string methodName, params RuntimeType[] paramTypes)
            : base(3, runtimeTarget, methodName, paramTypes)
        {
        }

        public ThreeParameterInstanceMethod(IEnumerable<RuntimeTarget> runtimeTargets, string methodName, params RuntimeType[] paramTypes)
            : base(3, runtimeTargets, methodName, paramTypes)
        {
        }

        public ThreeParameterInstanceMethod(Type preSpecifiedRuntimeType, string methodName, params RuntimeType[] paramTypes)
            : base(3, preSpecifiedRuntimeType, methodName, paramTypes)
        {
        }

        /// <summary>
        /// Given to the base as DefaultDelegate; it ignores all four arguments and returns
        /// default(TRet), which is null for reference types.
        /// </summary>
        private static readonly SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2> _DefaultDelegate =
            new SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2>(
                (TOwner o, TParameter0 p0, TParameter1 p1, TParameter2 p2) => default!);

        private protected override SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2> DefaultDelegate => _DefaultDelegate;

        public TRet Invoke(TOwner owner, TParameter0 param0, TParameter1 param1, TParameter2 param2)
        {
            // A null owner yields default(TRet) without requesting a delegate.
            if (owner is null)
                return default!;

            // The argument values are boxed into an array for GetOrResolveParameterTypes, and its
            // result is the signature passed to Create; the lambda captures them, so each call
            // makes a new closure.
            var fieldDelegate = EnsureInitialized(owner, runtimeType => SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2>.Create(
                runtimeType,
                MethodName,
                GetOrResolveParameterTypes(new object?[] { param0, param1, param2 })));
            // The method's result is returned unchanged.
            return fieldDelegate!.Call(owner, param0, param1, param2);
        }
    }
}
