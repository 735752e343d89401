/*
 * Static helpers that give .NET strings and StringBuilders Java-style operations: in-place
 * reversal, substring and index lookup on a builder, Java-style array printing, case-insensitive
 * comparison, boolean and number parsing with defaults, and culture-fixed number formatting.
 * getBoolean reads its text through SystemUtils.getProperty before parsing it.
 */
using System;
using System.Linq;
using System.Text;
using com.alvirel.ee.util.system;
using com.alvirel.ee.util.culture;
using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

namespace com.alvirel.ee.util.stringop
{
    static class StringOperationsHelper
    {
        /// <summary>
        /// Reverses the builder in place and returns the same instance. The halves are swapped
        /// first, and if any swapped char was a surrogate, a second pass restores the pairs that
        /// came out low-then-high. For example, (a, high, low) swaps to (low, high, a), and the
        /// second pass makes it (high, low, a).
        /// </summary>
        public static StringBuilder reverse(StringBuilder stringBuilder)
        {
            // Reverse the string
            bool hasSurrogates = false;
            int n = stringBuilder.Length - 1;
            // For length 5, n is 4 and j starts at 1, so it swaps 1↔3 and then 0↔4 and leaves the
            // middle char alone; for length 0 or 1, j starts at -1 and nothing is swapped.
            for (int j = (n - 1) >> 1; j >= 0; --j)
            {
                char temp = stringBuilder[j];
                char temp2 = stringBuilder[n - j];
                if (!hasSurrogates)
                {
                    hasSurrogates = Char.IsSurrogate(temp) ||
                                    Char.IsSurrogate(temp2);
                }
                stringBuilder[j] = temp2;
                stringBuilder[n - j] = temp;
            }
            if (hasSurrogates)
            {
                // Reverse back all valid surrogate pairs
                for (int i = 0; i < stringBuilder.Length - 1; i++)
                {
                    char c = stringBuilder[i];
                    if (!Char.IsLowSurrogate(c)) continue;

                    char c2 = stringBuilder[i + 1];
                    if (!Char.IsHighSurrogate(c2)) continue;

                    // i moves past the repaired pair so that its low half is not examined again.
                    stringBuilder[i++] = c2;
                    stringBuilder[i] = c;
                }
            }
            return stringBuilder;
        }

        public static void resetLengthHelper(StringBuilder sb)
        {
            sb.Length = 0;
        }

        public static int compareToIgnoreCase(string s1, string s2)
        {
            return string.Compare(s1, s2, true);
        }

        /// <summary>
        /// Java Arrays.toString format: {"a", null} gives "[a, null]", an empty array gives "[]",
        /// and a null array gives "null".
        /// </summary>
        public static string stringArrayToString(string[] a)
        {
            if (a == null)
                return "null";
            int iMax = a.Length - 1;
            if (iMax == -1)
                return "[]";

            var b = new StringBuilder();
            b.Append('[');
            // The loop has no condition and ends through the return at the last index; an empty
            // array has already returned above, so a[0] exists.
            for (var i = 0; ; i++)
            {
                b.Append(a[i] ?? "null");
                if (i == iMax)
                    return b.Append(']').ToString();
                b.Append(", ");
            }
        }

        public static string builderSubstr(StringBuilder sb, int len)
        {
            return builderSubstr(sb, 0, len);
        }

        /// <summary>
        /// end is exclusive: for "hello", start 1 and end 3 give "el". All three checks run before
        /// the copy.
        /// </summary>
        public static string builderSubstr(StringBuilder sb, int start, int end)
        {
            if (start < 0)
            {
                throw new ArgumentOutOfRangeException("start = " + start);
            }
            if (end > sb.Length)
            {
                throw new ArgumentOutOfRangeException("end = " + end);
            }
            if (start > end)
            {
                throw new ArgumentOutOfRangeException("end > start : " + end + ", " + start);
            }
            char[] dst = new char[end - start];
            sb.CopyTo(start, dst, 0, end - start);
            return new string(dst);
        }

        public static int builderIndexOf(StringBuilder sb, string str)
        {
            // Builds a string from the builder on every call and searches ordinally; the result is
            // -1 when str is absent.
            return sb.ToString().IndexOf(str, StringComparison.Ordinal);
        }

        /// <summary>
        /// Convert.ToBoolean accepts "true" or "false" in any case, returns false for null, and
        /// throws FormatException for other text.
        /// </summary>
        public static bool parseBoolean(string str)
        {
            return Convert.ToBoolean(str);
        }

        public static bool getBoolean(string str)
        {
            // getProperty returns null for missing or empty properties, so both of those read as
            // false.
            return parseBoolean(SystemUtils.getProperty(str));
        }

        public static int capacity(StringBuilder sb)
        {
            return sb.Capacity;
        }

        public static void setLength(StringBuilder sb, int len)
        {
            sb.Length = len;
        }

        public static void trimToSize(StringBuilder sb)
        {
            //NOOP
        }

        public static bool eqIgnoreCase(string s1, string s2)
        {
            // Ordinal comparison; a null s1 throws NullReferenceException.
            return s1.Equals(s2, StringComparison.OrdinalIgnoreCase);
        }

        public static String toUppercaseEnglishLocale(String s)
        {
            return s.ToUpper(CultureInfoRetriever.EnUsCulture);
        }

        public static bool isNullOrWhiteSpace(string s)
        {
            return string.IsNullOrWhiteSpace(s);
        }

        public static bool safeParseBoolean(String str, bool defaultBool)
        {
            bool result;

            // Null or unparsable text yields the default, so ("yes", true) gives true.
            return str != null && bool.TryParse(str, out result) ? result : defaultBool;
        }

        public static int safeParseInteger(String str, int defaultInt)
        {
            int result;

            return str != null && int.TryParse(str, out result) ? result : defaultInt;
        }

        public static long safeParseLong(String str, long defaultLong)
        {
            long result;

            return str != null && long.TryParse(str, out result) ? result : defaultLong;
        }

        /// <summary>
        /// double, float and decimal are formatted with CultureInfoRetriever.EnUsCulture; other
        /// objects use their own ToString, and null throws.
        /// </summary>
        public static string numberToInvariantString(object o)
        {
            if (o is double)
            {
                return ((double)o).ToString(CultureInfoRetriever.EnUsCulture);
            }
            if (o is float)
            {
                return ((float)o).ToString(CultureInfoRetriever.EnUsCulture);
            }
            if (o is decimal)
            {
                return ((decimal)o).ToString(CultureInfoRetriever.EnUsCulture);
            }
            return o.ToString();
        }

        public static string[] Split(string str, string regex, int numberOfSplits)
        {
            return StringRegexOperations.Split(str, regex, numberOfSplits);
        }
    }
}
