/*
 * Presents a non-generic IEnumerable as an IEnumerable<TValue> without copying it. Each element is
 * cast to TActualValue and passed through a transform, which by default is a cast through object.
 * Each enumeration walks the source again.
 */
using System.Collections;
using System.Collections.Generic;

namespace AlviRel.Common.Utilities.Transform
{
    /// <summary>
    /// Source data collection with dynamic values type presented as a strongly typed metadata one.
    /// </summary>
    internal class EnumerableTransformer<TValue, TActualValue> : IEnumerable<TValue>
    {
        private IEnumerable _enumerable;
        private Transform<TValue, TActualValue> _transform;

        public EnumerableTransformer(IEnumerable enumerable) : this(enumerable, Transforms.CastTransform<TValue, TActualValue>)
        {
        }

        public EnumerableTransformer(IEnumerable enumerable, Transform<TValue, TActualValue> transform)
        {
            _enumerable = enumerable;
            _transform = transform;
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            // An element of the wrong type throws InvalidCastException when iteration reaches it,
            // not at construction.
            foreach (TActualValue value in _enumerable)
            {
                yield return _transform(value);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
