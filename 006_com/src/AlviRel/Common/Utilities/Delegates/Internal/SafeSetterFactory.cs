/*
 * Builds and caches typed setter delegates that write through a chain of properties on a runtime
 * type. Build forwards to a nested factory for the TOwner and TValue pair, which keys on runtime
 * type, property chain and binding flags. Holding its lock, the factory returns a cached delegate
 * or has DynamicMethodUtils create and store one. ResetCache empties one pair's cache.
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
    internal static class SafeSetterFactory
    {
        internal static SafeSetterDelegate<TOwner, TValue> Build<TOwner, TValue>(Type runtimeType, string[] propertyChain, BindingFlags bindingFlags)
        {
            return PerTypeFactory<TOwner, TValue>.BuildInternal(runtimeType, propertyChain, bindingFlags);
        }

        internal static void ResetCache<TOwner, TValue>()
        {
            PerTypeFactory<TOwner, TValue>.ResetCache();
        }

        /// <summary>
        /// One static instance of this class exists per TOwner and TValue pair, giving each pair a
        /// separate dictionary and lock.
        /// </summary>
        private static class PerTypeFactory<TOwner, TValue>
        {
            public static SafeSetterDelegate<TOwner, TValue> BuildInternal(Type runtimeType, string[] propertyChain, BindingFlags bindingFlags)
            {
                SetterKey key = new SetterKey(runtimeType, propertyChain, bindingFlags);
                lock (SyncRoot)
                {
                    if (SetterCache.TryGetValue(key, out SafeSetterDelegate<TOwner, TValue> result))
                    {
                        return result;
                    }
                    // Creating inside the lock means a key is built once even under concurrent
                    // first requests. A creation that throws never reaches Add, so nothing is
                    // cached for it.
                    result = DynamicMethodUtils.CreateSafeSetterDelegate<TOwner, TValue>(runtimeType, propertyChain, bindingFlags);
                    SetterCache.Add(key, result);
                    return result;
                }
            }

            internal static void ResetCache()
            {
                // Replaces the dictionary rather than clearing it, so previously returned
                // delegates stay valid for their holders.
                SetterCache = new Dictionary<SetterKey, SafeSetterDelegate<TOwner, TValue>>();
            }

            private static Dictionary<SetterKey, SafeSetterDelegate<TOwner, TValue>> SetterCache = new Dictionary<SetterKey, SafeSetterDelegate<TOwner, TValue>>();

            private static object SyncRoot = new object();
        }

        /// <summary>
        /// Unlike the getter key it carries no most-derived flag, so equality rests only on type,
        /// chain contents and binding flags.
        /// </summary>
        private sealed class SetterKey : IEquatable<SetterKey>
        {
            public SetterKey(Type runtimeType, string[] propertyChain, BindingFlags bindingFlags)
            {
                _runtimeType = runtimeType;
                _propertyChain = propertyChain;
                _bindingFlags = bindingFlags;
                // For chain ["X"] the hash is ((17*37+type)*37+X)*37+flags. A null type, chain or
                // element throws before the cache is touched.
                _hashCode = 17;
                _hashCode = 37 * _hashCode + runtimeType.GetHashCode();
                foreach (string str in propertyChain)
                {
                    _hashCode = 37 * _hashCode + str.GetHashCode();
                }
                _hashCode = 37 * _hashCode + bindingFlags.GetHashCode();
            }

            public override int GetHashCode()
            {
                return _hashCode;
            }

            public override bool Equals(object obj)
            {
                return Equals(obj as SetterKey);
            }

            public bool Equals(SetterKey other)
            {
                if (other == null)
                {
                    return false;
                }
                if (_hashCode != other._hashCode)
                {
                    return false;
                }
                // After the hash shortcut, differing chain lengths reject at once. Names are then
                // compared ordinally, position by position.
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
                return _runtimeType == other._runtimeType && _bindingFlags == other._bindingFlags;
            }

            private readonly Type _runtimeType;

            private readonly string[] _propertyChain;

            private readonly BindingFlags _bindingFlags;

            private readonly int _hashCode;
        }
    }
}
