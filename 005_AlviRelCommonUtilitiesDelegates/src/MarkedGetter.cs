/*
 * Two getters keyed by a marker type: each asks the marker's RuntimeTargetCache for its runtime
 * targets and the named property once, at construction, then reads that property by passing the
 * marker's wrapped value to the base getter. They differ only in owner typing, a class constraint
 * versus plain object.
 */
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.TypeUtils.Internal;

namespace AlviRel.Common.Utilities.Delegates
{
    internal sealed class MarkedGetter<TRetValue, TMarker, TOwner> : GetterBase<TRetValue, TOwner> where TOwner : class
    {
        public MarkedGetter(MarkedName markedProperty) : base(RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(), RuntimeTargetCache<TMarker>.ResolveProperty(markedProperty.Name))
        { }

        public TRetValue Invoke(Marker<TMarker, TOwner> marked)
        {
            return InvokeInternal(marked.Value);
        }
    }

    internal sealed class MarkedGetter<TRetValue, TMarker> : GetterBase<TRetValue, object>
    {
        public MarkedGetter(MarkedName markedProperty) : base(RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(), RuntimeTargetCache<TMarker>.ResolveProperty(markedProperty.Name))
        { }

        public TRetValue Invoke(Marker<TMarker> marked)
        {
            return InvokeInternal(marked.Value);
        }
    }
}
