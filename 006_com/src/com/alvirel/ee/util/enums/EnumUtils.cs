using System;

namespace com.alvirel.ee.util.enums
{
    /// <summary>
    /// Java's Enum.ordinal and Enum.values for enums numbered 0, 1, 2... in declaration order.
    /// </summary>
    internal class EnumUtils
    {
        public static int ordinal(int value)
        {
            return value;
        }

        public static T[] enumValues<T>(Type enumType)
        {
            Array values = Enum.GetValues(enumType);
            T[] result = new T[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = (T)values.GetValue(i);
            }
            return result;
        }
    }
}
