using System.Collections.Generic;

namespace com.alvirel.ee.util.csspecific.collections
{
    /// <summary>This is a set backed by a ConcurrentHashMap. </summary>
    public class ADConcurrentSet<K>
    {
        /// <summary>
        /// Set over ADConcurrentHashMap keys, using one DUMMY object as every value.
        /// </summary>
        internal ADConcurrentHashMap<K, object> m = new ADConcurrentHashMap<K, object>();

        /// <summary>
        /// Returns true if the value added is already in the set.
        /// </summary>
        /// <returns> true if the value is there already, false if added. </returns>
        public virtual bool add(K obj)
        {
            // Inverted from Java: true means the item was already present, and false means it was
            // just added.
            return m.putIfAbsent(obj, DUMMY) != null;
        }

        /// <summary>
        /// Returns true if the removed value is there and was removed.
        /// </summary>
        public virtual bool remove(K obj)
        {
            return m.remove(obj) != null;
        }

        /// <summary>
        /// Returns true if the <tt>Set</tt> contains the given <tt>Object</tt>.
        /// </summary>
        /// <returns> true = contains, false = doesn't. </returns>
        public virtual bool Contains(K k)
        {
            return m.containsKey(k);
        }

        public virtual bool contains(K k)
        {
            return this.Contains(k);
        }

        public virtual bool isEmpty()
        {
            return m.isADCHMEmpty();
        }

        public virtual ADIterator<K> itemsIterator()
        {
            return m.keySetIterator();
        }

        public virtual int Count => m.size();

        /// <summary>
        /// Clears the ADConcurrentSet.
        /// </summary>
        public virtual void clear()
        {
            m.clear();
        }

        public virtual ICollection<K> getProperSet()
        {
            return m.getAllKeys();
        }

        private static object DUMMY = new object();
    }
}
