using System.Collections.Generic;

namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// Java map operations over a Dictionary, for translated code.
    /// </summary>
    public static class DictionaryUtils
    {
        /// <summary>
        /// Stores the value under the key and returns the value it replaced, or the default when
        /// the key was absent (Map.put).
        /// </summary>
        public static TValue Put<TKey, TValue>(Dictionary<TKey, TValue> dict, TKey key, TValue value)
        {
            dict.TryGetValue(key, out TValue old);
            dict[key] = value;
            return old;
        }
    }
}
