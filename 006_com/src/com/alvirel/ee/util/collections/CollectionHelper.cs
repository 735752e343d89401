/*
 * Static helpers that map Java-style collection idioms onto .NET collections and the AD*
 * collection types. They add elements between collections, arrays and queues, turn collections and
 * maps into text, and compute hash codes. Lists and arrays hash with the multiply-by-31 formula,
 * while sets add up their element hashes so order does not matter. Concurrent maps cache one
 * shared empty list per element type and one empty map per key/value type pair, so repeated
 * requests get the same instance. The nested EmptyMap fills the map cache, and every
 * collection-to-text helper except mapToString passes its work to join.
 */
using AlviRel.Utils.Collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.reflect;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace com.alvirel.ee.util.collections
{
    static class CollectionHelper
    {
        /// <summary>
        /// Lets join render each element as custom text; when join gets none, each element is
        /// appended through StringBuilder.Append(object).
        /// </summary>
        public delegate string JoinDelegate(object o);

        public static void addToCollection<T>(ICollection<T> col, T elem)
        {
            col.Add(elem);
        }

        public static int queueSize<T>(ADBlockingQueue<T> queue)
        {
            return queue.size();
        }

        //Adds content of source to destination collection (if destination is not null).
        public static bool isEmpty<T>(ICollection<T> collection)
        {
            // A null collection counts as empty, so callers can test without a separate null
            // check.
            return collection == null || collection.Count == 0;
        }

        /// <summary>
        /// Picked over the two general forms when the destination is a list, which both would fit.
        /// </summary>
        public static void addAll<T>(List<T> destination, ICollection<T> toBeAdded)
        {
            // The cast matters: called with a List<T> argument, overload resolution would pick
            // this same method again and recurse without end, so the cast sends the call to the
            // ICollection<T> version.
            addAll<T>((ICollection<T>)destination, toBeAdded);
        }

        public static void addAll<T>(ICollection<T> destination, ICollection<T> toBeAdded)
        {
            // A null destination makes the call a no-op.
            if (destination == null)
            {
                return;
            }

            foreach (T t in toBeAdded)
            {
                destination.Add(t);
            }
        }

        /*Adds all elements in the toBeAdded collection to the destination array.
        destination array must be at least as long as the collection.
        The elements are written starting from the beginning of the array.
        If the source is smaller than the destination, the elements in the end of the array will be untouched*/
        public static void addAllToArray<K>(K[] destination, ICollection<K> toBeAdded)
        {
            if (destination != null && toBeAdded != null)
            {
                int i = 0;
                // i is the next free slot, starting at 0, so the elements land in enumeration
                // order; a source with more elements than the array has slots throws
                // IndexOutOfRangeException partway through, leaving the earlier slots already
                // written.
                System.Collections.Generic.IEnumerator<K> it = toBeAdded.GetEnumerator();
                
                while (it.MoveNext())
                {
                    K item = it.Current;
                    destination[i] = item;
                    i++;
                }
            }
        }


        /// <summary>
        /// The U : T constraint lets a collection of a derived type feed a collection of its base
        /// type, for example ICollection&lt;string&gt; into ICollection&lt;object&gt;; each element
        /// is converted implicitly on the next lines.
        /// </summary>
        public static void addAll<T, U>(ICollection<T> destination, ICollection<U> toBeAdded) where U : T
        {
            if (destination == null || toBeAdded == null)
            {
                return;
            }

            foreach (U childElement in toBeAdded)
            {
                T t = childElement;
                destination.Add(t);
            }
        }

        /// <summary>
        /// Same as the other addAll forms, but writes through the queue's own add method; either
        /// argument being null is a no-op.
        /// </summary>
        public static void addAll<T>(ADBlockingQueue<T> destination, ICollection<T> toBeAdded)
        {
            if (destination == null || toBeAdded == null)
            {
                return;
            }

            foreach (T t in toBeAdded)
            {
                destination.add(t);
            }
        }

        /// <summary>
        /// Array source; either argument being null is a no-op.
        /// </summary>
        public static void addAll<T>(ICollection<T> destination, T[] toBeAdded)
        {
            if (destination == null || toBeAdded == null)
            {
                return;
            }

            foreach (T t in toBeAdded)
            {
                destination.Add(t);
            }
        }

        /// <summary>
        /// Returns the params array itself viewed as IList&lt;T&gt;, not a copy: it has a fixed
        /// size, so Add or Remove throw NotSupportedException, and writes through the indexer
        /// change the array.
        /// </summary>
        public static IList<T> asList<T>(params T[] arrayIn)
        {
            return arrayIn;
        }

        /// <summary>
        /// Builds a new List&lt;T&gt; and upcasts each element, so the result can be changed
        /// without touching input.
        /// </summary>
        public static List<T> getNewList<T, U>(IList<U> input) where U : T
        {
            List<T> output = new List<T>();
            foreach (U u in input)
            {
                output.Add(u);
            }

            return output;
        }

        /// <summary>
        /// Reuses destination when it is large enough, otherwise allocates an array of exactly
        /// Count; callers must use the returned array. Example: destination length 2 with 3
        /// elements gives a new length-3 array; destination length 5 with 3 elements overwrites
        /// slots 0 to 2 and leaves slots 3 and 4 as they were.
        /// </summary>
        public static T[] collectionToArray<T>(ICollection<T> registeredMetrics, T[] destination)
        {
            T[] result = destination;
            if (destination.Length < registeredMetrics.Count)
            {
                result = new T[registeredMetrics.Count];
            }
            int i = 0;
            foreach (T t in registeredMetrics)
            {
                result[i++] = t;
            }
            return result;
        }

        /**
         * Converts a collection of nullable longs into a long array.
         * The collection must not contain null values.
         */
        public static long[] collectionToLongArray(ICollection<long?> allKeys)
        {
            // A null input returns null rather than an empty array.
            if (allKeys == null)
            {
                return null;
            }
            else
            {
                long[] result = new long[allKeys.Count];
                int i = 0;
                foreach (long? t in allKeys)
                {
                    // Unboxing a null element throws InvalidOperationException here.
                    result[i++] = (long)t;
                }
                return result;
            }
        }


        /// <summary>
        /// Lazy: elements are pulled from the enumerator only as the result is iterated, and a null
        /// enumerator gives an empty sequence. The enumerator is shared, so a second pass over the
        /// result continues from where the first stopped.
        /// </summary>
        public static IEnumerable<T> enumeratorToEnumerable<T>(IEnumerator<T> enumerator)
        {
            if (enumerator != null)
            {
                while (enumerator.MoveNext())
                {
                    yield return enumerator.Current;
                }
            }
        }

        /**
         * copies the content of the given source map to the target map. The
         * content of the target map will be extended or existing values will be
         * replaced.
         * 
         * <b>Caution:</b> This method might be slow! Use this method only for
         * non-time-critical data only e.g. for configuration.
         * 
         * @param <K>
         *            the key type
         * @param <V>
         *            the value type
         * @param props
         *            the target map
         * @param newProps
         *            the source map
         */

        public static void putAll<K, V>(ADMap<K, V> props, ADMap<K, V> newProps)
        {
            // not very optimal but should very be infrequent and small
            foreach (K key in newProps.Keys)
            {
                // Each value is fetched from newProps by key; a key already present in props has
                // its value replaced by put.
                props.put(key, newProps.get(key));
            }
        }

        /// <summary>
        /// Maps one element to another; used by the transforming addAll and by collect.
        /// </summary>
        public delegate T2 Transform<T1, T2>(T1 item);

        public static void addAll<T1, T2>(ICollection<T2> destination, ICollection<T1> source, Transform<T1, T2> transform)
        {
            // Any null argument makes the call a no-op.
            if (destination == null || source == null || transform == null) { return; }
            foreach (T1 t1 in source)
            {
                destination.Add(transform(t1));
            }
        }

        public static T2[] collect<T1, T2>(ICollection<T1> collection, Transform<T1, T2> transform)
        {
            // Returns null when collection or transform is null; otherwise the array has exactly
            // Count slots, filled in enumeration order.
            if (collection == null || transform == null) { return null; }
            T2[] result = new T2[collection.Count];
            int i = 0;
            foreach (T1 t1 in collection)
            {
                result[i++] = transform(t1);
            }
            return result;
        }

        /// <summary>
        /// Wraps the elements in brackets and puts seperator between them. Example: the elements 1,
        /// 2 and 3 give "[1, 2, 3]", and an empty collection gives "[]". A null collection gives
        /// the text "null", and a null element adds nothing between its separators, so 1 and null
        /// give "[1, ]".
        /// </summary>
        public static string join(IEnumerable collection, string seperator = ", ", JoinDelegate toString = null)
        {
            if (collection == null)
            {
                return "null";
            }
            StringBuilder sb = new StringBuilder("[");
            bool first = true;
            foreach (Object o in collection)
            {
                if (!first)
                {
                    sb.Append(seperator);
                }
                if (toString == null)
                {
                    sb.Append(o);
                }
                else
                {
                    sb.Append(toString(o));
                }
                first = false;
            }
            sb.Append("]");
            return sb.ToString();
        }

        /// <summary>
        /// The next three helpers all pass their argument to join with its default separator.
        /// </summary>
        public static string collectionToString<T>(ICollection<T> col)
        {
            return join(col);
        }

        public static string collectionToStringNonGeneric(ICollection col)
        {
            return join(col);
        }

        public static string arrayToString<T>(T[] arr)
        {
            return join(arr);
        }

        /// <summary>
        /// Writes "key=value" pairs joined by ";" with no brackets, in the order of dict.Keys; a
        /// null value is written as "null". Unlike join, a null map returns null itself, and an
        /// empty map returns "".
        /// </summary>
        public static string mapToString<TKey, TVal>(ADMap<TKey, TVal> dict)
        {
            if (dict == null)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();
            foreach (TKey i in dict.Keys)
            {
                if (sb.Length > 0)
                {
                    sb.Append(";");
                }
                sb.Append(i.ToString()).Append("=");
                TVal val = dict.get(i);
                if (val != null)
                {
                    sb.Append(val.ToString());
                }
                else
                {
                    sb.Append("null");
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// List-style hash: start at 1, then for each element compute result = 31 * result + its
        /// hash, with null counting as 0. Example: elements hashing to 2 and 3 give 31*1+2 = 33,
        /// then 31*33+3 = 1026. Overflow wraps in C#'s default unchecked context, and an empty
        /// collection returns 0.
        /// </summary>
        public static int getJavaAlgorithmCollectionNonGenericHashCode(ICollection collection)
        {
            int result = 1;
            if (collection.Count == 0)
            {
                return 0;
            }

            foreach (Object element in collection)
            {
                result = 31 * result + ((element == null) ? 0 : element.GetHashCode());
            }
            return result;
        }

        /// <summary>
        /// Picks the formula by runtime type. A HashSet gets an order-independent sum, an
        /// ADImmutableObjectList its own GetHashCode, and everything else the 31-multiplier
        /// formula, with List&lt;T&gt; walked by index and other collections by enumeration. Null
        /// returns 0.
        /// </summary>
        public static int getJavaAlgorithmCollectionHashCode<T>(ICollection<T> collection)
        {
            if (collection == null)
            {
                return 0;
            }

            if (collection is HashSet<T>)
            {
                //Fast calculations for sets, since they order does not matter
                if (collection.Count == 0)
                {
                    return 0;
                }
                int hashCode = 0;
                foreach (T element in collection)
                {
                    if (element != null)
                    {
                        // Null elements add nothing, so a set {null, x} hashes the same as {x}.
                        hashCode += element.GetHashCode();
                    }
                }
                return hashCode;
            }
            else if (collection is ADImmutableObjectList<T>)
            {
                return collection.GetHashCode();
            }
            else
            {
                int result = 1;
                if (collection is List<T>)
                {
                    List<T> list = (List<T>)collection;
                    for (int i = 0; i < list.Count; i++)
                    {
                        T element = list[i];
                        result = 31 * result + ((element == null) ? 0 : element.GetHashCode());
                    }
                }
                else
                {
                    if (collection.Count == 0)
                    {
                        return 0;
                    }

                    foreach (T element in collection)
                    {
                        result = 31 * result + ((element == null) ? 0 : element.GetHashCode());
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Same 31-multiplier formula over an array; null returns 0 and an empty array returns 1.
        /// Example: hashes 2 and 3 give 1026.
        /// </summary>
        public static int getJavaAlgorithmArrayHashCode<T>(T[] a)
        {
            if (a == null)
            {
                return 0;
            }

            int result = 1;
            for (int i = 0; i < a.Length; i++)
            {
                T element = a[i];
                result = 31 * result + (element == null ? 0 : element.GetHashCode());
            }

            return result;
        }

        /// <summary>
        /// Caches of shared empty instances, keyed by element type for lists and by the (key type,
        /// value type) pair for maps; shared across threads.
        /// </summary>
        private static readonly ADConcurrentHashMap<Type, object> emptyLists = new ADConcurrentHashMap<Type, object>();
        private static readonly ADConcurrentHashMap<Type, object> emptySets = new ADConcurrentHashMap<Type, object>();
        private static readonly ADConcurrentHashMap<KeyValuePair<Type, Type>, Object> emptyMaps = new ADConcurrentHashMap<KeyValuePair<Type, Type>, Object>();

        /// <summary>
        /// Empty read-only map used by emptySerializableMap. put and putAll throw
        /// NotSupportedException, get and remove return default(V), clear does nothing, and Keys
        /// and values return a new empty set on each call. Construction throws
        /// InvalidOperationException when ReflectionUtilityCommon.checkIfNullable&lt;V&gt;() is
        /// false.
        /// </summary>
        private sealed class EmptyMap<K, V> : ADMap<K, V>
        {
            internal EmptyMap()
            {
                if (!ReflectionUtilityCommon.checkIfNullable<V>())
                {
                    throw new System.InvalidOperationException("Creating EmptyMap with non-nullable value type " + typeof(V));
                }
            }

            public int Count
            {
                get
                {
                    return 0;
                }
            }

            public void putAll(ADMap<K, V> map)
            {
                throw new System.NotSupportedException();
            }

            public int size()
            {
                return 0;
            }

            public bool isEmpty()
            {
                return true;
            }

            public bool containsKey(K key)
            {
                return false;
            }

            public bool containsValue(Object value)
            {
                return false;
            }

            public V @get(K key)
            {
                return default(V);
            }

            public V put(K key, V value)
            {
                throw new System.NotSupportedException();
            }

            public V @remove(K key)
            {
                return default(V);
            }

            public void clear()
            {
                // do nothing
            }

            public System.Collections.Generic.ICollection<K> Keys
            {
                get
                {
                    return emptySerializableSet<K>();
                }
            }

            public System.Collections.Generic.ICollection<V> values()
            {
                return emptySerializableSet<V>();
            }

            public override string ToString()
            {
                return mapToString(this);
            }

            /// <summary>
            /// 0 matches what getJavaAlgorithmMapHashCode returns for any empty map.
            /// </summary>
            public int getJavaAlgorithmHashCode()
            {
                return 0;
            }
        }

        /// <summary>
        /// On a cache miss, builds a read-only empty list, offers it with putIfAbsent and then
        /// reads the cache again. If threads race on first use, all of them return the single
        /// instance that won. Adding to the result throws NotSupportedException.
        /// </summary>
        public static IList<T> emptySerializableList<T>()
        {
            Type key = typeof(T);
            object list = emptyLists.get(key);
            if (list != null)
            {
                return (IList<T>)list;
            }

            IList<T> newList = new List<T>().AsReadOnly();

            emptyLists.putIfAbsent(key, newList);
            return (IList<T>)emptyLists.get(key);
        }

        /// <summary>
        /// Not cached: each call returns a new set.
        /// </summary>
        public static ADHashSet<T> emptySerializableSet<T>()
        {
            return new ADHashSet<T>();
        }

        /// <summary>
        /// Same cache-then-putIfAbsent pattern as emptySerializableList, keyed by the type pair; if
        /// EmptyMap's constructor throws, nothing is cached.
        /// </summary>
        public static ADMap<K, V> emptySerializableMap<K, V>()
        {
            var key = new KeyValuePair<Type, Type>(typeof(K), typeof(V));
            var map = emptyMaps.get(key);
            if (map != null)
            {
                return (ADMap<K, V>)map;
            }

            var newMap = new EmptyMap<K, V>();

            emptyMaps.putIfAbsent(key, newMap);
            return (ADMap<K, V>)emptyMaps.get(key);
        }

        public static ADMap<K, V> createHashMap<K, V>()
        {
            return new ADHashMap<K, V>();
        }

        public static ADMap<K, V> createHashMap<K, V>(int size)
        {
            return new ADHashMap<K, V>(size);
        }

        public static ADHashSet<K> createHashSet<K>(int size)
        {
            return new ADHashSet<K>(size);
        }

        public static ADHashSet<K> createSingletonSet<K>(K item)
        {
            var set = new ADHashSet<K>(1);
            set.add(item);
            return set;
        }

        public static List<K> createCopyOnWriteList<K>()
        {
            // Java uses a COW list, but there is just no COW list in .NET
            return new List<K>(16);
        }

        public static ADMap<K, V> createCopyOnWriteMap<K, V>()
        {
            // Java uses a COW map, but there is no COW map in .NET
            return new ADHashMap<K, V>();
        }

        public static List<K> createLinkedList<K>()
        {
            return new List<K>();
        }

        public static void sort<T>(List<T> list) where T : IComparable
        {
            list.Sort();
        }

        public static void sort<T>(IList<T> list, IComparer<T> comparer)
        {
            (list as List<T>).Sort(comparer);
        }

        public static void sort<T>(T[] list, IComparer<T> comparer)
        {
            Array.Sort(list, comparer);
        }

        // -> subList(0, len)
        public static List<T> subList<T>(List<T> list, int len)
        {
            return list.GetRange(0, len);
        }

        /// <summary>
        /// to is exclusive: from 2 and to 5 give GetRange(2, 3), the elements at 2, 3 and 4.
        /// </summary>
        public static List<T> subList<T>(List<T> list, int from, int to)
        {
            return list.GetRange(from, to - from);
        }

        public static bool remove<T>(List<T> list, T value)
        {
            return list.Remove(value);
        }

        public static T removeAt<T>(IList<T> list, int pos)
        {
            // The element is read first because IList<T>.RemoveAt returns nothing.
            T removed = list[pos];
            list.RemoveAt(pos);
            return removed;
        }

        public static ADMap<TKey, TVal> unmodifiableMap<TKey, TVal>(ADMap<TKey, TVal> orig)
        {
            return new ADHashMap<TKey, TVal>(orig);
        }

        /// <summary>
        /// Builds the result with one put per key taken from getAllKeys, so it is a separate map
        /// sized to orig.Count.
        /// </summary>
        public static ADMap<TKey, TVal> unmodifiableMap<TKey, TVal>(ADConcurrentHashMap<TKey, TVal> orig) where TVal : class
        {
            ADMap<TKey, TVal> copy = new ADHashMap<TKey, TVal>(orig.Count);
            foreach (TKey key in orig.getAllKeys())
            {
                copy.put(key, orig.get(key));
            }
            return copy;
        }

        /// <summary>
        /// Like unmodifiableMap, a copy: writes to it do not affect orig.
        /// </summary>
        public static ADHashSet<T> unmodifiableSet<T>(ADHashSet<T> orig)
        {
            return new ADHashSet<T>(orig);
        }

        public static ADArrayList<T> unmodifiableList<T>(T[] orig)
        {
            var copy = new ADArrayList<T>();
            foreach (T item in orig)
            {
                copy.Add(item);
            }
            return copy;
        }

        /// <summary>
        /// Places the keys in a new ADHashSet, whereas getAllKeysAsSimpleCollection hands back
        /// map.Keys itself.
        /// </summary>
        public static ADHashSet<K> getAllKeys<K, V>(ADMap<K, V> map)
        {
            return new ADHashSet<K>(map.Keys);
        }

        public static ICollection<K> getAllKeysAsSimpleCollection<K, V>(ADMap<K, V> map)
        {
            return map.Keys;
        }

        /// <summary>
        /// An empty map returns the shared read-only empty list, so callers must not add to the
        /// result; otherwise the values are copied into a new List in iterator order.
        /// </summary>
        public static IList<V> getAllValues<K, V>(ADConcurrentHashMap<K, V> map) where V : class
        {
            if (map.isEmpty())
            {
                return emptySerializableList<V>();
            }
            var values = new List<V>();
            var iterator = map.values().iterator();
            while (iterator.hasNext())
            {
                V value = iterator.next();
                values.Add(value);
            }
            return values;
        }

        /// <summary>
        /// ArrayList.Synchronized locks each single call; enumerating the wrapper still needs a
        /// lock on its SyncRoot.
        /// </summary>
        public static ArrayList synchronizedList(ArrayList arrayList)
        {
            return ArrayList.Synchronized(arrayList);
        }

        public static bool arrayEquals<T>(T[] first, T[] second)
        {
            return EqualsUtilHelper.arrayEquals(first, second);
        }

        public static bool collectionEquals<T>(ICollection<T> col1, ICollection<T> col2)
        {
            return EqualsUtilHelper.collectionEquals(col1, col2);
        }

        public static bool adMapEquals<TKey, TVal>(ADMap<TKey, TVal> first, ADMap<TKey, TVal> second)
        {
            return EqualsUtilHelper.adMapEquals(first, second);
        }

        public static bool adConcurrentHashMapEquals<TKey, TVal>(ADConcurrentHashMap<TKey, TVal> first, ADConcurrentHashMap<TKey, TVal> second) where TVal : class
        {
            return EqualsUtilHelper.adConcurrentHashMapEquals(first, second);
        }

        public static ADHashSet<K> createUnmodifiableSet<K>(ADHashSet<K> aDHashSet)
        {
            return new ADHashSet<K>(aDHashSet);
        }

        /// <summary>
        /// Returns join's bracketed text, for example "[1, 2]", typed as Object.
        /// </summary>
        public static Object longArrayToString(long[] arr)
        {
            return arrayToString(arr);
        }

        public static Object intArrayToString(int[] arr)
        {
            return arrayToString(arr);
        }

        public static int getJavaAlgorithmMapHashCode<T, U>(ADMap<T, U> map)
        {
            // Null or empty maps hash to 0 without asking the map itself.
            if (map == null || map.size() == 0)
            {
                return 0;
            }
            return map.getJavaAlgorithmHashCode();
        }

        public static SynchronizedCollection<T> createSynchronizedHashSet<T>(ADHashSet<T> ks)
        {
            // Locks on an object made here, so two wrappers built from the same set do not share a
            // lock.
            return new SynchronizedCollection<T>(new Object(), ks);
        }

        public static ADMap<K, V> createSynchronizedMap<K, V>(ADMap<K, V> map)
        {
            return new SynchronizedMap<K, V>(map);
        }

        public static void reverse<T>(List<T> list)
        {
            list.Reverse();
        }

        /// <summary>
        /// Adds up, over all entries, the key's hash XOR the hash of the lower-cased value.
        /// Addition makes the result independent of key order, and only values ignore case: values
        /// "ABC" and "abc" under the same key hash alike, while keys "A" and "a" need not.
        /// </summary>
        public static int calculateCaseInsensitiveValueStringVsStringMapHash(ADMap<string, string> map)
        {
            if (map == null)
            {
                throw new NullReferenceException();
            }

            int hash = 0;
            foreach (string key in map.Keys)
            {
                string value = map.get(key);
                int hash2 = (key == null ? 0 : key.GetHashCode()) ^ (value == null ? 0 : value.ToLower().GetHashCode());
                hash += hash2;
            }
            return hash;
        }

        public static ADHashSet<String> asSet(String[] names)
        {
            // Sized to the array length up front; duplicate names collapse into one entry.
            ADHashSet<String> result = createHashSet<String>(names.Length);
            addAll(result, names);
            return result;
        }

        public static List<T> toGenericCollection<T>(ICollection nonGenericCollection)
        {
            List<T> list = new List<T>();
            foreach (object o in nonGenericCollection)
            {
                // An element that is not a T throws InvalidCastException.
                list.Add((T)o);
            }
            return list;
        }

        public static ICollection<T> convertJavaCollectionToDotNetCollection<T>(AlviRel.Utils.Collections.Collection<T> javaCollection)
        {
            // Preformat the collection size
            List<T> dotNetCollection = new List<T>(javaCollection.size());
            Iterator<T> it = javaCollection.iterator();
            while (it.hasNext())
            {
                T t = it.next();
                dotNetCollection.Add(t);
            }
            return dotNetCollection;
        }

        public static bool IsArrayListInstance(object @object)
        {
            // True only for List<object> or a subclass; because generic types are invariant, a
            // List<string> gives false.
            return @object is List<object>;
        }

        public static bool addIsAccepted<T>(List<T> list, T t)
        {
            list.Add(t);
            // List<T>.Add always accepts, so the result is always true.
            return true;
        }
    }
}
