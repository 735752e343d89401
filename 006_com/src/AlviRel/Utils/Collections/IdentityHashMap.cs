/*
 * Maps keys to values by reference identity, using open addressing with linear probing in one
 * object array where each key sits at an even index and its value right after it. A null key is
 * stored as the NULL_KEY sentinel and turned back into null on the way out. Lookups hash the key
 * with RuntimeHelpers.GetHashCode and step two slots at a time, wrapping, until they reach the key
 * or an empty key slot. put doubles the table when the entry count reaches threshold, and remove
 * pulls later entries back so no probe chain is cut by the emptied slot. values and putAll are not
 * supported.
 */
using System;
using System.Runtime.CompilerServices;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;

// ReSharper disable All
#pragma warning disable 169,108,114

namespace AlviRel.Utils.Collections
{
    /// <summary>
    ///     A hash map that COMPARES KEY BY REFERENCE and not by equals() like ususal.
    /// </summary>
    internal class IdentityHashMap<K, V> : ADMap<K, V>, Map<K, V> where V : class
    {
        /// <summary>
        /// Capacity counts key/value pairs; the array is always twice as long.
        /// </summary>
        private const int DEFAULT_CAPACITY = 32;

        private const int MINIMUM_CAPACITY = 4;

        /// <summary>
        /// Largest capacity; the array then holds 2 * 2^29 slots.
        /// </summary>
        private const int MAXIMUM_CAPACITY = 1 << 29;

        /// <summary>
        ///     Key used to mask nulls
        /// </summary>
        // ReSharper disable once StaticMemberInGenericType
        private static readonly object NULL_KEY = new object();

        /// <summary>
        /// Key at an even index, its value at the next odd index; empty key slots are null.
        /// </summary>
        [NonSerialized] private object[] table;
        // ReSharper disable once ConvertToConstant.Local
        private int sizeField;

        [NonSerialized] private volatile int modCount;

        /// <summary>
        /// Entry count at which put triggers growth, about two thirds of the capacity.
        /// </summary>
        [NonSerialized] private int threshold;

        /// <summary>
        ///     Value representing null keys inside tables.
        /// </summary>
        private static object maskNull(object key)
        {
            return key ?? NULL_KEY;
        }

        /// <summary>
        ///     Returns internal representation of null key back tp caller as null.
        /// </summary>
        private static object unmaskNull(object key)
        {
            return key == NULL_KEY ? null : key;
        }

        public IdentityHashMap()
        {
            init(DEFAULT_CAPACITY);
        }

        public IdentityHashMap(int expectedMaxSize)
        {
            if (expectedMaxSize < 0)
                throw new ArgumentException("expectedMaxSize is negative: " + expectedMaxSize);
            init(capacity(expectedMaxSize));
        }

        /// <summary>
        /// Picks the smallest power of two, starting from MINIMUM_CAPACITY, that is at least 1.5
        /// times the expected size. A result over MAXIMUM_CAPACITY, or a negative one from int
        /// overflow, gives MAXIMUM_CAPACITY. Example: 10 gives minCapacity 15, so the loop goes 4,
        /// 8, 16; 0 gives 4.
        /// </summary>
        private int capacity(int expectedMaxSize)
        {
            // Find the best power of two to hold elements.
            var minCapacity = 3 * expectedMaxSize / 2;

            int desiredCapacity;
            if (minCapacity > MAXIMUM_CAPACITY || minCapacity < 0)
                desiredCapacity = MAXIMUM_CAPACITY;
            else
            {
                desiredCapacity = MINIMUM_CAPACITY;
                while (desiredCapacity < minCapacity) desiredCapacity <<= 1;
            }

            return desiredCapacity;
        }

        /// <summary>
        /// Example: the default 32 gives a 64-slot array and threshold 21.
        /// </summary>
        private void init(int initCapacity)
        {
            threshold = initCapacity * 2 / 3;
            table = new object[2 * initCapacity];
        }

        public int size()
        {
            return sizeField;
        }

        public bool isEmpty()
        {
            return sizeField == 0;
        }

        /// <summary>
        /// Subtraction binds tighter than &amp;, so this is ((h&lt;&lt;1) - (h&lt;&lt;8)) &amp;
        /// (length-1). The difference equals h * -254, which is always even, so the index always
        /// lands on a key slot; length is a power of two, so the mask keeps it in range.
        /// </summary>
        private static int hash(object x, int length)
        {
            var h = RuntimeHelpers.GetHashCode(x);
            return (h << 1) - (h << 8) & length - 1;
        }

