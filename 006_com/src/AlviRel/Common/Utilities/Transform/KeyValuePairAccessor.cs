/*
 * Reads Key and Value from pair objects whose type is known only at runtime. Getters are built on
 * first use from the runtime type of the first non-null pair, and that type is recorded in
 * RuntimeType. Later pairs of a different type log a warning but still go through the getter
 * already built.
 */
using System;
using System.Reflection;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.Transform
{
    internal class KeyValuePairAccessor<TOwner, TKey, TValue>
    {
        private static readonly LazyLogger Log = new LazyLogger("AlviRel.Utils.Reflection.KeyValuePairAccessor");

        /// <summary>
        /// Both start null; Key and Value each build their own getter independently on their first
        /// call.
        /// </summary>
        private DynamicMethodUtils.SafeGetterDelegate<TKey, TOwner> _keyGetter;
        private DynamicMethodUtils.SafeGetterDelegate<TValue, TOwner> _valueGetter;

        public Type RuntimeType { get; private set; }

        public TKey Key(TOwner keyValuePair)
        {
            // A null pair returns default without building a getter.
            if (keyValuePair == null)
                return default(TKey);

            var pairRuntimeType = keyValuePair.GetType();

            if (_keyGetter == null)
            {
                // Whichever of Key or Value initializes first sets RuntimeType, and the other
                // overwrites it with the type it sees.
                RuntimeType = pairRuntimeType;
                // The binding flags include static and non-public members, so a private or static
                // member named Key also matches.
                DynamicMethodUtils.InitOnceGetterDelegate(ref _keyGetter, RuntimeType, new[] { "Key" }, false,
                    BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            }
            else if (RuntimeType != pairRuntimeType)
            {
                Log.Warn($"Runtime type of key value pair has changed from {RuntimeType} to {pairRuntimeType}");
            }

            return _keyGetter.Call(keyValuePair);
        }

        public TValue Value(TOwner keyValuePair)
        {
            if (keyValuePair == null)
                return default(TValue);

            var pairRuntimeType = keyValuePair.GetType();

            if (_valueGetter == null)
            {
                RuntimeType = pairRuntimeType;
                DynamicMethodUtils.InitOnceGetterDelegate(ref _valueGetter, RuntimeType, new[] { "Value" }, false,
                    BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            }
            else if (RuntimeType != pairRuntimeType)
            {
                Log.Warn($"Runtime type of key value pair has changed from {RuntimeType} to {pairRuntimeType}");
            }

            return _valueGetter.Call(keyValuePair);
        }
    }
}
