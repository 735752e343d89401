using System;
using System.Collections.Generic;

namespace AlviRel.Common.Utilities
{
    /// <summary>
    ///     Represents a .NET runtime type AssemblyQualifiedName.
    /// </summary>
    public sealed class RuntimeTypeName : IEquatable<RuntimeTypeName>
    {
        public string AssemblyName { get; }

        public string FullName { get; }

        public bool IsGeneric { get; }

        /// <summary>
        ///     Implicit cast from name of the type.
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        /// <returns>
        ///     A <see cref="RuntimeTypeName" /> representing the provided <see paramref="typeName" />
        ///     or <c>null</c> when the provided <see paramref="typeName" /> is <c>null</c>.
        /// </returns>
        public static implicit operator RuntimeTypeName(string typeName) => typeName != null ? new RuntimeTypeName(typeName) : null;

        /// <summary>
        ///     Implicit cast from a runtime <see cref="Type" />.
        /// </summary>
        /// <param name="type">The runtime type.</param>
        /// <returns>
        ///     A <see cref="RuntimeTypeName" /> representing the provided <see paramref="type" /> or <c>null</c>
        ///     when the provided <see paramref="type" /> is <c>null</c>.
        /// </returns>
        public static implicit operator RuntimeTypeName(Type type)
        {
            if (type == null) return null;

            // Primitive types map to their full name with no assembly, so they compare equal to a
            // parsed name such as "System.Int32".
            if (_PrimitiveTypes.TryGetValue(type, out var typeName)) return typeName;

            return new RuntimeTypeName(type);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="RuntimeTypeName" /> class.
        /// </summary>
        /// <param name="assemblyName">Name of the assembly.</param>
        /// <param name="fullName">The name of the type, including its namespace.</param>
        /// <exception cref="ArgumentException">
        ///     <paramref name="fullName" /> is <c>null</c>
        ///     or empty.
        /// </exception>
        public RuntimeTypeName(string assemblyName, string fullName)
        {
            if (string.IsNullOrEmpty(fullName))
            {
                throw new ArgumentException("'fullName' cannot be null or empty.", nameof(fullName));
            }

            AssemblyName = assemblyName;
            FullName = fullName;
            // Parsed and explicit names treat '<' as generic, whereas names built from a Type use
            // IsGenericType; the two may disagree for the same type.
            IsGeneric = FullName.Contains("<");
        }

        private RuntimeTypeName(Type type)
        {
            IsGeneric = type.IsGenericType;
            AssemblyName = type.Assembly.GetName().Name;

            // FullName can be null for open generic parameter types, which would break
            // GetHashCode.
            FullName = type.FullName;
        }

        public RuntimeTypeName(string typeName)
        {
            if (typeName == null)
            {
                throw new ArgumentNullException(nameof(typeName));
            }

            var pair = Parse(typeName);
            AssemblyName = pair.Key;
            FullName = pair.Value;
            IsGeneric = FullName.Contains("<");
        }

        private static readonly Dictionary<Type, RuntimeTypeName> _PrimitiveTypes = new()
                                                                                    {
                                                                                        { typeof(bool), typeof(bool).FullName },
                                                                                        { typeof(byte), typeof(byte).FullName },
                                                                                        { typeof(sbyte), typeof(sbyte).FullName },
                                                                                        { typeof(char), typeof(char).FullName },
                                                                                        { typeof(decimal), typeof(decimal).FullName },
                                                                                        { typeof(double), typeof(double).FullName },
                                                                                        { typeof(float), typeof(float).FullName },
                                                                                        { typeof(int), typeof(int).FullName },
                                                                                        { typeof(uint), typeof(uint).FullName },
                                                                                        { typeof(nint), typeof(nint).FullName },
                                                                                        { typeof(nuint), typeof(nuint).FullName },
                                                                                        { typeof(long), typeof(long).FullName },
                                                                                        { typeof(ulong), typeof(ulong).FullName },
                                                                                        { typeof(short), typeof(short).FullName },
                                                                                        { typeof(ushort), typeof(ushort).FullName },
                                                                                        { typeof(string), typeof(string).FullName },
                                                                                        { typeof(object), typeof(object).FullName }
                                                                                    };

        /// <summary>
        ///     Splits an assembly-qualified name into its assembly name and type name.
        /// </summary>
        private static KeyValuePair<string, string> Parse(string aqn)
        {
            // A name with no comma has no assembly part and is only trimmed.
            if (aqn.IndexOf(',') == -1) return new KeyValuePair<string, string>(null, aqn.Trim());

            // Only characters before the split comma are copied; nothing after it is used.
            var dst = new char[aqn.Length];
            var nesting = 0;
            for (var i = 0; i < aqn.Length; i++)
            {
                //
                // Skip over generic type argument lists. This is fast and nasty. Since there's 
                // no proper AQN parsing today in .NET, we do what we can.
                //
                if (aqn[i] == '<')
                {
                    nesting++;
                }
                else if (aqn[i] == '>')
                {
                    nesting--;
                }

                //
                // Boom.
                //
                else if (aqn[i] == ',' && nesting == 0)
                {
                    // A trailing comma with nothing after it yields a null assembly, not an empty
                    // one.
                    return i + 1 < aqn.Length
                               ? new KeyValuePair<string, string>(aqn.Substring(i + 1).Trim(), new string(dst, 0, i).Trim())
                               : new KeyValuePair<string, string>(null, new string(dst, 0, i).Trim());
                }

                dst[i] = aqn[i];
            }

            return new KeyValuePair<string, string>(null, new string(dst, 0, aqn.Length).Trim());
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Because ?? binds more loosely than +, a null AssemblyName makes the whole
                // expression null and gives 0.
                var hc = 37 * 17 + AssemblyName?.GetHashCode() ?? 0;
                hc = 37 * hc + FullName.GetHashCode();
                return hc;
            }
        }

        public override string ToString() => AssemblyName == null ? FullName : FullName + ", " + AssemblyName;

        public override bool Equals(object obj) => Equals(obj as RuntimeTypeName);

        public bool Equals(RuntimeTypeName other)
        {
            if (other == null) return false;

            // Ordinal, case-sensitive comparison; a null assembly matches only another null.
            return string.Equals(AssemblyName, other.AssemblyName) && string.Equals(FullName, other.FullName);
        }
    }

}
