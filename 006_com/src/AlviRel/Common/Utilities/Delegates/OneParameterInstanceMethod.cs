#pragma warning disable CS1712 // Type parameter has no documentation for its parameter

using System;
using System.Collections.Generic;

using static AlviRel.Common.Utilities.Injection.OneParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.Delegates
{
    /// <summary>
    /// Represents an instance method delegate for one parameter.
    /// </summary>
    public sealed class OneParameterInstanceMethod<TOwner, TParameter0> : InstanceMethod<TOwner, SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0>>
    {
        /// <summary>
        /// The default delegate used when the method cannot be resolved. This method is a no-op.
        /// </summary>
        private static readonly SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0> _DefaultDelegate = new SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0>((o, p0) => { });

        /// <summary>
        /// <see cref="RuntimeTargetingBase{TOwner,TDelegate}.DefaultDelegate"/>
        /// </summary>
        private protected override SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0> DefaultDelegate => _DefaultDelegate;

        /// <inheritdoc cref="OneParameterInstanceMethod{TOwner, TParameter0}(RuntimeTarget, string, RuntimeType[])"/>
        public OneParameterInstanceMethod(RuntimeTarget runtimeTarget, string methodName, params RuntimeType[] paramTypes)
            : base(1, runtimeTarget, methodName, paramTypes)
        { }

        /// <inheritdoc cref="OneParameterInstanceMethod(IEnumerable{RuntimeTarget}, string, RuntimeType[])"/>
        public OneParameterInstanceMethod(IEnumerable<RuntimeTarget> runtimeTargets, string methodName, params RuntimeType[] paramTypes)
            : base(1, runtimeTargets, methodName, paramTypes)
        { }

        /// <inheritdoc cref="OneParameterInstanceMethod{TOwner, TParameter0}(Type, string, RuntimeType[])"/>
        public OneParameterInstanceMethod(Type preSpecifiedRuntimeType, string methodName, params RuntimeType[] paramTypes)
            : base(1, preSpecifiedRuntimeType, methodName, paramTypes)
        { }

        /// <summary>
        /// Invokes the method. If the owner is null or the method is not found, this method will do nothing.
        /// </summary>
        /// <param name="owner">
        /// The owner of the method.
        /// </param>
        /// <param name="param0">The first parameter value.</param>
        public void Invoke(TOwner owner, TParameter0 param0)
        {
            // A null owner has no runtime type to resolve against, so it returns before any
            // initialization and leaves the cached pair untouched.
            if (owner == null)
            {
                // Nothing is called, not even the no-op default delegate, so a null owner never
                // causes a lookup or a log line.
                return;
            }
            // The factory runs only when the cached pair does not match this owner; the parameter
            // types may be resolved from param0 at that point, so the first non-null owner's call
            // decides the lookup.
            EnsureInitialized(owner, runtimeType => SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0>.Create(runtimeType, MethodName, GetOrResolveParameterTypes(param0))).Call(owner, param0);
        }
    }

    /// <summary>
    /// Represents an instance method delegate for one parameter.
    /// </summary>
    /// <typeparam name="TRet">The return type of the method.</typeparam>
    /// <typeparam name="TOwner">The owner type of the method.</typeparam>
    /// <typeparam name="TParameter0">The first parameter type of the method.</typeparam>
    public sealed class OneParameterInstanceMethod<TRet, TOwner, TParameter0> : InstanceMethod<TOwner, SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0>>
    {
        /// <summary>
        /// The default delegate used when the method cannot be resolved. It returns the default value.
        /// </summary>
        private static readonly SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0> _DefaultDelegate =
            new SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0>((o, p) => default);

        /// <inheritdoc cref="OneParameterInstanceMethod{TRet, TOwner, TParameter0}(RuntimeTarget, string, RuntimeType[])"/>
        public OneParameterInstanceMethod(RuntimeTarget runtimeTarget, string methodName, params RuntimeType[] paramTypes)
            : base(1, runtimeTarget, methodName, paramTypes)
        { }

        /// <inheritdoc cref="OneParameterInstanceMethod(IEnumerable{RuntimeTarget}, string, RuntimeType[])"/>
        public OneParameterInstanceMethod(IEnumerable<RuntimeTarget> runtimeTargets, string methodName, params RuntimeType[] paramTypes)
            : base(1, runtimeTargets, methodName, paramTypes)
        { }

        /// <inheritdoc cref="OneParameterInstanceMethod{TRet, TOwner, TParameter0}(Type, string, RuntimeType[])"/>
        public OneParameterInstanceMethod(Type preSpecifiedRuntimeType, string methodName, params RuntimeType[] paramTypes)
            : base(1, preSpecifiedRuntimeType, methodName, paramTypes)
        { }

        /// <summary>
        /// <see cref="RuntimeTargetingBase{TOwner,TDelegate}.DefaultDelegate"/>
        /// </summary>
        private protected override SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0> DefaultDelegate => _DefaultDelegate;


        /// <summary>
        /// Invokes the method. If the owner is null or the method is not found, the default value is returned.
        /// </summary>
        /// <param name="owner">
        /// The owner of the method.
        /// </param>
        /// <param name="param0">The first parameter value.</param>
        public TRet Invoke(TOwner owner, TParameter0 param0)
        {
            // For a null owner this returns default(TRet), which is null for reference types and
            // zero for numeric types, matching what the default delegate returns.
            if (owner == null)
            {
                return default;
            }
            // The base class never hands back null here, so Call is safe to chain; an unresolved
            // method yields the default delegate and therefore default(TRet).
            return EnsureInitialized(owner, runtimeType => SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0>.Create(runtimeType, MethodName, GetOrResolveParameterTypes(param0))).Call(owner, param0);
        }
    }
}
