/*
 * Calls a three-parameter static method with no return value, resolving its declaring type and
 * building the delegate on first use through StaticMethod.EnsureInitialized.
 */
using static AlviRel.Common.Utilities.Injection.ThreeParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using System;

namespace AlviRel.Common.Utilities.Delegates
{
    public sealed class ThreeParameterStaticMethod<TParameter0, TParameter1, TParameter2>
        : StaticMethod<SafeThreeParameterVoidStaticMethodDelegate<TParameter0, TParameter1, TParameter2>>
    {
        public ThreeParameterStaticMethod(RuntimeType runtimeType, string methodName, params RuntimeType[] paramTypes)
            : base(3, runtimeType, methodName, paramTypes)
        {
        }

        public ThreeParameterStaticMethod(Type runtimeType, string methodName, params RuntimeType[]? paramTypes)
            : base(3, runtimeType, methodName, paramTypes!)
        {
        }

        public void Invoke(TParameter0 param0, TParameter1 param1, TParameter2 param2)
        {
            // The boxed argument values are passed to GetOrResolveParameterTypes to form the
            // signature given to Create.
            var fieldDelegate = EnsureInitialized(runtimeType => SafeThreeParameterVoidStaticMethodDelegate<TParameter0, TParameter1, TParameter2>.Create(
                runtimeType,
                MethodName,
                GetOrResolveParameterTypes(new object?[] { param0, param1, param2 })));
            // The null-conditional call turns an unresolved type into a silent no-op.
            fieldDelegate?.Call(param0, param1, param2);
        }
    }
}
