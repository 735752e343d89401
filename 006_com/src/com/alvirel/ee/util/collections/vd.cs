using System.Collections.Generic;

namespace com.alvirel.ee.util.collections
{
    /// <summary>
    /// Obfuscated name of the collection equality helpers (EqualsUtil).
    /// </summary>
    internal class vd : EqualsUtil
    {
        public static bool i<T>(ICollection<T> first, ICollection<T> second)
        {
            return safeCompareCollections(first, second);
        }
    }
}