        /// <summary>
        ///     Circularly traverses table of size len.
        /// </summary>
        private static int nextKeyIndex(int i, int len)
        {
            // Steps to the next key slot, wrapping from the end back to 0.
            return i + 2 < len ? i + 2 : 0;
        }

        public V get(K key)
        {
            var k = maskNull(key);
            var tab = table;
            var len = tab.Length;
            var i = hash(k, len);

            // Probing stops at the key itself or at the first empty key slot; a null return means
            // either no mapping or a mapped null value.
            while (true)
            {
                var item = tab[i];
                if (item == k)
                    return (V) tab[i + 1];
                if (item == null)
                    return null;
                i = nextKeyIndex(i, len);
            }
        }

        public bool containsKey(K key)
        {
            var k = maskNull(key);
            var tab = table;
            var len = tab.Length;
            int i = hash(k, len);

            while (true)
            {
                var item = tab[i];
                if (item == k)
                    return true;
                if (item == null)
                    return false;
                i = nextKeyIndex(i, len);
            }
        }

        public bool containsValue(object value)
        {
            var tab = table;
            // Values are compared by reference. The key check skips empty pairs, whose value slot
            // is also null, so containsValue(null) finds only real null values.
            for (var i = 1; i < tab.Length; i += 2)
                // ReSharper disable once PossibleUnintendedReferenceComparison
                if (tab[i] == value && tab[i - 1] != null)
                    return true;

            return false;
        }

        /// <summary>
        /// Used by Equals with keys read straight from another table; those are already masked, and
        /// maskNull leaves the sentinel as it is.
        /// </summary>
        private bool containsMapping(object key, object value)
        {
            var k = maskNull(key);
            var tab = table;
            var len = tab.Length;
            int i = hash(k, len);

            while (true)
            {
                var item = tab[i];
                if (item == k)
                    return tab[i + 1] == value;
                // ReSharper disable once RedundantIfElseBlock
                if (item == null)
                    return false;
                else
                    i = nextKeyIndex(i, len);
            }
        }

        public V put(K key, V value)
        {
            var k = maskNull(key);
            var tab = table;
            var len = tab.Length;
            var i = hash(k, len);

            // Walks the probe chain. When the key is found, only the value changes and the size
            // stays the same. When the loop ends, i is the first empty key slot, and the new pair
            // goes there.
            for (object item = tab[i]; item != null; item = tab[i = nextKeyIndex(i, len)])
                if (item == k)
                {
                    var oldValue = (V) tab[i + 1];
                    tab[i + 1] = value;
                    return oldValue;
                }

            modCount++;
            tab[i] = k;
            tab[i + 1] = value;
            // len is twice the capacity, so passing it as newCapacity doubles the array. Example:
            // with the default 64 slots and threshold 21, the 21st entry resizes to 128 slots with
            // threshold 42.
            if (++sizeField >= threshold)
                resize(len); // len == 2 * current capacity.

            return null;
        }

        /// <summary>
        /// newCapacity is a pair count, so the new array has twice that many slots. At the maximum
        /// size, the first call only raises threshold to MAXIMUM_CAPACITY - 1 so more puts are
        /// accepted, and a later call throws InvalidOperationException. Every live pair is rehashed
        /// into the new array with the same probing as put, and old slots are cleared as they are
        /// moved.
        /// </summary>
        private void resize(int newCapacity)
        {
            int newLength = newCapacity * 2;

            var oldTable = table;
            var oldLength = oldTable.Length;
            if (oldLength == 2 * MAXIMUM_CAPACITY)
                // can't expand any further
                if (threshold == MAXIMUM_CAPACITY - 1)
                    throw new InvalidOperationException("Capacity exhausted.");
                else
                {
                    threshold = MAXIMUM_CAPACITY - 1; // Gigantic map!
                    return;
                }

            // A request that would not grow the array is ignored.
            if (oldLength >= newLength)
                return;

            var newTable = new object[newLength];
            // newLength / 3 equals two thirds of the new capacity, the same ratio init uses.
            threshold = newLength / 3;

            for (var j = 0; j < oldLength; j += 2)
            {
                var key = oldTable[j];
                if (key != null)
                {
                    var value = oldTable[j + 1];
                    oldTable[j] = null;
                    oldTable[j + 1] = null;
                    var i = hash(key, newLength);
                    while (newTable[i] != null)
                        i = nextKeyIndex(i, newLength);
                    newTable[i] = key;
                    newTable[i + 1] = value;
                }
            }

            table = newTable;
        }

