/*
 * Defines a value key built from a type name, a member name and optional parameter types, plus two
 * process-wide dictionaries keyed by it. CacheGetterChain keeps the first MemberInfo stored for a
 * key and returns null on a miss. CacheSafeGetterDelegate builds a value with a caller callback
 * the first time a key is requested and returns the stored one afterwards. Each dictionary has its
 * own lock object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace AlviRel.Common.Utilities.Injection {
    internal static class TypeCache {
        /// <summary>
        /// Type overloads use FullName, so two types with the same full name in different
        /// assemblies produce equal keys.
        /// </summary>
        public static GetterKey GetCacheGetterChainKey(Type type, string field, Type[] paramaterTypes) => GetCacheGetterChainKey(type.FullName, field, paramaterTypes);

        public static GetterKey GetCacheGetterChainKey(string typeName, string field, Type[] paramaterTypes) => new GetterKey(typeName, field, paramaterTypes);

        /// <summary>
        /// These forms pass null parameter types, which ToString renders as an empty list, the same
        /// text an empty array gives.
        /// </summary>
        public static GetterKey GetCacheGetterChainKey(Type type, string field) => GetCacheGetterChainKey(type.FullName, field, null);

        public static GetterKey GetCacheGetterChainKey(string typeName, string field) => GetCacheGetterChainKey(typeName, field, null);

        /// <summary>
        /// Only the display text changes after construction; equality compares type name and field
        /// by string value and parameter types through the shared array comparer.
        /// </summary>
        public sealed class GetterKey {
            private readonly string _typeName;
            private readonly string _field;
            private readonly Type[] _parameterTypes;

            private readonly int _hashCode;

            private static ArrayEqualityComparer<Type> _ParameterTypesComparer = new ArrayEqualityComparer<Type>();

            /// <summary>
            /// Cache for ToString; threads that race may each build the string, with identical
            /// results.
            /// </summary>
            private volatile string _cachedName;

            public GetterKey(Type type, string field, Type[] parameterTypes) : this(type.FullName, field, parameterTypes) { }

            public GetterKey(string typeName, string field, Type[] parameterTypes)
            {
                _typeName = typeName;
                _field = field;
                _parameterTypes = parameterTypes;

                // The hash is computed once. typeName and field must be non-null because their
                // GetHashCode is called. Example: hashes 1, 2 and 3 give 37*(37*(37*17+1)+2)+3 =
                // 862547.
                _hashCode = 17;
                _hashCode = 37 * _hashCode + typeName.GetHashCode();
                _hashCode = 37 * _hashCode + field.GetHashCode();
                _hashCode = 37 * _hashCode + _ParameterTypesComparer.GetHashCode(_parameterTypes);
            }

            public override int GetHashCode() => _hashCode;

            public override bool Equals(object obj) => Equals(obj as GetterKey);

            public bool Equals(GetterKey other)
            {
                if (other == null)
                    return false;

                // Keys with different hashes cannot be equal, so the string and array comparisons
                // run only when the hashes match.
                if (_hashCode != other._hashCode)
                    return false;

                // This two-argument Equals is object.Equals, which compares the strings by value.
                return Equals(_typeName, other._typeName) && Equals(_field, other._field) && _ParameterTypesComparer.Equals(_parameterTypes, other._parameterTypes);
            }

            public static bool operator !=(GetterKey lhs, GetterKey rhs) => !(lhs == rhs);

            public static bool operator ==(GetterKey lhs, GetterKey rhs)
            {
                if (ReferenceEquals(lhs, rhs))
                    return true;
                // Casting to object keeps these null checks from calling this operator
                // recursively.
                if (((object)lhs == null) || ((object)rhs == null))
                    return false;
                return lhs.Equals(rhs);
            }

            /// <summary>
            /// For example, "A.B", "Run" and [Int32, String] give
            /// "A.B.Run(System.Int32,System.String)".
            /// </summary>
            public override string ToString() {
                if (_cachedName != null) {
                    return _cachedName;
                }

                StringBuilder sb = new StringBuilder();
                sb.Append(_typeName).Append(".").Append(_field);
                sb.Append("(");
                if (_parameterTypes != null) {
                    for (int i = 0; i < _parameterTypes.Length; i++) {
                        if (i > 0) {
                            sb.Append(",");
                        }
                        sb.Append(_parameterTypes[i].FullName);
                    }
                }
                sb.Append(")");
                _cachedName = sb.ToString();
                return _cachedName;
            }
        }

        public static class CacheGetterChain {
            private static readonly object SyncRoot = new object();

            /// <summary>
            /// Values may be null, so Get cannot tell a stored null from a missing key.
            /// </summary>
            private static readonly Dictionary<GetterKey,MemberInfo> Cache = new Dictionary<GetterKey,MemberInfo>();

            public static MemberInfo Get(GetterKey key) {
                lock (SyncRoot) {
                    MemberInfo result;
                    if (Cache.TryGetValue(key, out result)) {
                        return result;
                    }
                }
                return null;
            }

            /// <summary>
            /// The first value stored for a key wins; later puts with an equal key are ignored even
            /// if the value differs.
            /// </summary>
            public static void PutIfAbsent(GetterKey key, MemberInfo value) {
                lock (SyncRoot) {
                    if (!Cache.ContainsKey(key)) {
                        Cache[key] = value;
                    }
                }
            }
        }

        public delegate object CreateSafeGetterDelegate();

        internal static class CacheSafeGetterDelegate {
            private static readonly object SyncRoot = new object();

            private static readonly Dictionary<GetterKey,object> Cache = new Dictionary<GetterKey,object>();

            /// <summary>
            /// create runs inside the lock, so for a given key it is called once across threads,
            /// while all other lookups wait. If it throws, nothing is stored and the next call
            /// tries again.
            /// </summary>
            public static object GetOrCreate(Type type, string field, Type[] paramaterTypes, CreateSafeGetterDelegate create) {
                GetterKey key = new GetterKey(type.FullName, field, paramaterTypes);
                lock (SyncRoot) {
                    if (Cache.ContainsKey(key)) {
                        return Cache[key];
                    }
                    var value = create();
                    Cache.Add(key, value);
                    return value;
                }
            }
        }
    }
}
