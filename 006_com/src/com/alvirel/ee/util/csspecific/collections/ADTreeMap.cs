/*
 * ADTreeMap is a key-sorted map built on SortedDictionary. It maps the ADMap operations onto
 * ADMapHelper, which does the lookups, insertions, removals and hash sums. Every constructor first
 * runs checkTValType, so only value types that ReflectionUtilityCommon reports as nullable are
 * accepted. get, put and remove return default(TVal) for an absent key. Equality goes through
 * EqualsUtilHelper.adMapEquals, and the hash code is the sum of per-entry hashes.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.collections;
using AlviRel.Utils.Collections;


namespace com.alvirel.ee.util.csspecific.collections {

     internal class ADMapHelper {

        /// <summary>
        /// Throws InvalidOperationException when checkIfNullable reports false, for example for an
        /// ADTreeMap with int values.
        /// </summary>
        internal static void checkTValType<TVal>() {
            var isTValNullable = ReflectionUtilityCommon.checkIfNullable<TVal>();
            if (!isTValNullable) {
                throw new InvalidOperationException("Creating ADMap with non-nullable value type " +
                                    typeof(TVal).ToString());
            }
        }
        // helper methods follow. all operations eventually delegate to these
        // methods.

        public static TVal get<TKey, TVal>(IDictionary<TKey, TVal> dict, TKey key) {
            // TryGetValue leaves val as default(TVal) on a miss, so a missing key and a key mapped
            // to null both return null.
            TVal val;
            dict.TryGetValue(key, out val);
            return val;
        }

        /// <summary>
        /// Returns the previous value, or default(TVal) for a new key. put(k, "b") over "a" returns
        /// "a", while a fresh key returns null.
        /// </summary>
        public static TVal put<TKey, TVal>(IDictionary<TKey, TVal> dict, TKey key, TVal value) {
            TVal oldVal;
            if (!dict.TryGetValue(key, out oldVal)) {
                dict.Add(key, value);
            } else {
                dict[key] = value;
            }
            return oldVal;
        }

        /// <summary>
        /// The value is read before removal so it can be returned. An absent key returns
        /// default(TVal) and leaves the map unchanged.
        /// </summary>
        internal static TVal remove<TKey, TVal>(IDictionary<TKey, TVal> dict, TKey key) {
            TVal val = get(dict, key);
            // Removal applies whenever the key is present, including a key mapped to null.
            if (dict.ContainsKey(key)) {
                dict.Remove(key);
            }
            return val;
        }

        /// <summary>
        /// This method has been intentionally made to mimic HashTable.GetHashCode() in Java.
        /// </summary>
        internal static int getHashCode<TKey, TVal>(IDictionary<TKey, TVal> dict) {
            // Because each entry's hash is added, the total does not depend on iteration order. An
            // entry with key hash 3 and value hash 5 adds 3 ^ 5 = 6.
            int hash = 0;
            // hashCode should be the sum of underlying hashcodes
            var e = dict.GetEnumerator();
            while(e.MoveNext()) {
                hash += hashCode(e.Current);
            }
            return hash;
        }

        private static int hashCode<TKey, TVal>(KeyValuePair<TKey, TVal> keyValuePair) {
            return ((keyValuePair.Key == null) ? 0 : keyValuePair.Key.GetHashCode()) ^
                            ((keyValuePair.Value == null) ? 0 : keyValuePair.Value.GetHashCode());
        }
    }

    /// <summary>
    /// Keys are ordered by the comparer SortedDictionary picks for TKey when none is given.
    /// </summary>
    internal class ADTreeMap<TKey, TVal> : SortedDictionary<TKey, TVal>,
                                ADMap<TKey, TVal> {

        public ADTreeMap() {
            ADMapHelper.checkTValType<TVal>();
        }

        public ADTreeMap(IDictionary<TKey, TVal> dict) : base(dict) {
            ADMapHelper.checkTValType<TVal>();
        }

        public ADTreeMap(ADMap<TKey, TVal> props) : base() {
            ADMapHelper.checkTValType<TVal>();
            CollectionHelper.putAll(this, props);
        }

        /// <summary>
        /// Calls the overridden GetHashCode, so the result is ADMapHelper's sum of entry hashes.
        /// </summary>
        public int getJavaAlgorithmHashCode() {
            return this.GetHashCode();
        }

        public virtual int size() {
            return Count;
        }

        public virtual bool isEmpty() {
            return Count == 0;
        }

        public virtual bool containsKey(TKey key) {
            return ContainsKey(key);
        }

        /// <summary>
        /// Returns false for anything that is not a TVal, before any cast. Because null is never
        /// "is TVal", containsValue(null) returns false even when a key maps to null.
        /// </summary>
        public virtual bool containsValue(object value) {
            return  checkValueType(value)
                && base.ContainsValue((TVal) value);
        }

        private static bool checkValueType(object value) {
            return value is TVal;
        }

        public virtual TVal get(TKey key) {
            return ADMapHelper.get<TKey, TVal>(this, key);
        }

        public virtual TVal put(TKey key, TVal value) {
            return ADMapHelper.put(this, key, value);
        }

        public virtual TVal remove(TKey key) {
            return ADMapHelper.remove(this, key);
        }

        private static TVal getTValDefaultType() {
            return default(TVal);
        }

        public virtual void clear() {
            Clear();
        }

        /// <summary>
        /// new hides SortedDictionary.Keys so the property can be virtual and typed as
        /// ICollection&lt;TKey&gt;.
        /// </summary>
        public virtual new ICollection<TKey> Keys {
            get {
                return base.Keys;
            }
        }

        public virtual ICollection<TVal> values() {
            return Values;
        }

        public virtual void putAll(ADMap<TKey, TVal> map) {
            CollectionHelper.putAll(this, map);
        }

        /// <summary>
        /// Rejects non-ADMap objects before the entry comparison, so the cast on the next step
        /// cannot fail.
        /// </summary>
        public override bool Equals(object o) {
            if (o == this) {
                return true;
            }

            if (!(o is ADMap<TKey, TVal>)) {
                return false;
            }

            if (!EqualsUtilHelper.adMapEquals(this, (ADMap<TKey, TVal>)o)) {
                return false;
            }

            return true;
        }

        public override int GetHashCode() {
            return ADMapHelper.getHashCode(this);
        }

        public override String ToString() {
            return CollectionHelper.mapToString(this);
        }
    }
}
