/*
 * Calls a two-parameter static method with no return value, resolving its declaring type and
 * building the delegate on first use through StaticMethod.EnsureInitialized.
 */
using static AlviRel.Common.Utilities.Injection.TwoParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using System;

namespace AlviRel.Common.Utilities.Delegates
{
    public sealed class TwoParameterStaticMethod<TParameter0, TParameter1>
        : StaticMethod<SafeTwoParameterVoidStaticMethodDelegate<TParameter0, TParameter1>>
    {
        public TwoParameterStaticMethod(RuntimeType runtimeType, string methodName, params RuntimeType[] paramTypes)
            : base(2, runtimeType, methodName, paramTypes)
        {
        }

        /// <summary>
        /// A null parameter-type array is accepted and forwarded with the null-forgiving operator.
        /// </summary>
        public TwoParameterStaticMethod(Type runtimeType, string methodName, params RuntimeType[]? paramTypes)
            : base(2, runtimeType, methodName, paramTypes!)
        {
        }

        public void Invoke(TParameter0 param0, TParameter1 param1)
        {
            var fieldDelegate = EnsureInitialized(runtimeType => SafeTwoParameterVoidStaticMethodDelegate<TParameter0, TParameter1>.Create(
                runtimeType,
                MethodName,
                GetOrResolveParameterTypes(new object?[] { param0, param1 })));
            // The null-conditional call turns an unresolved type into a silent no-op.
            fieldDelegate?.Call(param0, param1);
        }
    }
}
