/*
 * Calls a parameterless instance method without a return value, found by name on the owner's
 * runtime type. The constructors pass the count 0 and an empty signature to InstanceMethod. Invoke
 * ignores null owners and asks EnsureInitialized for a delegate built with an empty parameter-type
 * array.
 */
using static AlviRel.Common.Utilities.Injection.ZeroParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using System.Collections.Generic;

namespace AlviRel.Common.Utilities.Delegates
{
    public sealed class ZeroParameterInstanceMethod<TOwner>
        : InstanceMethod<TOwner, SafeZeroParameterVoidInstanceMethodDelegate<TOwner>>
    {
        public ZeroParameterInstanceMethod(RuntimeTarget runtimeTarget, string methodName)
            : base(0, runtimeTarget, methodName, RuntimeType.EmptyTypes)
        {
        }

        public ZeroParameterInstanceMethod(IEnumerable<RuntimeTarget> runtimeTargets, string methodName)
            : base(0, runtimeTargets, methodName, RuntimeType.EmptyTypes)
        {
        }

        public ZeroParameterInstanceMethod(Type preSpecifiedRuntimeType, string methodName)
            : base(0, preSpecifiedRuntimeType, methodName, RuntimeType.EmptyTypes)
        {
        }

        /// <summary>
        /// Takes a parameter-type array like the other method classes' constructors, but ignores it
        /// and always passes an empty signature.
        /// </summary>
        public ZeroParameterInstanceMethod(Type preSpecifiedRuntimeType, string methodName, RuntimeType[] notUsed)
            : base(0, preSpecifiedRuntimeType, methodName, RuntimeType.EmptyTypes)
        {
        }

        /// <summary>
        /// Given to the base as DefaultDelegate; it ignores the owner and does nothing.
        /// </summary>
        private static readonly SafeZeroParameterVoidInstanceMethodDelegate<TOwner> _DefaultDelegate =
            new SafeZeroParameterVoidInstanceMethodDelegate<TOwner>(
                (TOwner o) => { });

        private protected override SafeZeroParameterVoidInstanceMethodDelegate<TOwner> DefaultDelegate => _DefaultDelegate;

        public void Invoke(TOwner owner)
        {
            if (owner is null)
                return;

            // The signature is always System.Type.EmptyTypes, so only a zero-argument method named
            // MethodName fits.
            var fieldDelegate = EnsureInitialized(owner, runtimeType => SafeZeroParameterVoidInstanceMethodDelegate<TOwner>.Create(
                runtimeType,
                MethodName,
                System.Type.EmptyTypes));
            fieldDelegate!.Call(owner);
        }
    }
}
