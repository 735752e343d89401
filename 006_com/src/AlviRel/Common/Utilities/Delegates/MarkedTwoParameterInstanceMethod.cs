/*
 * Calls a two-parameter instance method, named through the marker type, on the value a marker
 * wraps. It has void and value-returning variants. Invoke ignores a null owner. Otherwise it uses
 * the base EnsureInitialized to obtain a delegate for the owner's runtime type, creating one from
 * MethodName and the cached declared parameter types when needed, and calls it.
 */
using static AlviRel.Common.Utilities.Injection.TwoParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.TypeUtils.Internal;
// ReSharper disable All

namespace AlviRel.Common.Utilities.Delegates
{
	public sealed class MarkedTwoParameterInstanceMethod<TMarker, TOwner, TParameter0, TParameter1> :
		InstanceMethod<TOwner, SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1>>
	{
		/// <summary>
		/// A no-op shared by all instances with the same generic arguments and exposed as
		/// DefaultDelegate.
		/// </summary>
		private static readonly SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1>
			_DefaultDelegate =
				new SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1>((o, p0, p1) => { });

		private protected override SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1> DefaultDelegate =>
			_DefaultDelegate;

		public void Invoke(Marker<TMarker, TOwner> marked, TParameter0 param0, TParameter1 param1)
		{
			// Nothing is resolved or built when the owner is null.
			if (marked.Value == null)
			{
				return;
			}

			// param0 and param1 are passed to GetOrResolveParameterTypes only so the count of two
			// is verified before the declared types are used.
			EnsureInitialized(marked.Value, (runtimeType) =>
				SafeTwoParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1>.Create(
					runtimeType,
					MethodName, GetOrResolveParameterTypes(param0, param1))).Call(marked.Value, param0, param1);
		}

		/// <summary>
		/// The count 2 must equal the resolved method's parameter count, or construction throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public MarkedTwoParameterInstanceMethod(MarkedName methodName) : base(2,
			RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(),
			RuntimeTargetCache<TMarker>.ResolveMethod(methodName.Name))
		{
		}
	}

	public sealed class MarkedTwoParameterInstanceMethod<TRet, TMarker, TOwner, TParameter0, TParameter1> :
		InstanceMethod<TOwner, SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1>>
	{
		/// <summary>
		/// Returns default(TRet) and serves as the base's fallback delegate.
		/// </summary>
		private static readonly
			SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1>
			_DefaultDelegate =
				new SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1>((o, p0, p1) =>
					default(TRet));

		private protected override
			SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1> DefaultDelegate =>
			_DefaultDelegate;

		public TRet Invoke(Marker<TMarker, TOwner> marked, TParameter0 param0, TParameter1 param1)
		{
			if (marked.Value == null)
			{
				// A null owner gives default(TRet), so null for a string result or 0 for an int.
				return default(TRet);
			}

			return EnsureInitialized(marked.Value, (runtimeType) =>
					SafeTwoParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1>.Create(runtimeType,
						MethodName, GetOrResolveParameterTypes(param0, param1)))
				.Call(marked.Value, param0, param1);
		}

		/// <summary>
		/// Only a MarkedName is accepted here; its cast from string already rejects null or empty
		/// names.
		/// </summary>
		public MarkedTwoParameterInstanceMethod(MarkedName methodName) : base(2,
			RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(),
			RuntimeTargetCache<TMarker>.ResolveMethod(methodName.Name))
		{
		}
	}
}
