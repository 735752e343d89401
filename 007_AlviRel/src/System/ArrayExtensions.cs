/*
 * Fills an array, or a checked range of it, with one value.
 */
namespace System
{
    internal static class ArrayExtensions
    {
        public static void Fill<T>(T[] array, T value)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            Fill(array, value, 0, array.Length);
        }

        public static void Fill<T>(T[] array, T value, int startIndex, int count)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            // Casting to uint turns a negative index into a large value, so one comparison rejects
            // both negatives and indexes past the end; startIndex equal to Length is allowed with
            // count 0.
            if ((uint)startIndex > (uint)array.Length)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }
            // For length 5 and startIndex 2, count may be 0 to 3.
            if ((uint)count > (uint)(array.Length - startIndex))
            {
                throw new ArgumentOutOfRangeException("count");
            }
            for (int i = startIndex; i < startIndex + count; i++)
            {
                array[i] = value;
            }
        }
    }
}
