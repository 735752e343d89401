/*
 * Maps enum members to strings and back, using the EnumMember attribute value where present and
 * the member name otherwise. Each enum type gets its own cache, built once by reflection in a
 * static constructor, so later lookups are plain dictionary reads.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace AlviRel.Common.Utilities
{
    internal static class EnumUtils
    {
        private const BindingFlags EnumMemberBindingAttributes = BindingFlags.Public | BindingFlags.Static;

        public static string ToEnumString<TEnum>(this TEnum enumMember) where TEnum : Enum
        {
            // Throws KeyNotFoundException for a value that matches no declared member.
            return EnumCache<TEnum>.Cache[enumMember];
        }

        public static bool TryGetEnum<TEnum>(this string enumString, out TEnum enumMember) where TEnum : Enum
        {
            // Matching is case-sensitive, and a null string throws.
            return EnumCache<TEnum>.ReverseCache.TryGetValue(enumString, out enumMember);
        }

        private static class EnumCache<TEnum> where TEnum : Enum
        {
            public static readonly Dictionary<TEnum, string> Cache;
            public static readonly Dictionary<string, TEnum> ReverseCache;

            static EnumCache()
            {
                Cache = new Dictionary<TEnum, string>();
                ReverseCache = new Dictionary<string, TEnum>();

                // The public static fields of an enum type are exactly its declared members.
                var fields = typeof(TEnum).GetFields(EnumMemberBindingAttributes);
                foreach (var fieldInfo in fields)
                {
                    var enumMember = (TEnum)fieldInfo.GetValue(null);
                    var enumMemberString =
                        fieldInfo.GetCustomAttribute<EnumMemberAttribute>()?.Value ?? enumMember.ToString();
                    // When members share a value or a string, the later field overwrites the
                    // earlier entry in that map.
                    Cache[enumMember] = enumMemberString;
                    ReverseCache[enumMemberString] = enumMember;
                }
            }
        }
    }
}
