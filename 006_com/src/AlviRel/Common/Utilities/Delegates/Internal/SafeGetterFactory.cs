/*
 * Builds and caches typed getter delegates that read a chain of properties from a runtime type.
 * Callers go through Build, which hands off to a nested factory for that type pair. The factory
 * forms a value key from the runtime type, property chain, most-derived flag and binding flags.
 * Under its lock it either returns the cached delegate or asks DynamicMethodUtils to create one
 * and stores it. ResetCache drops one pair's cache, so later requests build afresh.
 */
using AlviRel.Common.Utilities.Injection;
using static AlviRel.Common.Utilities.Injection.DynamicMethodUtils;
using AlviRel.Utils;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace AlviRel.Common.Utilities.Delegates.Internal
{
    internal static class SafeGetterFactory
    {
        internal static SafeGetterDelegate<TRetVal, TOwner> Build<TRetVal, TOwner>(Type runtimeType, string[] propertyChain, bool resolveMultipleWithMostDerived, BindingFlags bindingFlags)
        {
            return PerTypeFactory<TRetVal, TOwner>.BuildInternal(runtimeType, propertyChain, resolveMultipleWithMostDerived, bindingFlags);
        }

        internal static void ResetCache<TRetVal, TOwner>()
        {
            PerTypeFactory<TRetVal, TOwner>.ResetCache();
        }

        /// <summary>
        /// As a generic static class it gets its own cache and lock for each TRetVal and TOwner
        /// pair, so pairs never share entries or contend.
        /// </summary>
        private static class PerTypeFactory<TRetVal, TOwner>
        {
            public static SafeGetterDelegate<TRetVal, TOwner> BuildInternal(Type runtimeType, string[] propertyChain, bool resolveMultipleWithMostDerived, BindingFlags bindingFlags)
            {
                GetterKey key = new GetterKey(runtimeType, propertyChain, resolveMultipleWithMostDerived, bindingFlags);
                lock (SyncRoot)
                {
                    // Lookup and creation both sit inside the lock, so two threads asking for the
                    // same key get one delegate, and the second waits instead of building a
                    // duplicate.
                    if (GetterCache.TryGetValue(key, out SafeGetterDelegate<TRetVal, TOwner> result))
                    {
                        return result;
                    }
                    result = DynamicMethodUtils.CreateSafeGetterDelegate<TRetVal, TOwner>(runtimeType, propertyChain, resolveMultipleWithMostDerived, bindingFlags);
                    GetterCache.Add(key, result);
                    return result;
                }
            }

            internal static void ResetCache()
            {
                // Swaps in an empty dictionary. Delegates already returned to callers keep
                // working, but the next request for each key builds a new one.
                GetterCache = new Dictionary<GetterKey, SafeGetterDelegate<TRetVal, TOwner>>();
            }

            private static Dictionary<GetterKey, SafeGetterDelegate<TRetVal, TOwner>> GetterCache = new Dictionary<GetterKey, SafeGetterDelegate<TRetVal, TOwner>>();

            private static object SyncRoot = new object();
        }

        /// <summary>
        /// The key compares by value, so different array instances holding the same names hit the
        /// same cache entry.
        /// </summary>
        private sealed class GetterKey : IEquatable<GetterKey>
        {
            public GetterKey(Type runtimeType, string[] propertyChain, bool resolveMultipleWithMostDerived, BindingFlags bindingFlags)
            {
                _runtimeType = runtimeType;
                _propertyChain = propertyChain;
                _resolveMultipleWithMostDerived = resolveMultipleWithMostDerived;
                _bindingFlags = bindingFlags;
                // Standard 17/37 fold. For chain ["A","B"] the hash is
                // ((((17*37+type)*37+A)*37+B)*37+flag)*37+flags, where the flag adds 1 for true
                // and 0 for false. A null type, null chain or null chain element throws here.
                _hashCode = 17;
                _hashCode = 37 * _hashCode + runtimeType.GetHashCode();
                foreach (string str in propertyChain)
                {
                    _hashCode = 37 * _hashCode + str.GetHashCode();
                }
                _hashCode = 37 * _hashCode + resolveMultipleWithMostDerived.GetHashCode();
                _hashCode = 37 * _hashCode + bindingFlags.GetHashCode();
            }

            public override int GetHashCode()
            {
                return _hashCode;
            }

            public override bool Equals(object obj)
            {
                return Equals(obj as GetterKey);
            }

            public bool Equals(GetterKey other)
            {
                if (other == null)
                {
                    return false;
                }
                // Unequal hashes prove the keys differ, so the element-by-element check runs only
                // on likely matches.
                if (_hashCode != other._hashCode)
                {
                    return false;
                }
                if (_propertyChain.Length != other._propertyChain.Length)
                {
                    return false;
                }
                for (int i = 0; i < _propertyChain.Length; i++)
                {
                    if (_propertyChain[i] != other._propertyChain[i])
                    {
                        return false;
                    }
                }
                return _runtimeType == other._runtimeType && _resolveMultipleWithMostDerived == other._resolveMultipleWithMostDerived && _bindingFlags == other._bindingFlags;
            }

            private readonly Type _runtimeType;

            private readonly string[] _propertyChain;

            private readonly bool _resolveMultipleWithMostDerived;

            private readonly BindingFlags _bindingFlags;

            private readonly int _hashCode;
        }
    }
}
