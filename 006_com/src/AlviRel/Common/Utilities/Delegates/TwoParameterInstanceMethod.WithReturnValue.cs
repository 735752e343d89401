/*
 * Calls a two-parameter instance method that returns a value, found by name on the owner's runtime
 * type, through a typed delegate. The constructors pass the count 2 and one target, several
 * targets or a ready Type to InstanceMethod. Invoke guards against a null owner, then asks the
 * base's EnsureInitialized for a delegate built from the runtime type, MethodName and the resolved
 * parameter types.
 */
using static AlviRel.Common.Utilities.Injection.TwoParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using System.Collections.Generic;

namespace AlviRel.Common.Utilities.Delegates
{
    public sealed class TwoParameterInstanceMethod<TRet, TOwner, TParameter0, TParameter1>
        : InstanceMethod<TOwner, SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1>>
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
        /// Given to the base as DefaultDelegate; it ignores its three arguments and returns
        /// default(TRet).
        /// </summary>
        private static readonly SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1> _DefaultDelegate =
            new SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1>(
                (TOwner o, TParameter0 p0, TParameter1 p1) => default!);

        private protected override SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1> DefaultDelegate => _DefaultDelegate;

        public TRet Invoke(TOwner owner, TParameter0 param0, TParameter1 param1)
        {
            // A null owner yields default(TRet) without requesting a delegate.
            if (owner is null)
                return default!;

            // The boxed argument values go to GetOrResolveParameterTypes, and its result is the
            // signature passed to Create.
            var fieldDelegate = EnsureInitialized(owner, runtimeType => SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1>.Create(
                runtimeType,
                MethodName,
                GetOrResolveParameterTypes(new object?[] { param0, param1 })));
            return fieldDelegate!.Call(owner, param0, param1);
        }
    }
}
