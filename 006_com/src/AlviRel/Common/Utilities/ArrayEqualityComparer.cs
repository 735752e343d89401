/*
 * Compares arrays element by element with a supplied or default element comparer, so arrays with
 * equal contents can act as equal dictionary or set keys.
 */
using System.Collections.Generic;

namespace AlviRel.Common.Utilities
{
    internal sealed class ArrayEqualityComparer<T> : EqualityComparer<T[]>
    {
        private readonly IEqualityComparer<T> _elementComparer;

        public ArrayEqualityComparer(IEqualityComparer<T> elementComparer = null)
        {
            _elementComparer = elementComparer ?? EqualityComparer<T>.Default;
        }

        public override bool Equals(T[] x, T[] y)
        {
            // The same reference, including two nulls, counts as equal.
            if (x == y)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            if (x.Length != y.Length)
            {
                return false;
            }

            for (var i = 0; i < x.Length; i++)
            {
                if (!_elementComparer.Equals(x[i], y[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode(T[] obj)
        {
            unchecked
            {
                // Folds each element hash into a running value starting at 17, multiplying by 37
                // per step and wrapping on overflow. A null array and an empty one both hash to
                // 17; elements hashing to 1 and 2 give (17*37+1)*37+2 = 23312.
                var hc = 17;
                if (obj != null)
                {
                    foreach (var e in obj)
                    {
                        hc = hc * 37 + _elementComparer.GetHashCode(e);
                    }
                }

                return hc;
            }
        }
    }
}
