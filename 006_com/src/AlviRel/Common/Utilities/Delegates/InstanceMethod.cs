/*
 * Calls an instance method, chosen by name, on objects whose concrete type is only known at run
 * time. Each constructor checks the expected parameter count, the method name and the declared
 * parameter types. It then hands either one pre-specified runtime type or a set of runtime targets
 * to RuntimeTargetingBase. Subclasses supply a fallback delegate through DefaultDelegate. When
 * they build their own delegate they call GetOrResolveParameterTypes, which resolves the declared
 * parameter types once and caches them for every later call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.TypeUtils.Internal;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.Delegates
{
	public abstract class InstanceMethod<TOwner, TDelegate> : RuntimeTargetingBase<TOwner, TDelegate>
	{
		private readonly RuntimeType[] _paramTypes;
		/// <summary>
		/// Null until the first GetOrResolveParameterTypes call, then holds the resolved types for
		/// the rest of the instance's life.
		/// </summary>
		private Type[] _resolvedParamTypes;
		private readonly string _methodName;
		private protected string MethodName => _methodName;

		private InstanceMethod(int paramCount, string methodName, RuntimeType[] paramTypes, Type runtimeType) : base(runtimeType)
		{
			CheckCommonParams(paramCount, methodName, paramTypes);

			_methodName = methodName;
			_paramTypes = paramTypes;
		}

		private InstanceMethod(int paramCount, string methodName, RuntimeType[] paramTypes,
			IEnumerable<RuntimeTarget> runtimeTargets) : base(runtimeTargets)
		{
			CheckCommonParams(paramCount, methodName, paramTypes);

			_methodName = methodName;
			_paramTypes = paramTypes;
		}

		/// <summary>
		/// Runs after the base constructor has already taken the runtime type or targets. For
		/// example, paramCount 2 with three paramTypes throws ArgumentOutOfRangeException, and a
		/// null or empty methodName throws ArgumentException.
		/// </summary>
		private void CheckCommonParams(int paramCount, string methodName, RuntimeType[] paramTypes)
		{
			if (paramTypes == null)
			{
				throw new ArgumentNullException(nameof(paramTypes));
			}

			if (paramTypes.Length != paramCount)
			{
				throw new ArgumentOutOfRangeException(
					$"'{nameof(paramTypes)}' has to be of length {paramCount}");
			}

			if (string.IsNullOrEmpty(methodName))
			{
				throw new ArgumentException("'methodName' cannot be null or empty.", nameof(methodName));
			}
		}

		private protected InstanceMethod(int paramCount, Type preSpecifiedRuntimeType, string methodName,
			RuntimeType[] paramTypes) : this(paramCount, methodName, paramTypes, preSpecifiedRuntimeType)
		{
		}

		/// <summary>
		/// A null target throws here, before it is wrapped into a one-element array for the base.
		/// </summary>
		private protected InstanceMethod(int paramCount, RuntimeTarget runtimeTarget,
			string methodName, RuntimeType[] paramTypes)
			: this(paramCount, methodName, paramTypes,
				new[] {runtimeTarget ?? throw new ArgumentNullException(nameof(runtimeTarget))})
		{
		}

		private protected InstanceMethod(int paramCount, IEnumerable<RuntimeTarget> runtimeTargets,
			string methodName, RuntimeType[] paramTypes)
			: this(paramCount, methodName, paramTypes, runtimeTargets)
		{
		}

		/// <summary>
		/// method must not be null, because its Name and ParameterTypes are read to feed the same
		/// checks as the string-based overloads.
		/// </summary>
		private protected InstanceMethod(int paramCount,
			IEnumerable<RuntimeTarget> runtimeTargets,
			IReflectionMethod method)
			: this(paramCount, method.Name, method.ParameterTypes, runtimeTargets)
		{
		}

		/// <summary>
		/// Only the Target of each marker entry reaches the base; the Select projection is deferred
		/// until the base enumerates it.
		/// </summary>
		private protected InstanceMethod(int paramCount,
			IEnumerable<RuntimeTargetByMarker> runtimeTargets, string methodName,
			RuntimeType[] paramTypes) : this(paramCount, methodName, paramTypes, runtimeTargets.Select(kvp => kvp.Target)
		)
		{
		}

		private protected InstanceMethod(int paramCount,
			IEnumerable<RuntimeTargetByMarker> runtimeTargets,
			IReflectionMethod method) :
			this(paramCount, method.Name, method.ParameterTypes, runtimeTargets.Select(kvp => kvp.Target))
		{
		}

		/// <summary>
		/// The values are only counted against the declared types and never inspected for their
		/// runtime types. Three values against two declared types throws ArgumentException. If
		/// calls race, LazyInitializer may run the factory more than once, but it publishes a
		/// single array.
		/// </summary>
		private protected Type[] GetOrResolveParameterTypes(params object[] paramValues)
		{
			if (paramValues == null)
			{
				throw new ArgumentNullException(nameof(paramValues));
			}

			if (paramValues.Length != _paramTypes.Length)
			{
				throw new ArgumentException(
					$"Number of parameters in {nameof(paramValues)} ({paramValues.Length}) does not match expected parameter count of {_paramTypes.Length}");
			}

			return LazyInitializer.EnsureInitialized(ref _resolvedParamTypes, () =>
			{
				var types = new Type[_paramTypes.Length];

				for (var i = 0; i < _paramTypes.Length; i++)
				{
					types[i] = _paramTypes[i].GetOrResolveType();
				}

				return types;
			});
		}

		/// <summary>
		/// Every instance method wrapper writes to the same shared InstanceMethodLogger.
		/// </summary>
		private protected override ILogger Log => InstanceMethodLogger.Log;
		/// <summary>
		/// Re-declared abstract so that each concrete wrapper must provide its own fallback
		/// delegate.
		/// </summary>
		private protected abstract override TDelegate DefaultDelegate { get; }
	}
}
