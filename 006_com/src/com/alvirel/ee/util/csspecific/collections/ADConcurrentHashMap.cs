using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary> Equivalent of Java ConcurrentHashMap in .NET
    /// 
    /// <br/>
    /// At this point tis is POC implemenation allowing to run Java code in .NET. Future implementation should use .NET
    /// ConcurrentDictionary
    /// 
    /// Do not use this map for the frequent clear operation ( clear call will instantiate new map internaly )
    /// 
    /// </summary>
    /// <param name="<K>"></param>
    /// <param name="<V>"></param>
    public class ADConcurrentHashMap<K, V> : AlviRel.Utils.Collections.ConcurrentHashMap<K, V>, ADMap<K, V>
    {
        public ADConcurrentHashMap()
        {
        }

        // exists to ser/deserialize
        public ADConcurrentHashMap(int p) : base(p)
        {
        }

        /// <summary>
        /// Caches size() because computing it walks every internal table.
        /// </summary>
        private int sizeCache;
        private volatile bool sizeDirty = true;

        //+
        public virtual ADIterator<K> keySetIterator()
        {
            return new ADIterator<K>(this.keySet().iterator());
        }

        //+
        public virtual ADIterator<V> valuesIterator()
        {
            return new ADIterator<V>(this.values().iterator());
        }

        //+
        public virtual ICollection<K> getAllKeys()
        {
            return CollectionHelper.convertJavaCollectionToDotNetCollection(this.keySet());
        }

        public virtual ICollection<K> Keys => getAllKeys();

        public virtual ICollection<V> getAllValues()
        {
            return CollectionHelper.convertJavaCollectionToDotNetCollection(this.values());
        }

        //-
        public override V put(K key, V value)
        {
            // The dirty flag is set in finally so it is raised even when the base call throws.
            try
            {
                return base.put(key, value);
            }
            finally
            {
                sizeDirty = true;
            }
        }

        // -
        public override V remove(K key)
        {
            try
            {
                return base.remove(key);
            }
            finally
            {
                sizeDirty = true;
            }
        }

        //-
        public override void clear()
        {
            try
            {
                base.clear();
            }
            finally
            {
                sizeDirty = true;
            }
        }

        // -
        public override V putIfAbsent(K key, V value)
        {
            try
            {
                return base.putIfAbsent(key, value);
            }
            finally
            {
                sizeDirty = true;
            }
        }

        /// <returns>   ADConcurrentHashMap.isEmpty()  </returns>
        public bool isADCHMEmpty()
        {
            return this.isEmpty();
        }

        /// <summary> A cached value of the size of the Map. Call this when you need an "approximate" value
        /// 
        /// AlviRel de-optimization note: This method used the sizeDirty flag to detemine
        /// when to cache the result of the size() operation. This is flagged as a
        /// breaking change in the GP. map.size() always iterates over all the internal tables to compute
        /// the size which is REALLY expensive.
        /// </summary>
        /// <returns> The size. </returns>
        public int fastApproximateSize()
        {
            if (sizeDirty)
            {
                // Snapshots the flag so a write that lands during size() keeps it dirty. Both
                // values are always true here, so sizeDirty is cleared after every recompute.
                bool wasDirty = sizeDirty;
                sizeCache = size();
                // Technically if the density is dramatically lower than the density used to create
                // the Map, then we will recompute this value a number of times bent on reallocating
                // the Map to have a hashCode of size() / 0.75
                if (wasDirty == sizeDirty)
                {
                    sizeDirty = false;
                }
            }
            return sizeCache;
        }

        public override bool Equals(object o)
        {
            // Equality is only defined against another ADConcurrentHashMap with the same type
            // arguments.
            if (o == this)
            {
                return true;
            }

            if ((o is ADConcurrentHashMap<K, V>) == false)
            {
                return false;
            }

            if (EqualsUtilHelper.adConcurrentHashMapEquals(this,
                (ADConcurrentHashMap<K, V>) o) == false)
            {
                return false;
            }

            // There is no need to worry about converting this to the
            // ADMap interface because it doesn't seem to make sense
            // to compare objects of different types or even just 2
            // implementations of Map
            return true;
        }

        public override int GetHashCode()
        {
            // REALLY Slow, but it was like this before for some unknown reason
            int ret = 0;
            // Each entry contributes key hash XOR value hash, with null counted as 0, and the sum
            // makes the result independent of iteration order.
            ADIterator<K> keys = this.keySetIterator();
            while (keys.hasNext())
            {
                K key = keys.next();
                V value = this.get(key);
                int comparedHashCode = (key == null ? 0 : key.GetHashCode()) ^ (value == null ? 0 : value.GetHashCode());
                ret += comparedHashCode;
            }

            return ret;
        }

        public override string ToString()
        {
            ADIterator<K> keys = this.keySetIterator();
            if (keys.hasNext() == false)
            {
                return "{}";
            }

            StringBuilder sb = new StringBuilder();
            sb.Append('{');
            for (;;)
            {
                K key = keys.next();
                // Values are fetched by key, so a key removed concurrently prints its value as
                // default(V).
                V value = this.get(key);

                sb.Append(key);
                sb.Append('=');
                sb.Append(value);

                if (keys.hasNext() == false)
                {
                    return sb.Append('}').ToString();
                }

                sb.Append(", ");
            }
        }

        //Avoid an unnecessary flush in the case the user calls putAll() with an empty map
        public virtual void putAll(ADMap<K, V> t)
        {
            // An empty source returns early before any put, so sizeDirty stays unchanged.
            if (t.Count == 0)
            {
                return;
            }

            foreach (var key in t.Keys)
            {
                this.put(key, t.get(key));
            }
        }

        ICollection<V> ADMap<K, V>.values()
        {
            return this.getAllValues();
        }

        public int getJavaAlgorithmHashCode()
        {
            return this.GetHashCode();
        }
    }
}
