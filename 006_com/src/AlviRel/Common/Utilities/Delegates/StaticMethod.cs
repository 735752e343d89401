/*
 * Binds a named static method to a delegate on first use and caches the result. Every public
 * constructor sets exactly one of a ready Type or a RuntimeType to resolve, after the private
 * constructor rejects a null or empty name. Derived classes pass EnsureInitialized a factory that
 * turns the resolved type into a delegate.
 */
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.TypeUtils.Internal;
using AlviRel.Log;
using System;

namespace AlviRel.Common.Utilities.Delegates
{
    public abstract class StaticMethod<TDelegate> : DelegateBase
    {
        private readonly Type? _preSpecifiedRuntimeType;
        private readonly RuntimeType? _runtimeType;
        private readonly string _methodName;

        protected string MethodName => _methodName;

        /// <summary>
        /// Once set, every later EnsureInitialized returns default without trying to resolve again.
        /// </summary>
        private volatile bool _initializationFailed;
        private volatile TypeDelegatePair<TDelegate>? _runtimePair;

        private StaticMethod(int paramCount, string methodName, RuntimeType[] paramTypes) : base(paramCount, paramTypes)
        {
            if (String.IsNullOrEmpty(methodName))
                throw new ArgumentException($"'{nameof(methodName)}' cannot be null or empty.", nameof(methodName));

            _methodName = methodName;
        }

        protected StaticMethod(int paramCount, RuntimeType runtimeType, string methodName, RuntimeType[] paramTypes)
        : this(paramCount, methodName, paramTypes)
        {
            if (runtimeType is null)
                throw new ArgumentNullException(nameof(runtimeType));

            _runtimeType = runtimeType;
        }

        protected StaticMethod(int paramCount, Type runtimeType, string methodName, RuntimeType[] paramTypes)
            : this(paramCount, methodName, paramTypes)
        {
            if (runtimeType == null)
                throw new ArgumentNullException(nameof(runtimeType));

            _preSpecifiedRuntimeType = runtimeType;
        }

        private static readonly LazyLogger Log = new LazyLogger("AlviRel.Utils.Delegates.StaticMethod");
        protected TDelegate? EnsureInitialized(Func<Type, TDelegate> reinitializeFunc)
        {
            if (_initializationFailed)
                return default;

            // The volatile field is read once into a local; there is no lock, so racing first
            // calls can each run the factory, and the later write to _runtimePair wins.
            var pair = _runtimePair;
            if (pair != null)
                return pair.Delegate;

            // A ready Type takes precedence; the null-forgiving dereference holds because the
            // constructors that leave it null always set _runtimeType.
            var runtimeType = _preSpecifiedRuntimeType;
            if (runtimeType is null)
            {
                runtimeType = _runtimeType!.GetOrResolveType();
                if (runtimeType is null)
                {
                    _initializationFailed = true;
                    return default;
                }
            }

            // If the factory throws, nothing is cached and no failure is recorded, so the next
            // call tries again.
            var runtimeDelegate = reinitializeFunc(runtimeType);
            Log.Trace($"Initialized with '{runtimeType.AssemblyQualifiedName}'");
            _runtimePair = new TypeDelegatePair<TDelegate>(runtimeType, runtimeDelegate);
            return runtimeDelegate;
        }
    }
}
