/*
 * Two setters keyed by a marker type: each resolves the runtime targets and the named property
 * from the marker's RuntimeTargetCache at construction, then writes a value by passing the
 * marker's wrapped value to the base setter.
 */
using AlviRel.Common.Utilities.TypeUtils;
using AlviRel.Common.Utilities.TypeUtils.Internal;

namespace AlviRel.Common.Utilities.Delegates
{
    internal sealed class MarkedSetter<TMarker, TOwner, TValue> : SetterBase<TOwner, TValue> where TOwner : class
    {
        public MarkedSetter(MarkedName markedProperty) : base(RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(), RuntimeTargetCache<TMarker>.ResolveProperty(markedProperty.Name))
        {
        }

        /// <summary>
        /// There is no null check here; the wrapped value goes to InvokeInternal as is.
        /// </summary>
        public void Invoke(Marker<TMarker, TOwner> marked, TValue value)
        {
            InvokeInternal(marked.Value, value);
        }
    }

    internal sealed class MarkedSetter<TMarker, TValue> : SetterBase<object, TValue>
    {
        public MarkedSetter(MarkedName markedProperty) : base(RuntimeTargetCache<TMarker>.ResolveRuntimeTargets(), RuntimeTargetCache<TMarker>.ResolveProperty(markedProperty.Name))
        {
        }

        public void Invoke(Marker<TMarker> marked, TValue value)
        {
            InvokeInternal(marked.Value, value);
        }
    }
}
