using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.system;

namespace com.alvirel.ee.util.stringop
{
    /// <summary>
    /// Java string helpers used across the agent; null-safe unless said otherwise.
    /// </summary>
    internal static class StringOperations
    {
        public static readonly string[] EMPTY_STRING_ARRAY = new string[0];

        private const string TOKEN_PREFIX = "$AlviRel$.";

        public static string cropString(string s, int maxLength)
        {
            return s != null && s.Length > maxLength ? s.Substring(0, maxLength) : s;
        }

        public static bool isEmpty(string s)
        {
            return s == null || s.Length == 0;
        }

        public static bool isNotEmpty(string s)
        {
            return !isEmpty(s);
        }

        public static bool isEmptyAfterTrim(string s)
        {
            return s == null || s.Trim().Length == 0;
        }

        public static bool isBlank(string s)
        {
            return string.IsNullOrWhiteSpace(s);
        }

        public static bool eqOrNull(string s1, string s2)
        {
            return s1 == null ? s2 == null : s1.Equals(s2);
        }

        public static bool eqIgnoresCase(string s1, string s2)
        {
            return s1 == null ? s2 == null : s2 != null && StringOperationsHelper.eqIgnoreCase(s1, s2);
        }

        public static string toUppercaseEnglishLocale(string s)
        {
            return s == null ? null : StringOperationsHelper.toUppercaseEnglishLocale(s);
        }

        public static bool safeParseBoolean(string str, bool defaultBool)
        {
            return StringOperationsHelper.safeParseBoolean(str == null ? null : str.Trim(), defaultBool);
        }

        public static int safeParseInteger(string str, int defaultInt)
        {
            return StringOperationsHelper.safeParseInteger(str == null ? null : str.Trim(), defaultInt);
        }

        public static long safeParseLong(string str)
        {
            return safeParseLong(str, 0L);
        }

        public static long safeParseLong(string str, long defaultLong)
        {
            return StringOperationsHelper.safeParseLong(str == null ? null : str.Trim(), defaultLong);
        }

        /// <summary>
        /// An empty value gives the default; any other text is true only when it reads "true".
        /// </summary>
        public static bool parseBoolean(string str, bool defaultBool)
        {
            return isEmptyAfterTrim(str) ? defaultBool : parseBooleanStr(str);
        }

        public static bool parseBooleanStr(string str)
        {
            return str != null && "true".Equals(str.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        public static void setLength(StringBuilder sb, int length)
        {
            StringOperationsHelper.setLength(sb, length);
        }

        public static IStringTokenizer createStringTokenizer(string str, string separators)
        {
            return new StringTokenizerImpl(str, separators);
        }

        public static string[] Split(string str, char separator)
        {
            return str.Split(separator);
        }

        /// <summary>
        /// Joins the items with commas and no blanks, e.g. [1, 2] gives "1,2"; null gives null.
        /// </summary>
        public static string convertToCommaSeparateString(IEnumerable items)
        {
            if (items == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            foreach (object item in items)
            {
                if (sb.Length > 0)
                {
                    sb.Append(',');
                }
                sb.Append(item);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Splits on commas, trims each part and drops empty ones; null or blank gives an empty array.
        /// </summary>
        public static string[] parseCommaSeparatedStringToArray(string str)
        {
            if (isEmptyAfterTrim(str))
            {
                return EMPTY_STRING_ARRAY;
            }
            List<string> parts = new List<string>();
            foreach (string part in str.Split(','))
            {
                string trimmed = part.Trim();
                if (trimmed.Length > 0)
                {
                    parts.Add(trimmed);
                }
            }
            return parts.ToArray();
        }

        /// <summary>
        /// Throws FormatException when a part is not an integer.
        /// </summary>
        public static int[] parseCommaSeparatedStringAsIntArray(string str)
        {
            string[] parts = parseCommaSeparatedStringToArray(str);
            int[] result = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                result[i] = int.Parse(parts[i]);
            }
            return result;
        }

        /// <summary>
        /// "$AlviRel$.name" reads the system property, then the environment variable, "name";
        /// when neither is set, or the text has no such prefix, it is returned unchanged.
        /// </summary>
        public static string expandTokens(string str)
        {
            if (str == null || !str.StartsWith(TOKEN_PREFIX, StringComparison.Ordinal))
            {
                return str;
            }
            string key = str.Substring(TOKEN_PREFIX.Length);
            string value = SystemUtils.getProperty(key);
            if (isEmpty(value))
            {
                value = SystemUtils.getenv(key);
            }
            return isEmpty(value) ? str : value;
        }
    }
}
