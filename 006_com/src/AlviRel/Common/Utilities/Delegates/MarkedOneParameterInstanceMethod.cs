/*
 * Calls a one-parameter instance method, named through the marker type, on the value a marker
 * wraps. One class is for void methods and one is for methods that return a value. Invoke returns
 * at once for a null value. Otherwise it asks the base EnsureInitialized for a delegate tied to
 * the value's runtime type, building one with Create when needed, and then calls it with the
 * argument.
 */
using static AlviRel.Common.Utilities.Injection.OneParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.TypeUtils.Internal;
// ReSharper disable All

namespace AlviRel.Common.Utilities.Delegates
{
	public sealed class MarkedOneParameterInstanceMethod<TMarker, TOwner, TParameter0> :
		InstanceMethod<TOwner, SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0>>
	{
		/// <summary>
		/// A no-op used as the base's DefaultDelegate and shared by all instances of the same
		/// generic arguments.
		/// </summary>
		private static readonly SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0> _DefaultDelegate =
			new SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0>((o, p0) => { });

		private protected override SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0> DefaultDelegate =>
			_DefaultDelegate;

		public void Invoke(Marker<TMarker, TOwner> marked, TParameter0 param0)
		{
			// Returning here means no delegate is built and nothing is resolved for a null owner.
			if (marked.Value == null)
			{
				return;
			}

			// The factory gets the runtime type from EnsureInitialized; param0 only confirms the
			// count of one before the cached declared types are used.
			EnsureInitialized(marked.Value, (runtimeType) =>
				SafeOneParameterVoidInstanceMethodDelegate<TOwner, TParameter0>.Create(
					runtimeType,
					MethodName, GetOrResolveParameterTypes(param0))).Call(marked.Value, param0);
		}

		/// <summary>
		/// The count 1 must equal the length of the resolved method's ParameterTypes, or the base
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		public MarkedOneParameterInstanceMethod(MarkedName methodName) : base(1,
			RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(),
			RuntimeTargetCache<TMarker>.ResolveMethod(methodName.Name))
		{
		}

		public MarkedOneParameterInstanceMethod(string methodName) : this((MarkedName)methodName)
		{
		}
	}

	public sealed class MarkedOneParameterInstanceMethod<TRet, TMarker, TOwner, TParameter0> :
		InstanceMethod<TOwner, SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0>>
	{
		private static readonly SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0>
			_DefaultDelegate =
				new SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0>((o, p0) => default(TRet));

		private protected override SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0> DefaultDelegate =>
			_DefaultDelegate;

		public TRet Invoke(Marker<TMarker, TOwner> marked, TParameter0 param0)
		{
			if (marked.Value == null)
			{
				// Yields default(TRet) for a null owner, so 0 for an int or null for a reference
				// type.
				return default(TRet);
			}

			return EnsureInitialized(marked.Value, (runtimeType) =>
					SafeOneParameterInstanceMethodDelegate<TRet, TOwner, TParameter0>.Create(runtimeType, MethodName,
						GetOrResolveParameterTypes(param0)))
				.Call(marked.Value, param0);
		}

		public MarkedOneParameterInstanceMethod(MarkedName methodName) : base(1,
			RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(),
			RuntimeTargetCache<TMarker>.ResolveMethod(methodName.Name))
		{
		}

		public MarkedOneParameterInstanceMethod(string methodName) : this((MarkedName)methodName)
		{
		}
	}
}
