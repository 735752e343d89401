/*
 * Calls a three-parameter static method that returns a value, resolving its declaring type and
 * building the delegate on first use through StaticMethod.EnsureInitialized.
 */
using static AlviRel.Common.Utilities.Injection.ThreeParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using System;

namespace AlviRel.Common.Utilities.Delegates
{
    public sealed class ThreeParameterStaticMethod<TRet, TParameter0, TParameter1, TParameter2>
        : StaticMethod<SafeThreeParameterStaticMethodDelegate<TRet, TParameter0, TParameter1, TParameter2>>
    {
        public ThreeParameterStaticMethod(RuntimeType runtimeType, string methodName, params RuntimeType[] paramTypes)
            : base(3, runtimeType, methodName, paramTypes)
        {
        }

        /// <summary>
        /// A null parameter-type array is accepted and forwarded with the null-forgiving operator.
        /// </summary>
        public ThreeParameterStaticMethod(Type runtimeType, string methodName, params RuntimeType[]? paramTypes)
            : base(3, runtimeType, methodName, paramTypes!)
        {
        }

        public TRet Invoke(TParameter0 param0, TParameter1 param1, TParameter2 param2)
        {
            var fieldDelegate = EnsureInitialized(runtimeType => SafeThreeParameterStaticMethodDelegate<TRet, TParameter0, TParameter1, TParameter2>.Create(
                runtimeType,
                MethodName,
                GetOrResolveParameterTypes(new object?[] { param0, param1, param2 })));

            // EnsureInitialized returns null once the declaring type could not be resolved, so the
            // call yields default(TRet) instead of throwing.
            if (fieldDelegate is null)
                return default!;

            return fieldDelegate.Call(param0, param1, param2);
        }
    }
}
