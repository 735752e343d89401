/*
 * Extends Map with keys, values, a bulk putAll from another ADMap, and a Java-algorithm hash code.
 */
using System.Collections.Generic;
using AlviRel.Utils.Collections;

namespace com.alvirel.ee.util.csspecific.collections
{
    public interface ADMap<K, V> : Map<K, V>
    {

        new ICollection<K> Keys { get; }
        ICollection<V> values();

        void putAll(ADMap<K, V> map);

        int getJavaAlgorithmHashCode();
    }
}
