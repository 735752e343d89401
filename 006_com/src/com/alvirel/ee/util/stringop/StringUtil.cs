/*
 * Static helpers that forward to StringOperations, except trim, which calls string.Trim itself.
 * PACKAGE_SEPARATOR is a single dot.
 */
namespace com.alvirel.ee.util.stringop
{
    internal static class StringUtil
    {
        public const string PACKAGE_SEPARATOR = ".";

        public static bool isEmpty(string s)
        {
            return StringOperations.isEmpty(s);
        }

        /// <summary>
        /// Null stays null.
        /// </summary>
        public static string trim(string s)
        {
            // Trim removes leading and trailing white space only, so "  a b " gives "a b", and an
            // all-blank string gives "".
            return s == null ? null : s.Trim();
        }

        public static int parseInt(string s, int defaultValue)
        {
            // The string and the default are passed unchanged to safeParseInteger, which decides
            // what counts as invalid input.
            return StringOperations.safeParseInteger(s, defaultValue);
        }

        /// <summary>
        /// Splits a comma-separated list; blank parts are dropped.
        /// </summary>
        public static string[] split(string s)
        {
            return StringOperations.parseCommaSeparatedStringToArray(s);
        }
    }
}
