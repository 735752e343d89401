/*
 * Splits text on a regular-expression delimiter and can drop trailing empty pieces, copying the
 * array only when some are dropped.
 */
using System.Text.RegularExpressions;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{
    /// <summary>
    /// Java's String.split: the delimiter is a regular expression, and trailing empty strings
    /// are dropped when asked.
    /// </summary>
    internal static class StringHelperClass
    {
        internal static string[] StringSplit(string source, string regexDelimiter, bool trimTrailingEmptyStrings)
        {
            string[] parts = Regex.Split(source, regexDelimiter);
            int length = parts.Length;
            if (trimTrailingEmptyStrings)
            {
                // Stops at one element, so an empty source still yields one empty string; "a,b,,"
                // on "," goes from 4 parts to 2.
                while (length > 1 && parts[length - 1].Length == 0)
                {
                    length--;
                }
            }
            // Nothing was trimmed, so the array from Regex.Split is returned as is.
            if (length == parts.Length)
            {
                return parts;
            }
            string[] trimmed = new string[length];
            System.Array.Copy(parts, trimmed, length);
            return trimmed;
        }
    }
}
