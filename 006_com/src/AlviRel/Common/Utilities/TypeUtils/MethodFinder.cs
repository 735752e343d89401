/*
 * Maps an interface method's name to the name of the method a class uses to implement it. Each
 * class/interface map is cached in a shared concurrent dictionary keyed by TypePair.
 * ResolveInterfaceMethodOnClass finds the interface method by name and parameter types, fetches
 * the cached map, and reads the implementation at the same index. With no interface or no matching
 * method, the name is returned unchanged.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace AlviRel.Common.Utilities.TypeUtils
{
    static class MethodFinder
    {
        /// <summary>
        /// A cache of interface maps, because <see cref="Type.GetInterfaceMap"/> is computationally expensive.
        /// </summary>
        private static readonly ConcurrentDictionary<TypePair, InterfaceMapping> _InterfaceMappings = new ConcurrentDictionary<TypePair, InterfaceMapping>();

        /// <summary>
        /// Cache key that compares both types by Type equality; the hash XORs the two type hashes,
        /// so both types must be non-null.
        /// </summary>
        private sealed class TypePair
        {
            public Type ClassType { get; private set; }
            public Type InterfaceType { get; private set; }

            public TypePair(Type classType, Type interfaceType)
            {
                this.ClassType = classType;
                this.InterfaceType = interfaceType;
            }

            public override bool Equals(object obj) => ReferenceEquals(this, obj) ? true : obj is TypePair pair && this.ClassType == pair.ClassType && this.InterfaceType == pair.InterfaceType;

            public override int GetHashCode() => this.ClassType.GetHashCode() ^ this.InterfaceType.GetHashCode();
        }

        private static InterfaceMapping GetInterfaceMap(Type classType, Type interfaceType)
        {
            var key = new TypePair(classType, interfaceType);

            return _InterfaceMappings.GetOrAdd(key, pair => pair.ClassType.GetInterfaceMap(pair.InterfaceType));
        }

        public static string ResolveInterfaceMethodOnClass(Type classType, Type interfaceType, string interfaceMethodName, params Type[] paramTypes)
        {
            if (interfaceType != null)
            {
                var interfaceMethod = interfaceType.GetMethod(interfaceMethodName, BindingFlags.Instance | BindingFlags.Public, null, paramTypes, null);

                if (interfaceMethod != null)
                {
                    var map = GetInterfaceMap(classType, interfaceType);
                    // InterfaceMethods and TargetMethods are parallel arrays, so the index found
                    // in one picks the implementation in the other; for an explicit implementation
                    // that name differs from interfaceMethodName.
                    var index = Array.IndexOf(map.InterfaceMethods, interfaceMethod);
                    var targetMethod = map.TargetMethods[index];

                    return targetMethod.Name;
                }
            }

            return interfaceMethodName;
        }
    }
}
