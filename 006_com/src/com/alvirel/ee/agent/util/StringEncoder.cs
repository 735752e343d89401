using System;
using System.Text;

namespace com.alvirel.ee.agent.util
{
    class StringEncoder
    {
        private const int HEX_RADIX = 16;

        /// <summary>
        /// Null and empty input come back unchanged.
        /// </summary>
        public static String escapeNonAsciiCharacters(String input)
        {
            if (Objects.isNull(input) || input.Length == 0)
            {
                return input;
            }

            // Looping over the input string and escaping the characters with
            // values above 127 for serialization.
            StringBuilder sb = new StringBuilder();
            char[] charArray = input.ToCharArray();
            foreach (char c in charArray)
            {
                // Each UTF-16 unit above 127 becomes a decimal character reference, e.g. 'é' (233)
                // gives "&#233;". A surrogate pair gives two references.
                if (c > 127)
                {
                    sb.Append("&#").Append((int)c).Append(";");
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
