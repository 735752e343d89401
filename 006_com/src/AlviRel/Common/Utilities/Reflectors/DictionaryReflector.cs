using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Linq;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.Reflectors
{
    /// <summary>
    /// A reflector for dictionary objects. Unlike <see cref="CollectionReflector"/> and <see cref="EnumerableReflector"/>,
    /// this class reflects accesses to the overall object rather than each element, as copying dictionaries is likely to be
    /// complex and undesirable.
    /// 
    /// Since, due to limitations on the C# language, abstract static members and abstract constructors cannot be
    /// declared, we use reflection to dynamically determine the constructor for the wrapped dictionary type the
    /// first time that it is requested. Therefore, type checking errors will be detected and reported at runtime
    /// instead of compile-type.
    /// </summary>
    public class DictionaryReflector<TOwner, TKey, TValueSubstitute> : DictionaryReflector
    {
        private readonly bool _noFailOnKeyNotFound;
        /// <summary>
        /// Volatile so that the fast-path read outside the lock sees a fully published builder. It
        /// is bound to the first dictionary type that is wrapped.
        /// </summary>
        private volatile Func<TOwner, IReflectedDictionary<TKey, TValueSubstitute>> _builder;
        private object _lockObject = new object();

        /// <param name="noFailOnKeyNotFound">
        /// If set, errors in using methods of <see cref="IReflectedCollection{TValue}"/> are avoided,
        /// and <c>default(TValue)</c> or <c>false</c> are returned in error conditions.
        /// If not set, error conditions cause an exception to be thrown.
        /// </param>
        public DictionaryReflector(bool noFailOnKeyNotFound = true)
        {
            _noFailOnKeyNotFound = noFailOnKeyNotFound;
        }

        public IReflectedDictionary<TKey, TValueSubstitute> Wrap(TOwner dictionary)
        {
            if (dictionary == null)
                return null;

            // Once built, the builder is reused without checking types again; a dictionary of
            // another type will fail inside the builder with InvalidCastException.
            if (_builder != null) return _builder.Invoke(dictionary);

            // Matches by name prefix, so IDictionary`2 qualifies and the non-generic IDictionary
            // is excluded by IsGenericType. The first match in interface order is used.
            var dictType = dictionary.GetType()
                .GetInterfaces()
                .FirstOrDefault(t => t.IsGenericType && t.Name.StartsWith("IDictionary"));
            
            if (dictType == null)
            {
                Log.Warn($"{dictionary.GetType().FullName} does not derive from IDictionary<,>");
                return null;
            }

            var keyType = dictType.GetGenericArguments()[0];
            var valueType = dictType.GetGenericArguments()[1];
            var expectedValueType = typeof(TValueSubstitute);

            // The key type must match exactly, because keys are passed straight through to the
            // wrapped dictionary.
            if (keyType != typeof(TKey))
            {
                Log.Warn($"{keyType.FullName} does not match declared key type {typeof(TKey)}");
                return null;
            }
            
            // Values need only be assignable, so a dictionary of a derived value type can be
            // viewed as the substitute type.
            if (!expectedValueType.IsAssignableFrom(valueType))
            {
                Log.Warn($"{expectedValueType.FullName} is not assignable from {valueType.FullName}");
                return null;
            }

            // We now have all the type information to build the dictionary object.
            // We build a wrapped dict type that will become the return value of Wrap.
            Type wrappedDictType;
            if (_noFailOnKeyNotFound)
            {
                wrappedDictType = typeof(WrappedNoFailDictionary<,>);
            }
            else
            {
                wrappedDictType = typeof(WrappedNormalDictionary<,>);
            }

            // The argument order follows the enclosing class's generics (TOwner, TKey,
            // TValueSubstitute) and then the nested class's own (TWrapped, TValue).
            wrappedDictType = wrappedDictType.MakeGenericType(typeof(TOwner), keyType, expectedValueType, dictType, valueType);

            var constructorDelegateMethod = GetType().GetMethod(nameof(CreateConstructorDelegate),
                BindingFlags.Static | BindingFlags.NonPublic);
            constructorDelegateMethod = constructorDelegateMethod.MakeGenericMethod(dictType);

            // Double-checked: concurrent first calls may each compute their type data, but only
            // one builder is stored.
            lock (_lockObject)
            {
                if (_builder == null)
                    _builder = (Func<TOwner, IReflectedDictionary<TKey, TValueSubstitute>>) constructorDelegateMethod.Invoke(null, new object[] {wrappedDictType});
            }

            return _builder.Invoke(dictionary);
        }
        
        private static Func<TOwner, IReflectedDictionary<TKey, TValueSubstitute>> CreateConstructorDelegate<TWrapped>(Type wrappedDictionaryType)
        {
            // Create a dynamic method that calls the default (empty parameter list) constructor of
            // the wrapped dictionary object.
            var constructor = wrappedDictionaryType.GetConstructor(Type.EmptyTypes);
            // Owner set to the wrapped type with skipVisibility true, so the emitted code can call
            // the constructor of the private nested class.
            var constructorMethod = new DynamicMethod("Create" + wrappedDictionaryType.Name, wrappedDictionaryType,
                Type.EmptyTypes, wrappedDictionaryType, true);
            var ilGenerator = constructorMethod.GetILGenerator();

            ilGenerator.Emit(OpCodes.Newobj, constructor);
            ilGenerator.Emit(OpCodes.Ret);

            var constructorFunc = (Func<IReflectedDictionary<TKey, TValueSubstitute>>) constructorMethod.CreateDelegate(
                typeof(Func<IReflectedDictionary<TKey, TValueSubstitute>>));

            // Return a Func that outputs the newly constructed instance upon invocation.
            return (TOwner owner) =>
            {
                var result = constructorFunc();

                ((WrappedDictionary<TWrapped>)result).Owner = (TWrapped)(object)owner;

                return result;
            };
        }
        
        // This base class implements the IReflectedDictionary interface, wrapping a particular dictionary object.
        // It is not called directly; instead it is invoked through the concrete nested classes below.

        private class WrappedDictionary<TWrapped>
        {
            internal TWrapped Owner { get; set; }
        }

        private abstract class WrappedDictionary<TWrapped, TValue> : WrappedDictionary<TWrapped>, IReflectedDictionary<TKey, TValueSubstitute>
            where TWrapped : IDictionary<TKey, TValue>
        {

            public abstract TValueSubstitute this[TKey key] { get; }

            /// <summary>
            /// Keys and Values are live views of the owner, not snapshots.
            /// </summary>
            public IEnumerable<TKey> Keys => Owner.Keys;

            public IEnumerable<TValueSubstitute> Values
            {
                get
                {
                    var wrapped = Owner.Values;
                    foreach (var val in wrapped)
                        yield return (TValueSubstitute)(object)val;
                }

            }

            public int Count => Owner.Count;

            public bool ContainsKey(TKey key)
            {
                return Owner.ContainsKey(key);
            }

            public bool TryGetValue(TKey key, out TValueSubstitute value)
            {
                if (Owner.TryGetValue(key, out var valWrapped))
                {
                    value = (TValueSubstitute)(object)valWrapped;
                    return true;
                }

                value = default(TValueSubstitute);
                return false;
            }

        }

        private sealed class WrappedNoFailDictionary<TWrapped, TValue> : WrappedDictionary<TWrapped, TValue>
            where TWrapped : IDictionary<TKey, TValue>
        {

            /// <summary>
            /// A missing key returns default instead of throwing.
            /// </summary>
            public override TValueSubstitute this[TKey key]
            {
                get
                {
                    TValue result;
                    if (Owner.TryGetValue(key, out result))
                        return (TValueSubstitute)(object)result;
                    else
                        return default(TValueSubstitute);
                }
            }
            
        }

        private sealed class WrappedNormalDictionary<TWrapped, TValue> : WrappedDictionary<TWrapped, TValue>
            where TWrapped : IDictionary<TKey, TValue>
        {

            public override TValueSubstitute this[TKey key]
            {
                get
                {
                    // A missing key throws KeyNotFoundException from the underlying dictionary.
                    var result = Owner[key];
                    return (TValueSubstitute)(object)result;
                }
            }
            
        }
        
    }

    /// <summary>
    /// This class is used to provide flexibility to avoid having to parameterize all lambdas with <TKey, TValue, TValueSubstitute...>
    /// it is seen this is quite common in reflector transforms.
    /// </summary>
    public abstract class DictionaryReflector
    {

        protected static readonly LazyLogger Log = new LazyLogger("AlviRel.Utils.Reflectors.DictionaryReflector");

    }

    /// <summary>
    /// Contains extension methods for <see cref="IReadOnlyDictionary{TKey,TValue}"/>.
    /// </summary>
    public static class ReadOnlyDictionaryExtensions
    {

        public static bool TryGetValue<TKey, TValue>(this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key, out TValue value)
        {
            // Does two lookups, which is fine for a stable dictionary; a null key follows whatever
            // ContainsKey does for the implementation.
            if (dictionary.ContainsKey(key))
            {
                value = dictionary.get_Item(key);
                return true;
            }
            else
            {
                value = default(TValue);
                return false;
            }
        }
        
    }
}
