/*
 * Holds helpers for building Transform delegates. CastTransform converts by casting through
 * object, so it compiles for any pair of generic types. The nested KeyValuePair class builds
 * functions that turn an untyped pair object into a typed KeyValuePair: they read the key and
 * value through a KeyValuePairAccessor and run the value through a value transform. One form
 * fetches the accessor for each pair through a delegate; the other resolves the accessor once
 * through a ref field.
 */
using System.Collections.Generic;
using System.Threading;

namespace AlviRel.Common.Utilities.Transform
{
    internal static class Transforms
    {
        public static TRet CastTransform<TRet, TInput>(TInput value)
        {
            // Unboxing needs the exact type: a boxed int converts to int, but casting a boxed int
            // to long throws InvalidCastException.
            return (TRet) (object) value;
        }

        public static class KeyValuePair<TKey, TValue>
        {
            /// <summary>
            /// Lets the caller supply the accessor for each pair, as
            /// DictionaryTransformer.Activator does.
            /// </summary>
            internal delegate KeyValuePairAccessor<TPair, TKey, TActualValue> RetrieveAccessor<TPair, TActualValue>(TPair pair);

            internal static Transform<System.Collections.Generic.KeyValuePair<TKey, TValue>, TPair> Transformer<TPair, TActualValue>(
                RetrieveAccessor<TPair, TActualValue> accessorRetriever,
                Transform<TValue, TActualValue> valueTransformer)
            {
                // The retriever runs again for every pair transformed.
                return pair => Transform(accessorRetriever, pair, valueTransformer);
            }

            public static Transform<System.Collections.Generic.KeyValuePair<TKey, TValue>, TPair> Transformer<TPair, TActualValue>(
                ref KeyValuePairAccessor<TPair, TKey, TActualValue> keyValuePairAccessor,
                Transform<TValue, TActualValue> valueTransformer
            )
            {
                // Initializes the caller's field only if it is null, and the lambda keeps that one
                // accessor instance for every call.
                var accessor =
                    LazyInitializer.EnsureInitialized(ref keyValuePairAccessor, () => new KeyValuePairAccessor<TPair,TKey,TActualValue>());

                return pair =>  Transform(accessor, pair, valueTransformer);
            }

            internal static Transform<System.Collections.Generic.KeyValuePair<TKey, TValue>, TPair> Transformer<TPair, TActualValue>(
                RetrieveAccessor<TPair, TActualValue> accessorRetriever)
            {
                // With no value transform given, values are converted by CastTransform.
                return Transformer(accessorRetriever, CastTransform<TValue, TActualValue>);
            }

            public static Transform<System.Collections.Generic.KeyValuePair<TKey, TValue>, TPair> Transformer<TPair, TActualValue>(
                ref KeyValuePairAccessor<TPair, TKey, TActualValue> keyValuePairAccessor)
            {
                return Transformer(ref keyValuePairAccessor, CastTransform<TValue, TActualValue>);
            }

            private static System.Collections.Generic.KeyValuePair<TKey, TValue> Transform<TPair, TActualValue>(
                RetrieveAccessor<TPair, TActualValue> accessorRetriever,
                TPair pair,
                Transform<TValue, TActualValue> valueTransformer
            )
            {
                return Transform(accessorRetriever(pair), pair, valueTransformer);
            }

            private static System.Collections.Generic.KeyValuePair<TKey, TValue> Transform<TPair, TActualValue>(
                KeyValuePairAccessor<TPair, TKey, TActualValue> keyValuePairAccessor,
                TPair pair,
                Transform<TValue, TActualValue> valueTransformer
            )
            {
                // A null pair gives default key and value, and the default value is still passed
                // to the value transform.
                var key = keyValuePairAccessor.Key(pair);
                var value = keyValuePairAccessor.Value(pair);

                return new System.Collections.Generic.KeyValuePair<TKey, TValue>(key, valueTransformer(value));
            }
        }
    }
}
