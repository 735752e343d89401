using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using System.Collections;

namespace com.alvirel.ee.util.collections
{

    internal static class EqualsUtilHelper
    {
        /// <summary>
        /// Checks if the two references are to the 'same' object.
        /// </summary>
        /// <param name="entryPointObject">source Object</param>
        /// <param name="owner">argument that is candidate for comparison</param>
        /// <returns></returns>
        public static bool compareRefs(object entryPointObject, object owner)
        {
            {
                // This compares references only, because both parameters are typed object. Two
                // equal but separate strings or boxed values count as different.
                return entryPointObject == owner;
            }
        }

        public static bool arrayEquals<T>(T[] first, T[] second)
        {
            // Exactly one null gives false. Both null falls through, so first != second is false
            // and the result is true.
            if ((first == null) != (second == null))
            {
                return false;
            }

            if (first != second)
            {
                if (first.Length != second.Length)
                {
                    return false;
                }

                for (int i = 0; i < first.Length; i++)
                {
                    object val1 = first[i];
                    object val2 = second[i];
                    // Elements are boxed before comparison, so value types are compared with
                    // Equals rather than by reference.
                    if (!(val1 == null ? val2 == null : val1.Equals(val2)))
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        public static bool collectionEquals<T>(ICollection<T> col1, ICollection<T> col2)
        {
            if (compareRefs(col1, col2))
            {
                return true;
            }
            if (col1 == null || col2 == null)
            {
                return false;
            }
            IEnumerator<T> it1 = col1.GetEnumerator();
            IEnumerator<T> it2 = col2.GetEnumerator();
            bool v1 = it1.MoveNext();
            bool v2 = it2.MoveNext();
            while (v1 && v2)
            {
                T obj1 = it1.Current;
                T obj2 = it2.Current;
                if (obj1 == null ? obj2 != null : !obj1.Equals(obj2))
                {
                    return false;
                }
                v1 = it1.MoveNext();
                v2 = it2.MoveNext();
            }
            // Elements are compared in enumeration order, so two sets with the same members can
            // differ if they enumerate differently. Collections of unequal length end with v1 !=
            // v2.
            return v1 == v2;
        }

        public static bool adMapEquals<TKey, TVal>(ADMap<TKey, TVal> instance, ADMap<TKey, TVal> argument)
        {
            {
                if (compareRefs(instance, argument))
                {
                    return true;
                }

                if (instance == null || argument == null)
                {
                    return false;
                }

                // Two empty maps are equal without enumerating keys.
                if (instance.size() == 0)
                {
                    return argument.size() == 0;
                }

                if (instance.size() != argument.size())
                {
                    return false;
                }

                // For every key in this map, check if its in the passed map and is 
                // equal to the same key's value.
                foreach (TKey key in instance.Keys)
                {
                    TVal val1 = instance.get(key);

                    // Compare 2, and check if they are both null.  If they are, make sure that the corresponding
                    // map has null for that key (and hence both are null)
                    if (val1 == null)
                    {
                        // A null value matches only a key that is present with null in the other
                        // map. A missing key also returns null from get, so containsKey is what
                        // tells the two apart.
                        if (!argument.containsKey(key) || argument.get(key) != null)
                        {
                            // If the map has a non-null value for the key, this counts as an "unequals". 
                            return false;
                        }
                        continue;
                    }

                    // If val1 is not null.
                    if (!val1.Equals(argument.get(key)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public static bool adConcurrentHashMapEquals<TKey, TVal>(ADConcurrentHashMap<TKey, TVal> instance, ADConcurrentHashMap<TKey, TVal> argument)
        {
            {
                if (compareRefs(instance, argument))
                {
                    return true;
                }

                if (instance == null || argument == null)
                {
                    return false;
                }

                // This has no empty-map shortcut, unlike adMapEquals. The size check alone covers
                // the empty case here.
                if (instance.size() != argument.size())
                {
                    return false;
                }

                ADIterator<TKey> keys = instance.keySetIterator();

                while (keys.hasNext())
                {
                    TKey key = keys.next();
                    TVal val1 = instance.get(key);

                    if (val1 == null)
                    {
                        if (argument.get(key) != null || !argument.containsKey(key))
                        {
                            return false;
                        }

                    }
                    else if (!val1.Equals(argument.get(key)))
                    {
                        return false;
                    }
                }

            }
            return true;
        }

        internal static bool mapEquals<T, U>(ADMap<T, U> instance, ADMap<T, U> argument)
        {
            return adMapEquals<T, U>(instance, argument);
        }


        public static bool stringMapEqualsIgnoreCase(ADMap<string, string> m1, ADMap<string, string> m2)
        {
            {
                // There is no null check here, so callers must pass non-null maps, as
                // safeCompareStringMapEqualsValueIgnoreCase does. Keys are still matched
                // case-sensitively; only values ignore case.
                if (m1.Count != m2.Count)
                {
                    //Not the same size. bail
                    return false;
                }

                // For every key in this map, check if its in the passed map and is equal to the same key's value.
                foreach (string k in m1.Keys)
                {
                    string v1 = m1.get(k);

                    // Compare 2, and check if they are both null.  If they are, make sure that the corresponding
                    // map has null for that key (and hence both are null)

                    if (v1 == null)
                    {
                        if (!m2.containsKey(k) || m2.get(k) != null)
                        { // If the map has a non-null value for the key, this counts as an "unequals".
                            return false;
                        }
                        continue;
                    }

                    // If v1 is not null.
                    if (!StringOperationsHelper.eqIgnoreCase(v1, m2.get(k)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public static bool doubleEquals(double d1, double d2)
        {
            // Equals treats NaN as equal to NaN, unlike the == operator.
            return d1.Equals(d2);
        }

        public static bool floatEquals(float f1, float f2)
        {
            // Both floats are boxed, and float.Equals likewise treats NaN as equal to itself.
            return object.Equals(f1, f2);
        }
    }
}
