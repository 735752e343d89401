using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// Set that compares its members by reference, so two equal but distinct objects are two members.
    /// </summary>
    public class ADIdentitySet<T> : ADHashSet<T>
    {
        public ADIdentitySet() : base(new IdentityComparer())
        {
        }

        private sealed class IdentityComparer : IEqualityComparer<T>
        {
            public bool Equals(T x, T y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(T obj)
            {
                return RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