        public virtual V remove(K key)
        {
            var k = maskNull(key);
            var tab = table;
            var len = tab.Length;
            var i = hash(k, len);

            while (true)
            {
                var item = tab[i];
                if (item == k)
                {
                    modCount++;
                    sizeField--;
                    var oldValue = (V) tab[i + 1];
                    tab[i + 1] = null;
                    tab[i] = null;
                    // The slot just emptied would cut off later entries of the same chain, so
                    // closeDeletion moves them back.
                    closeDeletion(i);
                    return oldValue;
                }

                if (item == null)
                    return null;
                i = nextKeyIndex(i, len);
            }
        }

        /// <summary>
        /// Scans forward from the hole d to the next empty key slot. An entry at i whose home slot
        /// r places d cyclically between r and i was probed past d, so it moves into d and its old
        /// slot becomes the new hole. The first condition covers a chain that wrapped past the end
        /// of the array. Example with 8 slots: A and B both hash to 2, A at 2 and B at 4; removing
        /// A gives d=2, then i=4 and r=2, so r &lt;= d &lt;= i and B moves to 2.
        /// </summary>
        private void closeDeletion(int d)
        {
            var tab = table;
            var len = tab.Length;


            object item;
            for (var i = nextKeyIndex(d, len); (item = tab[i]) != null; i = nextKeyIndex(i, len))
            {
                var r = hash(item, len);
                if (i < r && (r <= d || d <= i) || r <= d && d <= i)
                {
                    tab[d] = item;
                    tab[d + 1] = tab[i + 1];
                    tab[i] = null;
                    tab[i + 1] = null;
                    d = i;
                }
            }
        }

        /// <summary>
        /// Clears every slot but keeps the array and threshold at their current size.
        /// </summary>
        public void clear()
        {
            modCount++;
            var tab = table;
            for (var i = 0; i < tab.Length; i++)
                tab[i] = null;
            sizeField = 0;
        }

        public override bool Equals(object o)
        {
            if (o == this)
                return true;

            // Another IdentityHashMap is compared by size, then each of its pairs is looked up
            // here, with key and value both compared by reference.
            if (o is IdentityHashMap<K, V>)
            {
                var m = (IdentityHashMap<K, V>) o;
                if (m.Count != sizeField)
                    return false;

                var tab = m.table;
                // ReSharper disable once ForCanBeConvertedToForeach
                for (var i = 0; i < tab.Length; i += 2)
                {
                    var k = tab[i];
                    if (k != null && !containsMapping(k, tab[i + 1]))
                        return false;
                }

                return true;
            }

            // Other ADMap implementations are compared through CollectionHelper.adMapEquals.
            if (o is ADMap<K, V>)
            {
                var m = (ADMap<K, V>) o;
                return CollectionHelper.adMapEquals<K, V>(this, m);
            }


            return false;
        }

        /// <summary>
        /// Sums the identity hash of key xor value over all pairs, so the result does not depend on
        /// slot order. The null key is unmasked first, so the sentinel's own hash is not used.
        /// </summary>
        public override int GetHashCode()
        {
            var h = 0;
            var tab = table;
            for (var i = 0; i < tab.Length; i += 2)
            {
                var key = tab[i];
                if (key != null)
                {
                    var k = unmaskNull(key);
                    h += RuntimeHelpers.GetHashCode(k) ^
                         RuntimeHelpers.GetHashCode(tab[i + 1]);
                }
            }

            return h;
        }

        public int Count => size();

        public System.Collections.Generic.ICollection<K> Keys
        {
            get
            {
                // Builds a new list on each call, in array order, with the null key restored.
                var ret = new System.Collections.Generic.List<K>(sizeField);

                var tab = table;
                for (var i = 0; i < tab.Length; i += 2)
                {
                    var key = tab[i];
                    if (key != null)
                    {
                        var k = (K) unmaskNull(key);
                        ret.Add(k);
                    }
                }

                return ret;
            }
        }

        public int getJavaAlgorithmHashCode() => GetHashCode();

        public System.Collections.Generic.ICollection<V> values()
        {
            throw new NotSupportedException();
        }

        public void putAll(ADMap<K, V> map)
        {
            throw new NotSupportedException();
        }
    }
}
