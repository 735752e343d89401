/*
 * Holds enum values in a HashSet of IComparable. The only way to build one is of, which checks at
 * run time that E is an enum and stores the single value given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.alvirel.ee.util.stringop;
using static com.alvirel.ee.util.stringop.StringOperationsHelper;

namespace com.alvirel.ee.util.collections
{
    /// <summary>
    /// Small set of enum values backed by a HashSet.
    /// </summary>
    public class EnumSet
    {
        private System.Collections.Generic.HashSet<System.IComparable> m_set;

        private EnumSet()
        {
            m_set = new System.Collections.Generic.HashSet<System.IComparable>();
        }

        public bool Contains<E>(E e) where E : struct, System.IComparable
        {
            Type type = typeof(E);
            if (!type.IsEnum)
            {
                throw new ArgumentException("EnumHelper called on non-enum: " + type);
            }
            return m_set.Contains(e);
        }

        public static EnumSet of<E>(E e) where E : struct, System.IComparable
        {
            var type = typeof(E);
            if (!typeof(E).IsEnum)
            {
                throw new ArgumentException("EnumHelper called on non-enum: " + type);
            }
            // The collection initializer adds e to the set the private constructor made. Because e
            // is boxed, Contains only matches a value of the same enum type and the same value.
            return new EnumSet() { m_set = { e } };
        }

    }
}
