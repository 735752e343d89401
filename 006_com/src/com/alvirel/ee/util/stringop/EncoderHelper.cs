/*
 * Throws ArgumentException naming the element and the delimiter when the delimiter occurs in the
 * element; a null element throws NullReferenceException instead.
 */
using System;

namespace com.alvirel.ee.util.stringop
{
    internal class EncoderHelper
    {
        private EncoderHelper() { }

        public static void assertElementDoesNotContainDelimiter(string element, char delimiter)
        {
            if (element.IndexOf(delimiter) != -1)
            {
                throw new ArgumentException("The input element [" + element + "] contains the delimiter [" + delimiter
                        + "]");
            }
        }
    }
}
