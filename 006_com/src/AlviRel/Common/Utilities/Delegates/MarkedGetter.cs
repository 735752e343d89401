/*
 * Typed property getters whose runtime targets and property are resolved through
 * RuntimeTargetCache for the marker type. Invoke unwraps the marker's Value and passes it to
 * GetterBase.InvokeInternal. The first variant keeps the owner type, and the second treats the
 * owner as object.
 */
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.TypeUtils.Internal;
// ReSharper disable All

namespace AlviRel.Common.Utilities.Delegates
{
	public sealed class MarkedGetter<TRetValue, TMarker, TOwner> : GetterBase<TRetValue, TOwner> where TOwner : class
	{
		public TRetValue Invoke(Marker<TMarker, TOwner> marked)
		{
			return InvokeInternal(marked.Value);
		}

		/// <summary>
		/// The property is looked up once, here, rather than on each Invoke.
		/// </summary>
		public MarkedGetter(MarkedName markedProperty) : base(
			RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(),
			RuntimeTargetCache<TMarker>.ResolveProperty(markedProperty.Name))
		{
		}

		public MarkedGetter(string markedProperty) : this((MarkedName)markedProperty)
		{
		}
	}

	public sealed class MarkedGetter<TRetValue, TMarker> : GetterBase<TRetValue, object>
	{
		public TRetValue Invoke(Marker<TMarker> marked)
		{
			return InvokeInternal(marked.Value);
		}

		public MarkedGetter(MarkedName markedProperty) : base(
			RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(),
			RuntimeTargetCache<TMarker>.ResolveProperty(markedProperty.Name))
		{
		}

		public MarkedGetter(string markedProperty) : this((MarkedName)markedProperty)
		{
		}
	}
}
