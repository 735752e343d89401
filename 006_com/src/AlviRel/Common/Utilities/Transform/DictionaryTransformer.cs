/*
 * Presents a non-generic IDictionary as a typed, read-only dictionary view without copying it;
 * every call reads the live dictionary. Keys are cast to TKey, and values are cast to TActualValue
 * and then passed through a value transform to produce TValue. Instances come only from the nested
 * Activator. The Activator also lazily holds one KeyValuePairAccessor, which is shared by every
 * transformer it creates and used during enumeration to read Key and Value from each entry object.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;

namespace AlviRel.Common.Utilities.Transform
{
    /// <summary>
    /// Creates a dictionary-like view of a value, which implements a public Keys, Values and
    /// TryGetValue property/methods. A transform is applied to all values.
    /// </summary>
    internal sealed class DictionaryTransformer<TKey, TValue, TActualValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        public sealed class Activator
        {
            /// <summary>
            /// Stays null until the first enumeration of any transformer built by this Activator.
            /// </summary>
            private KeyValuePairAccessor<object, TKey, TActualValue> _keyValuePairAccessor;

            public DictionaryTransformer<TKey, TValue, TActualValue> New(IDictionary dictionary)
            {
                return new DictionaryTransformer<TKey, TValue, TActualValue>(this, dictionary);
            }

            public DictionaryTransformer<TKey, TValue, TActualValue> New(IDictionary dictionary, Transform<TValue, TActualValue> valueTransformer)
            {
                return new DictionaryTransformer<TKey, TValue, TActualValue>(this, dictionary, valueTransformer);
            }

            /// <summary>
            /// The pair argument plays no part in the lookup: each call returns the same accessor,
            /// created on the first call and stored by LazyInitializer.
            /// </summary>
            internal KeyValuePairAccessor<object, TKey, TActualValue> GetKeyValuePairAccessor(object pair)
            {
                return LazyInitializer
                    .EnsureInitialized(ref _keyValuePairAccessor, () => new KeyValuePairAccessor<object, TKey, TActualValue>());
            }
        }

        private Activator _activator;
        private readonly IDictionary _dictionary;
        private readonly Transform<TValue, TActualValue> _valueTransformer;

        private DictionaryTransformer(Activator activator, IDictionary dictionary, Transform<TValue, TActualValue> valueTransformer)
        {
            _activator = activator;
            _dictionary = dictionary;
            _valueTransformer = valueTransformer;
        }

        private DictionaryTransformer(Activator activator, IDictionary dictionary)
        {
            _activator = activator;
            _dictionary = dictionary;
            // The default transform casts through object, so each stored value must already be a
            // TValue at runtime or reading it throws InvalidCastException.
            _valueTransformer = Transforms.CastTransform<TValue, TActualValue>;
        }

        /// <summary>
        /// What happens for a missing key depends on the wrapped dictionary's indexer; a null
        /// result cast to a value-type TActualValue throws.
        /// </summary>
        public TValue this[TKey key] => _valueTransformer((TActualValue) _dictionary[key]);

        public IEnumerable<TKey> Keys
        {
            get
            {
                // Keys are cast lazily one at a time, so a key of another type throws only when
                // enumeration reaches it.
                foreach (var key in _dictionary.Keys)
                {
                    yield return (TKey) key;
                }
            }
        }

        public IEnumerable<TValue> Values
        {
            get
            {
                // The typed foreach variable casts each stored value to TActualValue before the
                // transform runs.
                foreach (TActualValue value in _dictionary.Values)
                    yield return _valueTransformer(value);
            }
        }

        public int Count => _dictionary.Count;

        public bool ContainsKey(TKey key)
        {
            return _dictionary.Contains(key);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // The transform is built on every enumeration. Entries from a non-generic dictionary
            // arrive as plain objects, so their Key and Value are read through the shared
            // accessor.
            var transform = Transforms.KeyValuePair<TKey, TValue>.Transformer<object, TActualValue>(
                _activator.GetKeyValuePairAccessor,
                _valueTransformer
            );

            foreach (object pair in _dictionary)
            {
                yield return transform(pair);
            }
        }

        /// <summary>
        /// Checks the key with Contains and then reads it with the indexer, so a hit costs two
        /// lookups.
        /// </summary>
        public bool TryGetValue(TKey key, out TValue value)
        {
            if (_dictionary.Contains(key))
            {
                value = _valueTransformer((TActualValue) _dictionary[key]);
                return true;
            }
            else
            {
                value = default;
                return false;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
