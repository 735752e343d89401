/*
 * Reflection helpers for the Confluent.Kafka headers collection, which is reached only by its
 * runtime type name: one builds an empty collection and wraps it, and the others search its
 * entries by key.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AlviRel.Common.Utilities;
using AlviRel.Common.Utilities.Delegates;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.Kafka.Reflectors
{
    public static class HeadersReflectorActivatorExtensions
    {
        private static readonly ZeroParameterConstructor<IEnumerable> HeadersConstructor =
            new ZeroParameterConstructor<IEnumerable>((RuntimeTypeName) "Confluent.Kafka.Headers, Confluent.Kafka");

        public static Reflector<IEnumerable, IHeaders> New(
            this ReflectorActivator<IEnumerable, IHeaders> activator)
        {
            // Builds the library's Headers object through its parameterless constructor, then
            // wraps it with the given activator.
            var instance = HeadersConstructor.Invoke();
            return activator.New(instance);
        }
    }

    public static class HeadersExtensions
    {
        private static readonly MarkedGetter<string, IHeader, object> KeyGetter =
            new MarkedGetter<string, IHeader, object>("Key");

        private static readonly MarkedZeroParameterInstanceMethod<byte[], IHeader, object> GetValueBytesGetter =
            new MarkedZeroParameterInstanceMethod<byte[], IHeader, object>("GetValueBytes");

        /// <summary>
        /// Each entry is marked as IHeader and compared by its Key. Only the last match is read, so
        /// with duplicate keys the most recently added value wins. The result is true only when the
        /// value getter returns non-null bytes.
        /// </summary>
        public static bool TryGetLastBytes(this IHeaders headers, string key, out byte[] lastHeader)
        {
            lastHeader = GetValueBytesGetter.Invoke(
                headers
                    .Cast<object>()
                    .Select(Marker.Mark<IHeader, object>)
                    .Where(it => KeyGetter.Invoke(it) == key)
                    .LastOrDefault());
            return lastHeader != null;
        }

        /// <summary>
        /// Stops at the first entry whose Key equals the given key, comparing with ordinary string
        /// equality.
        /// </summary>
        public static bool HeaderExists(this IHeaders headers, string key)
        {
            return headers
                .Cast<object>()
                .Select(Marker.Mark<IHeader, object>)
                .Any(it => KeyGetter.Invoke(it) == key);
        }
    }
}
