using System.Collections.Generic;

namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>
    /// Java HashMap: get of a missing key gives null, put returns the previous value.
    /// </summary>
    public class HashMap<K, V> : ADHashMap<K, V>, Map<K, V>
    {
        public HashMap()
        {
        }

        public HashMap(int size) : base(size)
        {
        }

        public virtual int Size => Count;

        public virtual ICollection<K> KeySet => Keys;

        public virtual V Get(K key)
        {
            return get(key);
        }
    }
}
