/*
 * Base for wrappers that call one named instance method with a fixed parameter count on objects
 * whose type is found at run time. Every protected constructor funnels into one of two private
 * constructors, which validate the count, name and declared parameter types before storing them,
 * and hand either a single type or a set of runtime targets to the base class. Derived invokers
 * call GetOrResolveParameterTypes from their delegate factories; it resolves the declared
 * parameter types once and caches the array for all later calls. Logging goes through the shared
 * InstanceMethodLogger.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TypeUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection.Emit;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using AlviRel.Common.Utilities.TypeUtils.Internal;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.Delegates
{
    internal abstract class InstanceMethod<TOwner, TDelegate> : RuntimeTargetingBase<TOwner, TDelegate>
    {
        #region Fields
        /// <summary>
        /// Declared parameter types; after construction the length always equals the paramCount
        /// that was passed in.
        /// </summary>
        private readonly RuntimeType[] _paramTypes;
        /// <summary>
        /// Null until the first GetOrResolveParameterTypes call fills it; every later call returns
        /// the same array.
        /// </summary>
        private Type[] _resolvedParamTypes;
        private readonly string _methodName;
        #endregion Fields

        #region Abstracts
        private protected abstract override TDelegate DefaultDelegate { get; }
        #endregion Abstract

        #region Properties
        private protected string MethodName => _methodName;
        #endregion Properties

        #region Constructors
        private InstanceMethod(int paramCount, string methodName, RuntimeType[] paramTypes, Type runtimeType) : base(runtimeType)
        {
            CheckCommonParams(paramCount, methodName, paramTypes);

            _methodName = methodName;
            _paramTypes = paramTypes;
        }

        private InstanceMethod(int paramCount, string methodName, RuntimeType[] paramTypes, IEnumerable<RuntimeTarget> runtimeTargets) : base(runtimeTargets)
        {
            CheckCommonParams(paramCount, methodName, paramTypes);

            _methodName = methodName;
            _paramTypes = paramTypes;
        }

        private void CheckCommonParams(int paramCount, string methodName, RuntimeType[] paramTypes)
        {
            if (paramTypes == null)
            {
                throw new ArgumentNullException(nameof(paramTypes));
            }

            // The count must match exactly: a method resolved with three parameter types, given to
            // a two-parameter subclass (paramCount 2), throws here.
            if (paramTypes.Length != paramCount)
            {
                throw new ArgumentOutOfRangeException($"'{nameof(paramTypes)}' has to be of length {paramCount}");
            }

            if (string.IsNullOrEmpty(methodName))
            {
                throw new ArgumentException($"'{nameof(methodName)}' cannot be null or empty.", nameof(methodName));
            }
        }

        private protected InstanceMethod(int paramCount, Type preSpecifiedRuntimeType, string methodName, RuntimeType[] paramTypes) : this(paramCount, methodName, paramTypes, preSpecifiedRuntimeType)
        {

        }

        /// <summary>
        /// A null target is rejected before it is wrapped in a one-element array, because the array
        /// itself would never be null.
        /// </summary>
        private protected InstanceMethod(int paramCount, RuntimeTarget runtimeTarget, string methodName, RuntimeType[] paramTypes) : this(paramCount, methodName, paramTypes, new[] { runtimeTarget ?? throw new ArgumentNullException(nameof(runtimeTarget)) })
        { }

        private protected InstanceMethod(int paramCount, IEnumerable<RuntimeTarget> runtimeTargets, string methodName, RuntimeType[] paramTypes) : this(paramCount, methodName, paramTypes, runtimeTargets)
        { }

        private protected InstanceMethod(int paramCount, IEnumerable<RuntimeTarget> runtimeTargets, IReflectionMethod method) : this(paramCount, method.Name, method.ParameterTypes, runtimeTargets)
        { }

        /// <summary>
        /// Only the Target of each marker pairing is kept and passed on as a deferred Select; a
        /// null sequence makes Select throw ArgumentNullException.
        /// </summary>
        private protected InstanceMethod(int paramCount, IEnumerable<RuntimeTargetByMarker> runtimeTargets, string methodName, RuntimeType[] paramTypes)
            : this(paramCount, methodName, paramTypes, runtimeTargets.Select(kvp => kvp.Target))
        {
        }

        private protected InstanceMethod(int paramCount, IEnumerable<RuntimeTargetByMarker> runtimeTargets, IReflectionMethod method)
            : this(paramCount, method.Name, method.ParameterTypes, runtimeTargets.Select(kvp => kvp.Target))
        {
        }
        #endregion Constructors

        private protected Type[] GetOrResolveParameterTypes(params object[] paramValues)
        {
            if (paramValues == null)
            {
                throw new ArgumentNullException(nameof(paramValues));
            }

            // The values are only counted, never inspected, so their runtime types play no part in
            // resolution.
            if (paramValues.Length != _paramTypes.Length)
            {
                throw new ArgumentException($"Number of parameters in {nameof(paramValues)} ({paramValues.Length}) does not match expected parameter count of {_paramTypes.Length}");
            }

            // LazyInitializer keeps the first array stored; under a race the factory may run more
            // than once, but all callers get the stored array. If GetOrResolveType throws, the
            // field stays null and the next call tries again.
            return LazyInitializer.EnsureInitialized(ref _resolvedParamTypes, () =>
            {
                Type[] ret = new Type[_paramTypes.Length];
                for (int i = 0; i < _paramTypes.Length; i++)
                {
                    ret[i] = _paramTypes[i].GetOrResolveType();
                }

                return ret;
            });
        }

        private protected override ILogger Log => InstanceMethodLogger.Log;
    }
}
