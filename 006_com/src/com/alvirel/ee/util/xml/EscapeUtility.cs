/*
 * Decodes entity references in a single pass. unescape copies everything before the first
 * ampersand unchanged, then scans the rest and asks entityValue for the code point of each "&...;"
 * candidate. The names and values arrays are parallel, so the name at index i stands for the
 * character at index i. The constructor is private, so the shared XML instance is the only one.
 */
using System;
using System.Globalization;

namespace com.alvirel.ee.util.xml
{
    /// <summary>
    /// Entity escaping; XML knows the five predefined entities and numeric references.
    /// </summary>
    internal class EscapeUtility
    {
        public static readonly EscapeUtility XML = new EscapeUtility(new[] { "quot", "amp", "lt", "gt", "apos" }, new[] { '"', '&', '<', '>', '\'' });

        private readonly string[] names;
        private readonly char[] values;

        private EscapeUtility(string[] names, char[] values)
        {
            this.names = names;
            this.values = values;
        }

        /// <summary>
        /// Replaces known entities; an unknown or unterminated one stays as written.
        /// </summary>
        public virtual string unescape(string str)
        {
            if (str == null)
            {
                return null;
            }
            int firstAmp = str.IndexOf('&');
            if (firstAmp < 0)
            {
                // Text with no ampersand is returned as the same string, with no writer built.
                return str;
            }
            EscapeUtilityWriter writer = new EscapeUtilityWriter(str.Length);
            writer.write(str, 0, firstAmp);
            for (int i = firstAmp; i < str.Length; i++)
            {
                char c = str[i];
                // The nearest later semicolon is taken even across spaces, so in "&amp x;" the
                // candidate is "amp x", which is unknown, and the ampersand is copied as is.
                int semi = c == '&' ? str.IndexOf(';', i + 1) : -1;
                // semi must be at least two past the ampersand, so "&;" is never looked up and
                // entityValue never receives an empty string.
                int value = semi > i + 1 ? entityValue(str.Substring(i + 1, semi - i - 1)) : -1;
                if (value < 0)
                {
                    writer.write(c);
                    continue;
                }
                // ConvertFromUtf32 gives two chars for code points above 0xFFFF; "&#x10000;"
                // becomes a surrogate pair.
                writer.Write(char.ConvertFromUtf32(value));
                // Setting i to the semicolon lets the loop's increment resume just past the
                // reference.
                i = semi;
            }
            return writer.ToString();
        }

        private int entityValue(string entity)
        {
            if (entity[0] == '#')
            {
                // "#x41" takes the hex digits "41" and gives 65, while "#65" is read as decimal;
                // "#x" leaves no digits, so the parse fails.
                bool hex = entity.Length > 1 && (entity[1] == 'x' || entity[1] == 'X');
                string digits = entity.Substring(hex ? 2 : 1);
                int number;
                bool parsed = hex
                    ? int.TryParse(digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out number)
                    : int.TryParse(digits, NumberStyles.None, CultureInfo.InvariantCulture, out number);
                // NumberStyles.None rejects a sign or spaces, so "&#-1;" stays as written.
                // Surrogates and values above 0x10FFFF are refused because ConvertFromUtf32 would
                // throw on them; "&#xD800;" stays too.
                return parsed && number >= 0 && number <= 0x10FFFF && (number < 0xD800 || number > 0xDFFF) ? number : -1;
            }
            int index = Array.IndexOf(names, entity);
            // The name lookup is case-sensitive, so "&AMP;" is not decoded.
            return index < 0 ? -1 : values[index];
        }
    }
}
