/*
 * Void counterpart of the value-returning static wrapper. It invokes a named parameterless static
 * method, taking its delegate from the StaticMethod base, which is given the type and name.
 */
using static AlviRel.Common.Utilities.Injection.ZeroParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using System;

namespace AlviRel.Common.Utilities.Delegates
{
    public sealed class ZeroParameterStaticMethod : StaticMethod<SafeZeroParameterVoidStaticMethodDelegate>
    {
        public ZeroParameterStaticMethod(RuntimeType runtimeType, string methodName) : base(0, runtimeType, methodName, RuntimeType.EmptyTypes)
        {
        }

        public ZeroParameterStaticMethod(Type runtimeType, string methodName) : base(0, runtimeType, methodName, RuntimeType.EmptyTypes)
        {
        }

        public void Invoke()
        {
            // The null-conditional call makes Invoke do nothing when no delegate is available.
            EnsureInitialized((Type runtimeType) => SafeZeroParameterVoidStaticMethodDelegate.Create(runtimeType, MethodName, Type.EmptyTypes))?.Call();
        }
    }
}
