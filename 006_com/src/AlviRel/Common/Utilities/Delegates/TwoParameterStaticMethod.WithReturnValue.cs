/*
 * Exposes a static method with two parameters and a return value through a typed Invoke. The arity
 * 2, the target type, the method name and any parameter types go to StaticMethod. Invoke has
 * EnsureInitialized produce a SafeTwoParameterStaticMethodDelegate and then calls it with both
 * arguments.
 */
using static AlviRel.Common.Utilities.Injection.TwoParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using System;

namespace AlviRel.Common.Utilities.Delegates
{
    /// <summary>
    /// Two-argument static call that returns TRet, or default(TRet) when the type is unresolved.
    /// </summary>
    public sealed class TwoParameterStaticMethod<TRet, TParameter0, TParameter1>
        : StaticMethod<SafeTwoParameterStaticMethodDelegate<TRet, TParameter0, TParameter1>>
    {
        public TwoParameterStaticMethod(RuntimeType runtimeType, string methodName, params RuntimeType[] paramTypes)
            : base(2, runtimeType, methodName, paramTypes)
        {
        }

        public TwoParameterStaticMethod(Type runtimeType, string methodName, params RuntimeType[]? paramTypes)
            : base(2, runtimeType, methodName, paramTypes!)
        {
        }

        public TRet Invoke(TParameter0 param0, TParameter1 param1)
        {
            // The factory gets the resolved runtime type from EnsureInitialized. It also receives
            // the actual arguments, boxed in an array, so GetOrResolveParameterTypes has the
            // call's values to work with.
            var fieldDelegate = EnsureInitialized(runtimeType => SafeTwoParameterStaticMethodDelegate<TRet, TParameter0, TParameter1>.Create(
                runtimeType,
                MethodName,
                GetOrResolveParameterTypes(new object?[] { param0, param1 })));

            // Only a failed type resolution leaves the delegate null here.
            if (fieldDelegate is null)
                return default!;

            return fieldDelegate.Call(param0, param1);
        }
    }
}
