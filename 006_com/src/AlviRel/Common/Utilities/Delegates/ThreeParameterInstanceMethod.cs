/*
 * Calls a three-parameter instance method without a return value, found by name on the owner's
 * runtime type, through a typed delegate. The constructors pass the count 3 and one target,
 * several targets or a ready Type to InstanceMethod. Invoke ignores null owners, then asks
 * EnsureInitialized for a delegate, giving it a factory built from the runtime type, MethodName
 * and the resolved parameter types.
 */
using static AlviRel.Common.Utilities.Injection.ThreeParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using System.Collections.Generic;

namespace AlviRel.Common.Utilities.Delegates
{
    public sealed class ThreeParameterInstanceMethod<TOwner, TParameter0, TParameter1, TParameter2>
        : InstanceMethod<TOwner, SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2>>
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
        /// Given to the base as DefaultDelegate; it ignores all four arguments and does nothing.
        /// </summary>
        private static readonly SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2> _DefaultDelegate =
            new SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2>(
                (TOwner o, TParameter0 p0, TParameter1 p1, TParameter2 p2) => { });

        private protected override SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2> DefaultDelegate => _DefaultDelegate;

        public void Invoke(TOwner owner, TParameter0 param0, TParameter1 param1, TParameter2 param2)
        {
            // A null owner makes the call a no-op, with no delegate requested.
            if (owner is null)
                return;

            // The boxed argument values go to GetOrResolveParameterTypes, and its result is the
            // signature passed to Create.
            var fieldDelegate = EnsureInitialized(owner, runtimeType => SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2>.Create(
                runtimeType,
                MethodName,
                GetOrResolveParameterTypes(new object?[] { param0, param1, param2 })));
            fieldDelegate!.Call(owner, param0, param1, param2);
        }
    }
}
