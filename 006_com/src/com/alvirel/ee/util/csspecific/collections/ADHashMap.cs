/*
 * Adapts Dictionary<TKey,TVal> to the ADMap interface so callers can use Java-style calls such as
 * get, put, remove and putAll. Every constructor first runs ADMapHelper.checkTValType<TVal>(), and
 * get, put, remove and GetHashCode hand the work to ADMapHelper, while equality and the string
 * form come from EqualsUtilHelper and CollectionHelper. Equals accepts any ADMap with the same key
 * and value types, not only another ADHashMap.
 */
using System.Collections;
using System.Collections.Generic;
using com.alvirel.ee.util.collections;

namespace com.alvirel.ee.util.csspecific.collections
{
    public class ADHashMap<TKey, TVal> : Dictionary<TKey, TVal>, ADMap<TKey, TVal>
    {
        /// <summary>
        /// Creates an empty ADHashMap. </summary>
        public ADHashMap() : base()
        {
            ADMapHelper.checkTValType<TVal>();
        }

        public ADHashMap(int size) : base(size)
        {
            ADMapHelper.checkTValType<TVal>();
        }

        /// <summary>
        /// Constructs a new ADHashMap with the same mappings as the specified <tt>Map</tt>.
        /// </summary>
        public ADHashMap(IDictionary<TKey, TVal> dict) : base(dict)
        {
            ADMapHelper.checkTValType<TVal>();
        }

        /// <summary>Copy constructor.
        /// 
        /// All new objetcs created, no references to previous objects used.
        /// </summary>
        public ADHashMap(ADMap<TKey, TVal> props)
        {
            ADMapHelper.checkTValType<TVal>();
            // Starts empty and copies every mapping of props through CollectionHelper.putAll.
            CollectionHelper.putAll(this, props);
        }

        public ADHashMap(int size, float loadFactor) : base(size)
        {
            ADMapHelper.checkTValType<TVal>();
        }

        public virtual int size()
        {
            return Count;
        }

        public virtual bool isEmpty()
        {
            return Count == 0;
        }

        public virtual bool containsKey(TKey key)
        {
            return base.ContainsKey(key);
        }

        public virtual bool containsValue(object value)
        {
            // The is test runs before the cast, so a value of another type returns false rather
            // than throwing; a null argument also fails the test and returns false.
            return checkValueType(value) && base.ContainsValue((TVal) value);
        }

        private static bool checkValueType(object value)
        {
            return value is TVal;
        }

        public virtual TVal get(TKey key)
        {
            return ADMapHelper.get(this, key);
        }

        public virtual TVal put(TKey key, TVal value)
        {
            return ADMapHelper.put(this, key, value);
        }

        public virtual TVal remove(TKey key)
        {
            return ADMapHelper.remove(this, key);
        }

        private static TVal getTValDefaultType()
        {
            return default(TVal);
        }

        public virtual void clear()
        {
            Clear();
        }

        /// <summary>
        /// Exposes the dictionary's live key collection as the ADMap key set.
        /// </summary>
        public virtual ICollection<TKey> Keys => base.Keys;

        public virtual ICollection<TVal> values()
        {
            // Returns the dictionary's live value collection, not a copy.
            return Values;
        }

        public virtual void putAll(ADMap<TKey, TVal> map)
        {
            CollectionHelper.putAll(this, map);
        }

        /// <returns> int representation of a class contents hash code. </returns>
        public int getJavaAlgorithmHashCode()
        {
            // Gives the same value as GetHashCode, so both come from ADMapHelper.getHashCode.
            return GetHashCode();
        }

        public override bool Equals(object o)
        {
            // See Effective Java, Item 8
            if (o == this)
            {
                return true;
            }

            // Any ADMap<TKey,TVal> implementation may compare equal, so the pair-by-pair
            // comparison is left to EqualsUtilHelper.adMapEquals.
            if ((o is ADMap<TKey, TVal>) == false)
            {
                return false;
            }

            return EqualsUtilHelper.adMapEquals(this, (ADMap<TKey, TVal>)o);
        }

        public override int GetHashCode()
        {
            return ADMapHelper.getHashCode(this);
        }

        public override string ToString()
        {
            return com.alvirel.ee.util.collections.CollectionHelper.mapToString(this);
        }
    }
}
