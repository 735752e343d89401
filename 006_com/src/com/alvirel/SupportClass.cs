namespace com.alvirel
{
    /// <summary>
    /// Java operators C# lacks: URShift is the unsigned right shift (>>>).
    /// </summary>
    internal class SupportClass
    {
        public static long URShift(long number, int bits)
        {
            return (long)((ulong)number >> bits);
        }
    }
}
