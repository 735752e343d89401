/*
 * Adds comparison-aware Contains and Replace extensions built on IndexOf. Replace checks its
 * arguments, then repeatedly finds the next match and appends the text before it plus the
 * replacement to a StringBuilder. Culture-equal text can differ in length from oldValue, so for
 * culture comparisons each match length is measured.
 */
namespace System
{
    internal static class StringExtensions
    {
        public static bool Contains(this string text, string value, StringComparison comparisonType)
        {
            return text.IndexOf(value, comparisonType) >= 0;
        }

        public static string Replace(this string text, string oldValue, string newValue, StringComparison comparisonType)
        {
            if (text == null)
            {
                // An extension call on a null string reaches this point instead of failing at the
                // call site, so this raises what an instance call would.
                throw new NullReferenceException();
            }
            // Valid values run from 0 (CurrentCulture) to 5 (OrdinalIgnoreCase); the unsigned cast
            // makes -1 into 4294967295, so one test rejects both ends.
            if ((uint)comparisonType > 5u)
            {
                throw new ArgumentException("The string comparison type passed in is currently not supported.", "comparisonType");
            }
            if (oldValue == null)
            {
                throw new ArgumentNullException("oldValue");
            }
            if (oldValue.Length == 0)
            {
                throw new ArgumentException("The value cannot be an empty string.", "oldValue");
            }

            int matchLength;
            int matchIndex = FindReplacementMatch(text, oldValue, 0, comparisonType, out matchLength);
            if (matchIndex < 0)
            {
                return text;
            }
            // Zero only occurs when the culture treats oldValue as equal to the empty string; that
            // test ignores position, so it can only appear here, and stopping keeps the loop from
            // never advancing copyStart.
            if (matchLength == 0)
            {
                return text;
            }

            string replacement = newValue ?? string.Empty;
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(text.Length);
            int copyStart = 0;
            // Ordinal example: text aXbXc, oldValue X, newValue --: matches at 1 and 3 append a,
            // --, b, --, then copyStart 4 leaves c, giving a--b--c.
            do
            {
                stringBuilder.Append(text, copyStart, matchIndex - copyStart);
                stringBuilder.Append(replacement);
                copyStart = matchIndex + matchLength;
                matchIndex = FindReplacementMatch(text, oldValue, copyStart, comparisonType, out matchLength);
            }
            while (matchIndex >= 0);
            stringBuilder.Append(text, copyStart, text.Length - copyStart);
            return stringBuilder.ToString();
        }

        private static int FindReplacementMatch(string text, string oldValue, int startIndex, StringComparison comparisonType, out int matchLength)
        {
            int matchIndex = text.IndexOf(oldValue, startIndex, comparisonType);
            if (matchIndex >= 0)
            {
                matchLength = GetReplacementMatchLength(text, oldValue, matchIndex, comparisonType);
                return matchIndex;
            }
            matchLength = 0;
            return -1;
        }

        private static int GetReplacementMatchLength(string text, string oldValue, int matchIndex, StringComparison comparisonType)
        {
            if (comparisonType == StringComparison.Ordinal || comparisonType == StringComparison.OrdinalIgnoreCase)
            {
                return oldValue.Length;
            }

            System.Globalization.CompareInfo compareInfo;
            System.Globalization.CompareOptions compareOptions;
            GetCultureComparisonSettings(comparisonType, out compareInfo, out compareOptions);
            if (compareInfo.Compare(oldValue, string.Empty, compareOptions) == 0)
            {
                return 0;
            }
            // Tries prefixes from matchIndex of growing length and returns the first one that
            // compares equal, so the shortest culture-equal span is replaced.
            for (int i = 1; matchIndex + i <= text.Length; i++)
            {
                if (compareInfo.Compare(text.Substring(matchIndex, i), oldValue, compareOptions) == 0)
                {
                    return i;
                }
            }
            throw new InvalidOperationException("The culture-aware replacement match length could not be determined.");
        }

        private static void GetCultureComparisonSettings(StringComparison comparisonType, out System.Globalization.CompareInfo compareInfo, out System.Globalization.CompareOptions compareOptions)
        {
            // Only culture types arrive here: invariant ones use the invariant culture, others the
            // current culture.
            if (comparisonType == StringComparison.InvariantCulture || comparisonType == StringComparison.InvariantCultureIgnoreCase)
            {
                compareInfo = System.Globalization.CultureInfo.InvariantCulture.CompareInfo;
                compareOptions = ((comparisonType != StringComparison.InvariantCultureIgnoreCase) ? System.Globalization.CompareOptions.None : System.Globalization.CompareOptions.IgnoreCase);
            }
            else
            {
                compareInfo = System.Globalization.CultureInfo.CurrentCulture.CompareInfo;
                compareOptions = ((comparisonType != StringComparison.CurrentCultureIgnoreCase) ? System.Globalization.CompareOptions.None : System.Globalization.CompareOptions.IgnoreCase);
            }
        }
    }
}
