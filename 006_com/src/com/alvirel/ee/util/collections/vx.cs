using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.util.collections
{
    /// <summary>
    /// Obfuscated name of CollectionUtils, with the Java Collections/Arrays helpers its callers use.
    /// </summary>
    internal class vx : CollectionUtils
    {
        /// <summary>
        /// Collections.addAll: appends every element of source to target.
        /// </summary>
        public static void d<T>(ICollection<T> target, IEnumerable<T> source)
        {
            foreach (T item in source)
            {
                target.Add(item);
            }
        }

        /// <summary>
        /// Collection.toArray(T[]): the given array when it is large enough, else a new one.
        /// </summary>
        public static T[] n<T>(ICollection<T> collection, T[] array)
        {
            if (array.Length < collection.Count)
            {
                array = new T[collection.Count];
            }
            collection.CopyTo(array, 0);
            return array;
        }

        /// <summary>
        /// Copies the collection's elements into the array from its start.
        /// </summary>
        public static void i<T>(T[] array, ICollection<T> collection)
        {
            collection.CopyTo(array, 0);
        }

        public static no<T> un<T>(T[] array)
        {
            no<T> set = new no<T>(array.Length);
            d(set, array);
            return set;
        }

        public static no<T> xt<T>(int size)
        {
            return new no<T>(size);
        }

        /// <summary>
        /// List.hashCode: 31 * hash + element hash, null counting as 0, starting from 1.
        /// </summary>
        public static int xc<T>(IList<T> list)
        {
            int hash = 1;
            foreach (T item in list)
            {
                hash = 31 * hash + (item == null ? 0 : item.GetHashCode());
            }
            return hash;
        }
    }
}
