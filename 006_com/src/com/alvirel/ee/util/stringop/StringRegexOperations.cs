/*
 * Wraps .NET Regex in Java-shaped Pattern and Matcher classes and adds split, replace and prefix
 * helpers. A Pattern holds the compiled regex and its source text. A Matcher made from it keeps
 * the input text, the last Match and whether that match succeeded, and find(), matches() and
 * group() read and update that state in turn. Split goes through JavaSplit, which maps a
 * Java-style limit onto Regex.Split.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using com.alvirel.ee.util.csspecific.collections;
using Regex = System.Text.RegularExpressions.Regex;

namespace com.alvirel.ee.util.stringop
{
    public static class StringRegexOperations
    {

        #region Pattern class

        public class Pattern
        {
            /// <summary>
            /// compile(string, int) tests only this bit, so any other flag bits are ignored.
            /// </summary>
            public const int CASE_INSENSITIVE = 1;

            internal readonly Regex regex;
            internal readonly string stringPattern;
            private Regex wholeTextRegex;

            private Pattern(string matchPattern)
            {
                regex = new Regex(matchPattern);
                stringPattern = matchPattern;
            }

            private Pattern(string matchPattern, bool ignoreCase)
            {
                if (ignoreCase)
                    regex = new Regex(matchPattern, RegexOptions.IgnoreCase);
                else
                    regex = new Regex(matchPattern);
              
                stringPattern = matchPattern;
            }

            public static Pattern compile(string matchPattern)
            {
                return new Pattern(matchPattern);
            }

            public static Pattern compile(string matchPattern, bool ignoreCase)
            {
                return new Pattern(matchPattern, ignoreCase);
            }

            public static Pattern compile(string matchPattern, int matchFlags)
            {
                return new Pattern(matchPattern,(matchFlags & CASE_INSENSITIVE) == CASE_INSENSITIVE);
            }

            public Matcher matcher(string newPropertyValue)
            {
                return new Matcher(this, newPropertyValue);
            }

            internal Regex WholeTextRegex
            {
                // The \A(?:...)\z wrapper forces a whole-input match. The non-capturing group
                // keeps top-level alternatives such as "a|b" inside the anchors and leaves group
                // numbers unchanged. The regex is built on first use and then reused.
                get { return wholeTextRegex ?? (wholeTextRegex = new Regex(@"\A(?:" + stringPattern + @")\z", regex.Options)); }
            }

            public string[] Split(string input)
            {
                return regex.Split(input);
            }

            /// <summary>
            /// Escapes regex metacharacters so that s matches literally: "a.b" becomes "a\.b".
            /// </summary>
            public static string quote(string s)
            {
                return Regex.Escape(s);
            }

            public override string ToString()
            {
                return regex.ToString();
            }

            #endregion
        }

        public class Matcher
        {
            private readonly Pattern pattern;
            /// <summary>
            /// The text, the last match and its success flag belong to each Matcher; reset clears
            /// the match so that the next find() starts from the beginning.
            /// </summary>
            private string text;
            private Match currentMatch;
            private bool matchSuccess;

            internal Matcher(Pattern pattern, string text)
            {
                this.pattern = pattern;
                reset(text);
            }

            public Matcher reset(string input)
            {
                text = input;
                return reset();
            }

            private Matcher reset()
            {
                matchSuccess = false;
                currentMatch = null;
                return this;
            }

            public bool matches()
            {
                currentMatch = pattern.WholeTextRegex.Match(text);
                // Requires a match covering the whole text, like Java's matches().
                if (currentMatch.Success && currentMatch.Index == 0 && currentMatch.Length == text.Length)
                {
                    matchSuccess = true;
                    return true;
                }

                matchSuccess = false;
                return false;
            }

            public bool find()
            {
                // Continues after the previous successful match; otherwise searches from the start.
                currentMatch = (currentMatch != null && matchSuccess) ? currentMatch.NextMatch() : pattern.regex.Match(text);
                matchSuccess = currentMatch.Success;
                return matchSuccess;
            }

            public int groupCount()
            {
                // GetGroupNumbers includes group 0, so "(a)(b)" reports 2.
                return pattern.regex.GetGroupNumbers().Length - 1; // exclude first, ignored group Group[0]
            }

            public string group()
            {
                return group(0);
            }

            public string group(int group)
            {
                // The previous matches() or find() must have succeeded. A group that exists but
                // took no part in the match returns "", not null, and an index at or above
                // Groups.Count throws IndexOutOfRangeException.
                if (currentMatch == null || !matchSuccess)
                {
                    throw new System.InvalidOperationException("No matches found.");
                }

                if (group >= currentMatch.Groups.Count)
                {
                    throw new IndexOutOfRangeException("Group index out of bounds.");
                }

                return currentMatch.Groups[group].Value;
            }

            public string replaceAll(string replacement)
            {
                return pattern.regex.Replace(text, replacement);
            }

            public static string quoteReplacement(string v)
            {
                // Doubling '$' makes a .NET replacement emit it literally, so "$5" becomes "$$5";
                // null stays null.
                return v?.Replace("$", "$$");
            }
        }

        /// <summary>
        /// Builds an alternation with one group per escaped prefix: {"com.x"} yields
        /// "(com\.x(.)*)". An empty set yields the empty pattern, which matches any input.
        /// </summary>
        public static Pattern compilePattern(ADHashSet<string> packagePrefixes, bool includePrimitives)
        {
            var builder = new StringBuilder();
            foreach (string packagePrefix in packagePrefixes)
            {
                if (builder.Length > 0)
                    builder.Append("|");
                builder.Append("(" + Pattern.quote(packagePrefix) + "(.)*)");
            }
           
            return Pattern.compile(builder.ToString());
        }

        public static string[] Split(string str, string regex)
        {
            return JavaSplit(str, regex, 0);
        }

        public static string[] Split(string str, string regex, int limit)
        {
            return JavaSplit(str, regex, limit); 
        }

        public static string[] splitKeyValue(string str,char delimiter)
        {
            var index = str.IndexOf(delimiter);
            if (index == -1)
                return new[] {str};

            // Splits only at the first delimiter: "a=b=c" gives {"a", "b=c"}, "a=" gives {"a",
            // ""}, and a string without the delimiter comes back alone.
            return new[] {str.Substring(0, index), str.Substring(index + 1, str.Length - (index + 1))};
        }

        /// <summary>
        /// A limit of zero or below splits at every match; a positive limit caps the result at that
        /// many pieces, with the last piece holding the rest. Trailing empty strings are kept, so
        /// "a|b|" split on "\|" gives {"a", "b", ""}.
        /// </summary>
        private static string[] JavaSplit(string str, string regex, int limit)
        {
            var reg = new Regex(regex);

            if (limit < 0)
            { // splits as large as possible
                return Regex.Split(str, regex);
            }

            if (limit == 0)
            { // splits as large as possible
                return Regex.Split(str, regex);
            }

            return reg.Split(str, limit); // java limit default is 0
        }

        #region Regex Methods

        public static bool regexFind(Pattern regexPattern, string inputString)
        {
            // IsMatch is unanchored, so a match anywhere in inputString counts.
            return regexPattern.regex.IsMatch(inputString);
        }

        #endregion

        public static bool EndsWith(string uri, string extn, bool ignoreCase)
        {
            return (ignoreCase ? uri.EndsWith(extn, StringComparison.OrdinalIgnoreCase): uri.EndsWith(extn));
        }

        public static bool StartsWith(string uri, string ignoreURI, bool ignoreCase)
        {
            return (ignoreCase ? uri.StartsWith(ignoreURI, StringComparison.OrdinalIgnoreCase) : uri.StartsWith(ignoreURI));
        }

        public static string replaceAll(string input, string regex, string replacement)
        {
            return Regex.Replace(input, regex, replacement);
        }
    }
}
