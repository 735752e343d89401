/*
 * Wraps a named zero-argument static method, given as a RuntimeType or a Type, as a delegate; one
 * class handles void methods and the generic one returns TRet. Both hand the base class's
 * EnsureInitialized a factory that binds MethodName with no parameters.
 */
using System;
using AlviRel.Common.Utilities.Injection.ZeroParameterMethods;
using System.Runtime.CompilerServices;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Common.Utilities.Delegates
{
    public sealed class ZeroParameterStaticMethod : StaticMethod<SafeZeroParameterVoidStaticMethodDelegate>
    {
        public ZeroParameterStaticMethod(RuntimeType runtimeType, string methodName)
            : base(0, runtimeType, methodName, RuntimeType.EmptyTypes)
        {
        }

        public ZeroParameterStaticMethod(Type runtimeType, string methodName)
            : base(0, runtimeType, methodName, RuntimeType.EmptyTypes)
        {
        }

        public void Invoke()
        {
            var call = EnsureInitialized(runtimeType => SafeZeroParameterVoidStaticMethodDelegate.Create(runtimeType, MethodName, Type.EmptyTypes));
            // If no delegate was produced the call is skipped silently.
            call?.Call();
        }
    }

    public sealed class ZeroParameterStaticMethod<TRet> : StaticMethod<SafeZeroParameterStaticMethodDelegate<TRet>>
    {
        public ZeroParameterStaticMethod(RuntimeType runtimeType, string methodName)
            : base(0, runtimeType, methodName, RuntimeType.EmptyTypes)
        {
        }

        public ZeroParameterStaticMethod(Type runtimeType, string methodName)
            : base(0, runtimeType, methodName, RuntimeType.EmptyTypes)
        {
        }

        public TRet Invoke()
        {
            var call = EnsureInitialized(runtimeType => SafeZeroParameterStaticMethodDelegate<TRet>.Create(runtimeType, MethodName, Type.EmptyTypes));
            // A null delegate yields default(TRet), so a caller cannot tell a method that was not
            // bound from one that returned the default.
            return call == null ? default : call.Call();
        }
    }
}
