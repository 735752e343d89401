/*
 * Wraps a named zero-argument instance method, found on one or more runtime targets or a
 * pre-specified type, as a delegate returning TRet; resolution and caching go through the base
 * class's EnsureInitialized, which receives a factory.
 */
using System;
using AlviRel.Common.Utilities.Injection.ZeroParameterMethods;
using System.Runtime.CompilerServices;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Common.Utilities.Delegates
{
    public sealed class ZeroParameterInstanceMethod<TRet, TOwner> : InstanceMethod<TOwner, SafeZeroParameterInstanceMethodDelegate<TRet, TOwner>>
    {
        public ZeroParameterInstanceMethod(RuntimeTarget runtimeTarget, string methodName)
            : base(0, runtimeTarget, methodName, RuntimeType.EmptyTypes)
        {
        }

        public ZeroParameterInstanceMethod(System.Collections.Generic.IEnumerable<RuntimeTarget>runtimeTargets, string methodName)
          : base(0, runtimeTargets, methodName, RuntimeType.EmptyTypes)
        {
        }

        public ZeroParameterInstanceMethod(Type preSpecifiedRuntimeType, string methodName)
            : base(0, preSpecifiedRuntimeType, methodName, RuntimeType.EmptyTypes)
        {
        }

        /// <summary>
        /// The RuntimeType[] argument is ignored; RuntimeType.EmptyTypes is passed to the base
        /// regardless.
        /// </summary>
        public ZeroParameterInstanceMethod(Type preSpecifiedRuntimeType, string methodName, RuntimeType[] notUsed)
          : base(0, preSpecifiedRuntimeType, methodName, RuntimeType.EmptyTypes)
        {
        }

        private protected override SafeZeroParameterInstanceMethodDelegate<TRet, TOwner> DefaultDelegate => _DefaultDelegate;

        /// <summary>
        /// Static, so shared by all instances of one closed generic type; it ignores the owner and
        /// yields default(TRet), e.g. null for a string or 0 for an int.
        /// </summary>
        private static readonly SafeZeroParameterInstanceMethodDelegate<TRet, TOwner> _DefaultDelegate = new(o => default);


        public TRet Invoke(TOwner owner)
        {
            // A null owner short-circuits to default(TRet) before any method lookup happens.
            if (owner == null) return default;
            // The factory gets the runtime type chosen by the base and binds MethodName with no
            // parameters (Type.EmptyTypes).
            var call = EnsureInitialized(owner, runtimeType => SafeZeroParameterInstanceMethodDelegate<TRet, TOwner>.Create(runtimeType, MethodName, Type.EmptyTypes));
            return call.Call(owner);
        }
    }
}
