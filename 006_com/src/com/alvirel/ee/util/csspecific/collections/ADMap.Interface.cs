/*
 * A map that adds key and value views, bulk copy from another map, and a Java-algorithm hash code.
 */
using System.Collections.Generic;

namespace com.alvirel.ee.util.csspecific.collections
{
	public interface ADMap<K, V> : AlviRel.Utils.Collections.Map<K, V>
    {
	    ICollection<K> Keys { get; }

        ICollection<V> values();

		void putAll(ADMap<K, V> map);
		int getJavaAlgorithmHashCode();
	}

}
