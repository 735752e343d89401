using System;

namespace com.alvirel.ee.util.math
{
    internal static class DoubleUtils
    {
        /// <summary>
        /// Java's Double.doubleToLongBits: every NaN gives the one canonical bit pattern.
        /// </summary>
        public static long doubleToLongBits(double value)
        {
            return double.IsNaN(value) ? 0x7ff8000000000000L : BitConverter.DoubleToInt64Bits(value);
        }

        /// <summary>
        /// Java's Math.round(value * 10) / 10.0: halves round up, so 0.25 gives 0.3 and -0.25 gives -0.2.
        /// </summary>
        public static double roundToOneDigitAfterDecimalPoint(double value)
        {
            return Math.Floor(value * 10 + 0.5) / 10.0;
        }
    }
}
