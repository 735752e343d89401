/*
 * Small collection helpers: join renders any sequence as one line, newHashMap passes a size to
 * HashMap, and removeAt removes an item and returns it.
 */
using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.util.collections
{
    internal static class CollectionUtil
    {
        /// <summary>
        /// The items separated by ", "; null gives "null".
        /// </summary>
        public static string join<T>(IEnumerable<T> items)
        {
            if (items == null)
            {
                return "null";
            }
            StringBuilder sb = new StringBuilder();
            foreach (T item in items)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                // Each item is rendered by StringBuilder.Append(object), so a null item adds
                // nothing.
                sb.Append(item);
            }
            return sb.ToString();
        }

        public static HashMap<K, V> newHashMap<K, V>(int size)
        {
            return new HashMap<K, V>(size);
        }

        public static T removeAt<T>(List<T> list, int index)
        {
            // The item is read first, so a bad index throws ArgumentOutOfRangeException before
            // anything is removed, and the later items shift down by one.
            T item = list[index];
            list.RemoveAt(index);
            return item;
        }
    }
}
