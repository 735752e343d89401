using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.util.csspecific.collections;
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

        /// <summary>
        /// -1 when the text is not an integer.
        /// </summary>
        public static int safeParseInteger(string str)
        {
            return safeParseInteger(str, -1);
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
        /// The method of a JIT-compiled JRuby class "ruby.jit.method_digest": the text between the
        /// prefix and the last '_'; null for other names.
        /// </summary>
        public static string resolveJRubyScriptMethodName(string className, AlviRel.Log.ILogger logger)
        {
            const string prefix = "ruby.jit.";
            if (className == null || !className.StartsWith(prefix, StringComparison.Ordinal))
            {
                return null;
            }
            string name = className.Substring(prefix.Length);
            int digestStart = name.LastIndexOf('_');
            string method = digestStart > 0 ? name.Substring(0, digestStart) : name;
            if (logger.IsDebugEnabled)
            {
                logger.Debug("JRuby class " + className + " resolved to method " + method);
            }
            return method.Length == 0 ? null : method;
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

        public static bool isNullOrWhiteSpace(string s)
        {
            return StringOperationsHelper.isNullOrWhiteSpace(s);
        }

        public static string defaultIfEmpty(string s, string defaultStr)
        {
            return isEmpty(s) ? defaultStr : s;
        }

        public static bool safeContains(string s, string part)
        {
            return s != null && part != null && s.Contains(part);
        }

        /// <summary>
        /// True when the system property reads "true".
        /// </summary>
        public static bool getBooleanStr(string propName)
        {
            return parseBooleanStr(SystemUtils.getProperty(propName));
        }

        public static string builderSubstr(StringBuilder sb, int len)
        {
            return StringOperationsHelper.builderSubstr(sb, len);
        }

        public static int builderIndexOf(StringBuilder sb, string str)
        {
            return StringOperationsHelper.builderIndexOf(sb, str);
        }

        public static void resetLength(StringBuilder sb)
        {
            StringOperationsHelper.resetLengthHelper(sb);
        }

        /// <summary>
        /// Cuts the builder to at most maxLength characters.
        /// </summary>
        public static void trimString(StringBuilder sb, int maxLength)
        {
            if (sb.Length > maxLength)
            {
                sb.Length = maxLength;
            }
        }

        public static string numberToInvariantString(object o)
        {
            return StringOperationsHelper.numberToInvariantString(o);
        }

        /// <summary>
        /// Java's String.split(regex, limit): at most limit parts, the last holding the rest.
        /// </summary>
        public static string[] splitWrapper(string str, string regex, int limit)
        {
            return StringOperationsHelper.Split(str, regex, limit);
        }

        /// <summary>
        /// Splits on the separator, trims each part and drops empty ones; null or blank gives an empty list.
        /// </summary>
        public static List<string> parseSeparatedString(string str, string separator)
        {
            List<string> parts = new List<string>();
            if (isEmptyAfterTrim(str))
            {
                return parts;
            }
            foreach (string part in str.Split(new[] { separator }, StringSplitOptions.None))
            {
                string trimmed = part.Trim();
                if (trimmed.Length > 0)
                {
                    parts.Add(trimmed);
                }
            }
            return parts;
        }

        public static List<string> parseCommaSeparatedString(string str)
        {
            return parseSeparatedString(str, ",");
        }

        public static ADHashSet<string> parseCommaSeparatedStringAsSet(string str)
        {
            ADHashSet<string> set = new ADHashSet<string>();
            foreach (string part in parseSeparatedString(str, ","))
            {
                set.add(part);
            }
            return set;
        }

        public static string join(IEnumerable<string> parts, string separator)
        {
            return string.Join(separator, parts);
        }

        /// <summary>
        /// Java's Arrays.toString: "[a, b]"; null gives "null".
        /// </summary>
        public static string objectArrayToString(object[] items)
        {
            return items == null ? "null" : "[" + string.Join(", ", items) + "]";
        }

        public static string toStrArray(IList<string> items)
        {
            return items == null ? "null" : "[" + string.Join(", ", items) + "]";
        }

        public static double[] toDoubleArray(float[] values)
        {
            double[] result = new double[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                result[i] = values[i];
            }
            return result;
        }

        /// <summary>
        /// "com.foo.*" gives "com.foo.": a trailing wildcard is dropped.
        /// </summary>
        public static string stripPackageWildCard(string prefix)
        {
            return prefix != null && prefix.EndsWith("*") ? prefix.Substring(0, prefix.Length - 1) : prefix;
        }

        /// <summary>
        /// The index of the n-th delimiter at or after start; -1 when there are fewer.
        /// </summary>
        public static int nthIndexOf(char[] chars, char delimiter, int start, int n)
        {
            int count = 0;
            for (int i = Math.Max(start, 0); i < chars.Length; i++)
            {
                if (chars[i] == delimiter && ++count == n)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The text up to the end of the n-th non-empty "/" segment: "/a/b/c" with 2 gives "/a/b".
        /// Fewer segments give the whole text.
        /// </summary>
        public static string getFirstNSegmentName(string uri, int n)
        {
            if (uri == null || n <= 0)
            {
                return uri;
            }
            int segments = 0;
            for (int i = 0; i < uri.Length; i++)
            {
                if (uri[i] != '/' && (i + 1 == uri.Length || uri[i + 1] == '/') && ++segments == n)
                {
                    return uri.Substring(0, i + 1);
                }
            }
            return uri;
        }

        /// <summary>
        /// The last n non-empty "/" segments with the "/" before them: "/a/b/c" with 2 gives "/b/c".
        /// Fewer segments give the whole text.
        /// </summary>
        public static string getLastNSegmentName(string uri, int n)
        {
            if (uri == null || n <= 0)
            {
                return uri;
            }
            int segments = 0;
            for (int i = uri.Length - 1; i >= 0; i--)
            {
                if (uri[i] != '/' && (i == 0 || uri[i - 1] == '/') && ++segments == n)
                {
                    return i == 0 ? uri : uri.Substring(i - 1);
                }
            }
            return uri;
        }

        /// <summary>
        /// Each "${key}" is replaced by the property of that key (empty when unset); text without
        /// one is returned unchanged.
        /// </summary>
        public static string resolvePropertiesIfAny(string expression, AlviRel.Agent.java.util.Properties properties)
        {
            if (expression == null || expression.IndexOf("${", StringComparison.Ordinal) < 0)
            {
                return expression;
            }
            StringBuilder sb = new StringBuilder();
            int pos = 0;
            while (pos < expression.Length)
            {
                int open = expression.IndexOf("${", pos, StringComparison.Ordinal);
                int close = open < 0 ? -1 : expression.IndexOf('}', open + 2);
                if (close < 0)
                {
                    sb.Append(expression, pos, expression.Length - pos);
                    break;
                }
                sb.Append(expression, pos, open - pos);
                sb.Append(properties.getProperty(expression.Substring(open + 2, close - open - 2), ""));
                pos = close + 1;
            }
            return sb.ToString();
        }

        /// <summary>
        /// The value of "guid" in a "key=value*key=value" correlation header; null when absent.
        /// </summary>
        public static string getGUIDFromCorrelationHeader(string header)
        {
            if (header == null)
            {
                return null;
            }
            foreach (string pair in header.Split('*'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && pair.Substring(0, eq).Trim() == "guid")
                {
                    string guid = pair.Substring(eq + 1).Trim();
                    return guid.Length > 0 ? guid : null;
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces the characters a metric path gives meaning to ('|', ',', ':') with the replacement.
        /// </summary>
        public static string fixNameForMetric(string name, char replacement)
        {
            return name == null ? null : name.Replace('|', replacement).Replace(',', replacement).Replace(':', replacement);
        }

        public static string[] parseSeparatedStringToArray(string str, string separator)
        {
            return parseSeparatedString(str, separator).ToArray();
        }

        /// <summary>
        /// Throws FormatException when a part is not an integer.
        /// </summary>
        public static int[] parseCommaSeparatedStringAsIntArray(string str, string separator)
        {
            List<string> parts = parseSeparatedString(str, separator);
            int[] result = new int[parts.Count];
            for (int i = 0; i < parts.Count; i++)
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
