/*
 * Builds and caches one Constructor per runtime type for each owner/wrapper pair, and hands the
 * actual building to DynamicReflectorBuilder. When the requested wrapper type is exactly TWrapper,
 * Build goes straight to the static PerTypeFactory for that pair. Otherwise it creates a helper
 * closed over the requested wrapper type and reaches that type's cache through a covariant
 * interface. Each closed PerTypeFactory holds its own dictionary, so caches for different
 * owner/wrapper pairs never mix.
 */
#pragma warning disable CS1591
using System;
using System.Collections.Generic;
using AlviRel.Log;

namespace AlviRel.Common.Utilities.Reflection.Internal
{
    internal static class DynamicReflectorFactory
    {
        public static Constructor<TOwner, TWrapper> Build<TOwner, TWrapper>(Type runtimeType, Type wrapperType) where TOwner : class where TWrapper : class
        {
            // The cast works only because TWrapper is declared out on the interface, so
            // wrapperType must be a reference type assignable to TWrapper or the cast throws
            // InvalidCastException. The result is cached under (TOwner, wrapperType), not (TOwner,
            // TWrapper).
            return typeof(TWrapper) == wrapperType
                ? PerTypeFactory<TOwner, TWrapper>.BuildInternal(runtimeType)
                : ((IPerTypeFactory<TOwner, TWrapper>)Activator.CreateInstance(
                    typeof(PerTypeFactoryHelper<,>).MakeGenericType(typeof(TOwner), wrapperType))).BuildInternal(runtimeType);
        }

        internal static void ResetCache<TOwner, TWrapper>() where TOwner : class where TWrapper : class
        {
            PerTypeFactory<TOwner, TWrapper>.ResetCache();
        }

        internal static bool HasActivator<TOwner, TWrapper>(Type runtimeType) where TOwner : class where TWrapper : class
        {
            return PerTypeFactory<TOwner, TWrapper>.HasActivator(runtimeType);
        }

        // just a wrapper class
        private class PerTypeFactoryHelper<TOwner, TWrapper> : IPerTypeFactory<TOwner, TWrapper> where TOwner : class where TWrapper : class
        {
            Constructor<TOwner, TWrapper> IPerTypeFactory<TOwner, TWrapper>.BuildInternal(Type runtimeType)
            {
                return PerTypeFactory<TOwner, TWrapper>.BuildInternal(runtimeType);
            }
        }

        private static class PerTypeFactory<TOwner, TWrapper> where TOwner : class where TWrapper : class
        {
            /// <summary>
            /// Static inside a generic class, so each TOwner/TWrapper pair gets its own dictionary
            /// keyed by runtime type.
            /// </summary>
            private static Dictionary<Type, Constructor<TOwner, TWrapper>> ActivatorCache =
                new Dictionary<Type, Constructor<TOwner, TWrapper>>();

            private static object SyncRoot = new object();

            internal static Constructor<TOwner, TWrapper> BuildInternal(Type runtimeType)
            {
                // The lock makes check, build and store one step, so concurrent callers for the
                // same runtime type share a single built Constructor.
                lock (SyncRoot)
                {
                    if (ActivatorCache.ContainsKey(runtimeType))
                        return ActivatorCache[runtimeType];

                    var activator = new DynamicReflectorBuilder<TOwner, TWrapper>(runtimeType).Build();

                    ActivatorCache[runtimeType] = activator;
                    return activator;
                }
            }

            internal static void ResetCache()
            {
                // Swaps in a fresh dictionary rather than clearing the old one; only this pair's
                // cache is affected.
                ActivatorCache = new Dictionary<Type, Constructor<TOwner, TWrapper>>();
            }

            internal static bool HasActivator(Type runtimeType)
            {
                return ActivatorCache.ContainsKey(runtimeType);
            }
        }

        private interface IPerTypeFactory<TOwner, out TWrapper> where TOwner : class where TWrapper : class
        {
            internal Constructor<TOwner, TWrapper> BuildInternal(Type runtimeType);
        }
    }
}
