namespace com.alvirel
{
    /// <summary>
    /// SupportClass under the name the exit-point keys use.
    /// </summary>
    internal class Number : SupportClass
    {
        public static long UnsignedRightShift(long number, int bits)
        {
            return URShift(number, bits);
        }
    }
}
