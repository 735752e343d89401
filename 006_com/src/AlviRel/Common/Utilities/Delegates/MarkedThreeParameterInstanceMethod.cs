/*
 * Calls a three-parameter instance method, named through the marker type, on the value a marker
 * wraps. One variant is void and the other returns TRet. Invoke skips a null owner. It then gets
 * or builds a delegate for the owner's runtime type through the base EnsureInitialized and passes
 * the three arguments in order. Parameter types come from the resolved method's declared types,
 * not from the arguments.
 */
using static AlviRel.Common.Utilities.Injection.ThreeParameterMethods;
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.TypeUtils.Internal;
// ReSharper disable All

namespace AlviRel.Common.Utilities.Delegates
{
	public sealed class
		MarkedThreeParameterInstanceMethod<TMarker, TOwner, TParameter0, TParameter1, TParameter2> : InstanceMethod<
			TOwner, SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2>>
	{
		/// <summary>
		/// A no-op that the base receives as DefaultDelegate; it ignores all three arguments.
		/// </summary>
		private static readonly
			SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2>
			_DefaultDelegate =
				new SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2>(
					(o, p0, p1, p2) => { });

		private protected override SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2>
			DefaultDelegate => _DefaultDelegate;

		public void Invoke(Marker<TMarker, TOwner> marked, TParameter0 param0, TParameter1 param1,
			TParameter2 param2)
		{
			// A null owner returns before any delegate lookup or parameter type resolution.
			if (marked.Value == null)
			{
				return;
			}

			// All three arguments go to GetOrResolveParameterTypes only for the count check, so
			// passing them in a different order changes nothing there. The order does matter for
			// Call.
			EnsureInitialized(marked.Value, (runtimeType) =>
				SafeThreeParameterVoidInstanceMethodDelegate<TOwner, TParameter0, TParameter1, TParameter2>.Create(
					runtimeType,
					MethodName, GetOrResolveParameterTypes(param0, param1, param2))).Call(marked.Value, param0,
				param1, param2);
		}

		/// <summary>
		/// The count 3 is checked against the resolved method's ParameterTypes length in the base
		/// constructor.
		/// </summary>
		public MarkedThreeParameterInstanceMethod(MarkedName methodName) : base(3,
			RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(),
			RuntimeTargetCache<TMarker>.ResolveMethod(methodName.Name))
		{
		}
	}

	public sealed class
		MarkedThreeParameterInstanceMethod<TRet, TMarker, TOwner, TParameter0, TParameter1, TParameter2> :
			InstanceMethod<TOwner,
				SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2>>
	{
		/// <summary>
		/// Returns default(TRet) without touching its arguments; handed to the base as
		/// DefaultDelegate.
		/// </summary>
		private static readonly
			SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2>
			_DefaultDelegate =
				new SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2>(
					(o, p0, p1, p2) => default(TRet));

		private protected override
			SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2>
			DefaultDelegate => _DefaultDelegate;

		public TRet Invoke(Marker<TMarker, TOwner> marked, TParameter0 param0, TParameter1 param1,
			TParameter2 param2)
		{
			// For a null owner the caller gets default(TRet), for example false for bool.
			if (marked.Value == null)
			{
				return default(TRet);
			}

			return EnsureInitialized(marked.Value, (runtimeType) =>
					SafeThreeParameterInstanceMethodDelegate<TRet, TOwner, TParameter0, TParameter1, TParameter2>
						.Create(runtimeType,
							MethodName, GetOrResolveParameterTypes(param0, param1, param2))).Call(marked.Value, param0,
					param1,
					param2);
		}

		/// <summary>
		/// Resolves the method name once at construction; the string cast used by the other
		/// wrappers is not offered here, so callers pass a MarkedName.
		/// </summary>
		public MarkedThreeParameterInstanceMethod(MarkedName methodName) : base(3,
			RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(),
			RuntimeTargetCache<TMarker>.ResolveMethod(methodName.Name))
		{
		}
	}
}
