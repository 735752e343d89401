#pragma warning disable CS1712 // Type parameter has no documentation for its parameter

using System;

using static AlviRel.Common.Utilities.Injection.OneParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;


namespace AlviRel.Common.Utilities.Delegates
{
    /// <summary>
    /// Represents a delegate for a one parameter static method.
    /// </summary>
    /// <typeparam name="TParameter0">The first parameter type of the static method.</typeparam>
    public sealed class OneParameterStaticMethod<TParameter0> : StaticMethod<SafeOneParameterVoidStaticMethodDelegate<TParameter0>>
    {
        /// <inheritdoc cref="OneParameterStaticMethod{TParameter0}(RuntimeType, string, RuntimeType[])"/>
        public OneParameterStaticMethod(RuntimeType runtimeType, string methodName, params RuntimeType[] paramTypes)
            : base(1, runtimeType, methodName, paramTypes)
        { }

        /// <inheritdoc cref="OneParameterStaticMethod{TParameter0}(Type, string, RuntimeType[])"/>
        public OneParameterStaticMethod(Type runtimeType, string methodName, params RuntimeType[] paramTypes)
            : base(1, runtimeType, methodName, paramTypes)
        { }

        /// <summary>
        /// Invokes the static method represented by the delegate.
        /// </summary>
        /// <param name="param0">The first parameter of the static method.</param>
        public void Invoke(TParameter0 param0) => EnsureInitialized(runtimeType => SafeOneParameterVoidStaticMethodDelegate<TParameter0>.Create(runtimeType, MethodName, GetOrResolveParameterTypes(param0)))?.Call(param0);
    }

    /// <summary>
    /// Represents a delegate for a one parameter static method.
    /// </summary>
    /// <typeparam name="TRet">The return type of the static method.</typeparam>
    /// <typeparam name="TParameter0">The first parameter type of the static method.</typeparam>
    public sealed class OneParameterStaticMethod<TRet, TParameter0> : StaticMethod<SafeOneParameterStaticMethodDelegate<TRet, TParameter0>>
    {
        /// <inheritdoc cref="OneParameterStaticMethod{TRet, TParameter0}(RuntimeType, string, RuntimeType[])"/>
        public OneParameterStaticMethod(RuntimeType runtimeType, string methodName, params RuntimeType[] paramTypes)
            : base(1, runtimeType, methodName, paramTypes)
        { }

        /// <inheritdoc cref="OneParameterStaticMethod{TRet, TParameter0}(Type, string, RuntimeType[])"/>
        public OneParameterStaticMethod(Type runtimeType, string methodName, params RuntimeType[] paramTypes)
            : base(1, runtimeType, methodName, paramTypes)
        { }
        /// <summary>
        /// Invokes the static method represented by the delegate.
        /// </summary>
        /// <param name="param0">The first parameter of the static method.</param>
        /// <returns>The method's result, or the default value if the method is not available.</returns>
        public TRet Invoke(TParameter0 param0)
        {
            // Static methods have no owner, so EnsureInitialized here takes only the factory; its
            // result may be null when the type or method cannot be found.
            var method = EnsureInitialized(runtimeType => SafeOneParameterStaticMethodDelegate<TRet, TParameter0>.Create(runtimeType, MethodName, GetOrResolveParameterTypes(param0)));
            // A null delegate means the method is unavailable, and the caller gets default(TRet)
            // instead of an exception.
            if (method == null)
            {
                // For a reference TRet this is null and for numeric types zero, so callers cannot
                // tell "unavailable" apart from a real default result.
                return default;
            }
            return method.Call(param0);
        }
    }
}
