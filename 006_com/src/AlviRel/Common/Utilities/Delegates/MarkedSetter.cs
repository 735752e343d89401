/*
 * Typed property setters whose runtime targets and property are resolved through
 * RuntimeTargetCache for the marker type. The first variant keeps the owner type, and the second
 * treats the owner as object.
 */
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.TypeUtils.Internal;
// ReSharper disable All

namespace AlviRel.Common.Utilities.Delegates
{
	public sealed class MarkedSetter<TMarker, TOwner, TValue> : SetterBase<TOwner, TValue> where TOwner : class
	{
		/// <summary>
		/// Unlike the method wrappers, this passes marked.Value on to InvokeInternal without a null
		/// check of its own.
		/// </summary>
		public void Invoke(Marker<TMarker, TOwner> marked, TValue value)
		{
			InvokeInternal(marked.Value, value);
		}

		public MarkedSetter(MarkedName markedProperty) : base(
			RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(),
			RuntimeTargetCache<TMarker>.ResolveProperty(markedProperty.Name))
		{
		}
	}

	public sealed class MarkedSetter<TMarker, TValue> : SetterBase<object, TValue>
	{
		public void Invoke(Marker<TMarker> marked, TValue value)
		{
			InvokeInternal(marked.Value, value);
		}

		public MarkedSetter(MarkedName markedProperty) : base(
			RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(),
			RuntimeTargetCache<TMarker>.ResolveProperty(markedProperty.Name))
		{
		}
	}
}
