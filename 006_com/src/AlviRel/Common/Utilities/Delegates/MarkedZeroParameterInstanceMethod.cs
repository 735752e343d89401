/*
 * Calls a parameterless instance method, named through the marker type, on the value a marker
 * wraps. It has void and value-returning variants. Invoke skips a null owner. It then gets or
 * builds a delegate for the owner's runtime type through the base EnsureInitialized and calls it
 * with the owner alone.
 */
using static AlviRel.Common.Utilities.Injection.ZeroParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.TypeUtils.Internal;
// ReSharper disable All

namespace AlviRel.Common.Utilities.Delegates
{
	public sealed class MarkedZeroParameterInstanceMethod<TMarker, TOwner> : InstanceMethod<TOwner,
		SafeZeroParameterVoidInstanceMethodDelegate<TOwner>>
	{
		/// <summary>
		/// A no-op exposed as DefaultDelegate and shared across instances with the same generic
		/// arguments.
		/// </summary>
		private static readonly SafeZeroParameterVoidInstanceMethodDelegate<TOwner> _DefaultDelegate =
			new SafeZeroParameterVoidInstanceMethodDelegate<TOwner>(o => { });

		private protected override SafeZeroParameterVoidInstanceMethodDelegate<TOwner> DefaultDelegate => _DefaultDelegate;

		public void Invoke(Marker<TMarker, TOwner> marked)
		{
			// A null owner returns before any delegate is created.
			if (marked.Value == null)
			{
				return;
			}

			// Calling GetOrResolveParameterTypes with no arguments passes an empty params array.
			// Its length 0 matches the declared count, so the cached resolved array is empty.
			EnsureInitialized(marked.Value, (runtimeType) =>
					SafeZeroParameterVoidInstanceMethodDelegate<TOwner>.Create(runtimeType, MethodName,
						GetOrResolveParameterTypes()))
				.Call(marked.Value);
		}

		/// <summary>
		/// The count 0 requires the resolved method to declare no parameter types.
		/// </summary>
		public MarkedZeroParameterInstanceMethod(MarkedName methodName) : base(
			0,
			RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(), RuntimeTargetCache<TMarker>.ResolveMethod(methodName.Name))
		{
		}

		public MarkedZeroParameterInstanceMethod(string methodName) : this((MarkedName)methodName)
		{
		}
	}

	public sealed class MarkedZeroParameterInstanceMethod<TRet, TMarker, TOwner> : InstanceMethod<TOwner,
		SafeZeroParameterInstanceMethodDelegate<TRet, TOwner>>
	{
		/// <summary>
		/// Returns default(TRet) and is the base's fallback delegate for this variant.
		/// </summary>
		private static readonly SafeZeroParameterInstanceMethodDelegate<TRet, TOwner> _DefaultDelegate =
			new SafeZeroParameterInstanceMethodDelegate<TRet, TOwner>(o => default(TRet));

		private protected override SafeZeroParameterInstanceMethodDelegate<TRet, TOwner> DefaultDelegate => _DefaultDelegate;

		public TRet Invoke(Marker<TMarker, TOwner> marked)
		{
			if (marked.Value == null)
			{
				// For a null owner the result is default(TRet) rather than a call.
				return default(TRet);
			}

			return EnsureInitialized(marked.Value, (runtimeType) =>
				SafeZeroParameterInstanceMethodDelegate<TRet, TOwner>.Create(runtimeType,
					MethodName, GetOrResolveParameterTypes())).Call(marked.Value);
		}

		public MarkedZeroParameterInstanceMethod(MarkedName methodName) : base(
			0,
			RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(),
			RuntimeTargetCache<TMarker>.ResolveMethod(methodName.Name))
		{
		}

		public MarkedZeroParameterInstanceMethod(string methodName) : this((MarkedName)methodName)
		{
		}
	}
}
