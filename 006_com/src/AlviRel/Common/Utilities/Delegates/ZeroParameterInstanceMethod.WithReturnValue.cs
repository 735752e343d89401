/*
 * Wraps a named parameterless instance method returning TRet so it can be called on objects whose
 * type is found at run time. Constructors pass the method name, plus targets or a fixed type, to
 * the InstanceMethod base with an empty parameter list. Invoke asks the base for a delegate
 * matching the owner's type and calls it.
 */
using static AlviRel.Common.Utilities.Injection.ZeroParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using System.Collections.Generic;

namespace AlviRel.Common.Utilities.Delegates
{
    public sealed class ZeroParameterInstanceMethod<TRet, TOwner> : InstanceMethod<TOwner, SafeZeroParameterInstanceMethodDelegate<TRet, TOwner>>
    {
        public ZeroParameterInstanceMethod(RuntimeTarget runtimeTarget, string methodName) : base(0, runtimeTarget, methodName, RuntimeType.EmptyTypes)
        {
        }

        public ZeroParameterInstanceMethod(IEnumerable<RuntimeTarget> runtimeTargets, string methodName) : base(0, runtimeTargets, methodName, RuntimeType.EmptyTypes)
        {
        }

        public ZeroParameterInstanceMethod(Type preSpecifiedRuntimeType, string methodName) : base(0, preSpecifiedRuntimeType, methodName, RuntimeType.EmptyTypes)
        {
        }

        /// <summary>
        /// The RuntimeType array is ignored and EmptyTypes is passed, so this overload matches the
        /// one above.
        /// </summary>
        public ZeroParameterInstanceMethod(Type preSpecifiedRuntimeType, string methodName, RuntimeType[] notUsed) : base(0, preSpecifiedRuntimeType, methodName, RuntimeType.EmptyTypes)
        {
        }

        private protected override SafeZeroParameterInstanceMethodDelegate<TRet, TOwner> DefaultDelegate => _DefaultDelegate;

        /// <summary>
        /// Fallback that returns default(TRet) whatever the owner.
        /// </summary>
        private static readonly SafeZeroParameterInstanceMethodDelegate<TRet, TOwner> _DefaultDelegate = new SafeZeroParameterInstanceMethodDelegate<TRet, TOwner>((TOwner o) => default(TRet));

        public TRet Invoke(TOwner owner)
        {
            // A null owner short-circuits to default(TRet) before any delegate lookup.
            if (owner == null)
            {
                return default(TRet);
            }
            SafeZeroParameterInstanceMethodDelegate<TRet, TOwner> safeZeroParameterInstanceMethodDelegate = EnsureInitialized(owner, (Type runtimeType) => SafeZeroParameterInstanceMethodDelegate<TRet, TOwner>.Create(runtimeType, MethodName, Type.EmptyTypes));
            return safeZeroParameterInstanceMethodDelegate.Call(owner);
        }
    }
}
