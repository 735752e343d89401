using System;
using System.Collections.Generic;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.util.collections
{
    internal class EqualsUtil
    {

        public static bool compareObjectTypes(object obj1, object obj2)
        {
            if (System.Object.ReferenceEquals(obj1, obj2))
            {
                return true;
            }
            if (obj1 == null || obj2 == null)
            {
                return false;
            }
            // Type objects are compared by reference, which is exact type identity, so a subclass
            // does not match its base type.
            return EqualsUtilHelper.compareRefs(obj1.GetType(), obj2.GetType());
        }

        public static bool compareObjectFields(object[] obj1Fields, object[] obj2Fields)
        {
            if (EqualsUtilHelper.compareRefs(obj1Fields, obj2Fields))
            {
                return true;
            }
            if (obj1Fields == null || obj2Fields == null)
            {
                return false;
            }
            if (obj1Fields.Length != obj2Fields.Length)
            {
                return false;
            }
            for (int i = 0; i < obj1Fields.Length; i++)
            {
                object field1 = obj1Fields[i];
                object field2 = obj2Fields[i];
                // When both fields are null the pair counts as equal.
                // This matches arrayEquals, where two nulls match.
                if (field1 == null && field2 == null)
                {
                    continue;
                }
                if (field1 == null && field2 != null)
                {
                    return false;
                }
                if (field2 == null)
                {
                    return false;
                }
                if (!field1.Equals(field2))
                {
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Checks if objects have same reference and if so returns true otherwise will do a string comparision between 2 strings and if returns whether two strings are equal.
        /// </summary>
        /// <param name="s1">first string argument</param>
        /// <param name="s2">second string argument</param>
        /// <returns></returns>
        public static bool safeCompareStrings(string s1, string s2)
        {
            {
                if (EqualsUtilHelper.compareRefs(s1, s2))
                {
                    return true;
                }

                // This uses ordinal, case-sensitive string equality.
                return s1 == null || s2 == null ? false : s1.Equals(s2);
            }
        }

        /// <summary>
        /// Checks if objects have same reference and if so returns true, otherwise returns false if either is null, else compares them with Equals
        /// </summary>
        /// <param name="s1">first object</param>
        /// <param name="s2">second object</param>
        /// <returns></returns>
        public static bool safeCompareObjects(object s1, object s2)
        {
            {
                if (EqualsUtilHelper.compareRefs(s1, s2))
                {
                    return true;
                }

                return s1 == null || s2 == null ? false : s1.Equals(s2);
            }
        }
        public static bool safeCompareCollections<E>(ICollection<E> c1, ICollection<E> c2)
        {
            {
                if (EqualsUtilHelper.compareRefs(c1, c2))
                {
                    return true;
                }

                // The null checks here repeat those inside collectionEquals, so a null/non-null
                // pair gives false at either level.
                return c1 == null || c2 == null ? false : EqualsUtilHelper.collectionEquals<E>(c1, c2);
            }
        }


        public static bool safeCompareMaps<T, U>(ADMap<T, U> m1, ADMap<T, U> m2)
        {
            {
                if (EqualsUtilHelper.compareRefs(m1, m2))
                {
                    return true;
                }

                // Both maps non-null goes on to key-by-key value comparison, with null values
                // matched exactly.
                return m1 == null || m2 == null ? false : EqualsUtilHelper.mapEquals<T, U>(m1, m2);
            }
        }

        public static bool safeCompareStringMapEqualsValueIgnoreCase(ADMap<string, string> m1, ADMap<string, string> m2)
        {
            {
                if (EqualsUtilHelper.compareRefs(m1, m2))
                {
                    return true;
                }

                if (m1 == null || m2 == null)
                {
                    return false;
                }

                // Only this wrapper null-checks the maps, because stringMapEqualsIgnoreCase
                // dereferences them directly.
                return EqualsUtilHelper.stringMapEqualsIgnoreCase(m1, m2);
            }
        }
        public static bool safeCompareArrays(object[] first, object[] second)
        {
            {
                if (EqualsUtilHelper.compareRefs(first, second))
                {
                    return true;
                }

                // Elements are compared with Equals, and null elements match each other.
                return first == null || second == null ? false : EqualsUtilHelper.arrayEquals<object>(first, second);
            }
        }

        public static bool checkBothNull(object obj1, object obj2)
        {
            {
                if (obj1 == null && obj2 == null)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Checks if objects have same reference and if so returns true
        /// </summary>
        /// <param name="o1">first object arg</param>
        /// <param name="o2">second object arg</param>
        /// <returns></returns>
        public static bool safeCompareRefs(object o1, object o2)
        {
            {
                // This is reference identity only; two equal but distinct objects return false.
                return EqualsUtilHelper.compareRefs(o1, o2);
            }
        }
    }
}
