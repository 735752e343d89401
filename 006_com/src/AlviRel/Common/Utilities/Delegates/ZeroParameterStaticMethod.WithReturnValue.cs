/*
 * Calls a named parameterless static method returning TRet on a type given as RuntimeType or Type.
 * Invoke has the StaticMethod base supply the delegate, built from the type and method name.
 */
using static AlviRel.Common.Utilities.Injection.ZeroParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using System;

namespace AlviRel.Common.Utilities.Delegates
{
    public sealed class ZeroParameterStaticMethod<TRet> : StaticMethod<SafeZeroParameterStaticMethodDelegate<TRet>>
    {
        public ZeroParameterStaticMethod(RuntimeType runtimeType, string methodName) : base(0, runtimeType, methodName, RuntimeType.EmptyTypes)
        {
        }

        public ZeroParameterStaticMethod(Type runtimeType, string methodName) : base(0, runtimeType, methodName, RuntimeType.EmptyTypes)
        {
        }

        public TRet Invoke()
        {
            SafeZeroParameterStaticMethodDelegate<TRet> safeZeroParameterStaticMethodDelegate = EnsureInitialized((Type runtimeType) => SafeZeroParameterStaticMethodDelegate<TRet>.Create(runtimeType, MethodName, Type.EmptyTypes));
            // A null delegate from EnsureInitialized yields default(TRet) instead of throwing.
            if (safeZeroParameterStaticMethodDelegate != null)
            {
                return safeZeroParameterStaticMethodDelegate.Call();
            }
            return default(TRet);
        }
    }
}
