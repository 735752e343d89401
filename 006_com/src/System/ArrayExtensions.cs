/*
 * Sets every element of an array, or of a range in it, to one value.
 */
namespace System
{
    static class ArrayExtensions
    {
        public static void Fill<T>(T[] array, T value)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }
            Fill(array, value, 0, array.Length);
        }

        public static void Fill<T>(T[] array, T value, int startIndex, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }

            // Casting to uint catches negative values as well, since -1 becomes larger than any
            // length. A startIndex equal to Length passes with count 0, and for length 5 and
            // startIndex 3 count may be at most 2.
            if ((uint)startIndex > (uint)array.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(startIndex));
            }

            if ((uint)count > (uint)(array.Length - startIndex))
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }

            for (int i = startIndex; i < startIndex + count; i++)
            {
                array[i] = value;
            }
        }
    }
}
