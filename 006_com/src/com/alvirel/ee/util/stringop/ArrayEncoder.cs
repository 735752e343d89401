/*
 * Encodes int, string and long? sequences as one string joined by '|' or a chosen delimiter, and
 * decodes such strings back into arrays. The string encoders reject any element that contains the
 * delimiter, so the encoded text splits back at the element boundaries. The decoders trim the
 * input, return a shared empty array for blank text, and split with StringRegexOperations.Split,
 * which takes a regex; that is why DELIMITER_REGEX sits beside the plain char. Null input gives
 * null unless a default is supplied, and the safe variants turn null into "" or an empty array.
 */
using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
using System;
using System.Collections.Generic;
using System.Text;
using AlviRel.Common;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.stringop;
using StringRegexOperations = com.alvirel.ee.util.stringop.StringRegexOperations;

namespace com.alvirel.ee.util.stringop
{
    internal class ArrayEncoder
    {

        private static readonly int[] EMPTY_INTEGER_ARRAY = new int[0];
        private static readonly string[] EMPTY_STRING_ARRAY = new string[0];
        public const char DELIMITER = '|';
        /// <summary>
        /// Regex form of DELIMITER: the backslash is needed because a bare '|' means alternation in
        /// a regex.
        /// </summary>
        public const string DELIMITER_REGEX = "\\|";

        private ArrayEncoder() { }

        /// <summary>
        /// For example, {1, -2, 30} gives "1|-2|30", an empty array gives "", and null gives null.
        /// </summary>
        public static string integerArrayToString(int[] input)
        {
            if (input == null)
            {
                return null;
            }

            StringBuilder buffer = new StringBuilder();
            for (int count = 0; count < input.Length; count++)
            {
                if (count > 0)
                {
                    buffer.Append(DELIMITER);
                }

                buffer.Append(input[count]);
            }

            return buffer.ToString();
        }

        public static int[] stringToIntegerArray(string input)
        {
            if (input == null)
            {
                return null;
            }

            // The trim runs before the empty check, so whitespace-only input also yields the empty
            // array; each piece is trimmed again below, so " 1 | 2 " decodes to {1, 2}.
            input = input.Trim();
            if (input.Length == 0)
            {
                return EMPTY_INTEGER_ARRAY;
            }

            // Empty pieces are kept, so "1||2" splits into {"1", "", "2"} and the empty piece
            // fails conversion below.
            string[] strArray = StringRegexOperations.Split(input, DELIMITER_REGEX);
            int[] intArray = new int[strArray.Length];
            for (int count = 0; count < strArray.Length; count++)
            {
                try
                {
                    // A non-numeric piece is rethrown as FormatException with the whole input for
                    // context; a digit string beyond int range raises OverflowException, which is
                    // not caught here.
                    intArray[count] = Convert.ToInt32(strArray[count].Trim());
                }
                catch (FormatException)
                {
                    throw new FormatException("input [" + input + "] cannot be decoded into an integer array because of element [" + strArray[count] + "]");
                }
            }

            return intArray;
        }

        [Obsolete]
        public static string stringArrayToString(params string[] input)
        {
            return stringArrayToString(input, DELIMITER);
        }

        [Obsolete]
        public static string safeStringArrayToString(params string[] input)
        {
            var str = stringArrayToString(input, DELIMITER);
            return str ?? "";
        }

        public static string safeStringArrayToString(ICollection<string> input)
        {
            var str = stringArrayToString(input, DELIMITER);
            return str ?? "";
        }

        public static string safeStringArrayToString(ICollection<string> input, char delimiter)
        {
            var str = stringArrayToString(input, delimiter);
            return str ?? "";
        }

        public static string stringArrayToString(string[] input, char delimiter)
        {
            // The array is wrapped with CollectionHelper.asList so that the ICollection overload
            // does the joining and the delimiter checks.
            return input == null ? null : stringArrayToString(CollectionHelper.asList(input), delimiter);
        }

        public static string stringArrayToString(ICollection<string> input, char delimiter)
        {
            if (input == null)
            {
                return null;
            }

            StringBuilder buffer = new StringBuilder();
            bool first = true;
            foreach (string element in input)
            {
                // A rejected element throws ArgumentException before anything is returned; a null
                // element fails inside the check because it is dereferenced.
                EncoderHelper.assertElementDoesNotContainDelimiter(element, delimiter);

                if (!first)
                {
                    buffer.Append(delimiter);
                }
                buffer.Append(element);
                first = false;
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Joins the inclusive range input[start]..input[end]: for {"a","b","c","d"}, start 1 and
        /// end 2 give "b|c".
        /// </summary>
        public static string stringArrayToString(IList<string> input, int start, int end, char delimiter)
        {
            if (input == null)
            {
                return null;
            }

            if (start > end)
            {
                throw new ArgumentException("start should be lesser than end start [" + start + "] end [" + end + "]");
            }

            // end is inclusive, so end == Count would already be one past the last element.
            if (end >= input.Count) //is intentionally ">="
            {
                throw new ArgumentException("end index should not be >= the size. end [" + end + "] size [" + input.Count + "]");
            }

            StringBuilder buffer = new StringBuilder();
            bool first = true;
            for(int count = start; count <= end; count ++)
            {
                string element = input[count];
                EncoderHelper.assertElementDoesNotContainDelimiter(element, delimiter);
                if (!first)
                {
                    buffer.Append(delimiter);
                }
                buffer.Append(element);
                first = false;
            }
            return buffer.ToString();
        }

        public static string[] stringToStringArray(string input)
        {
            return stringToStringArray(input, DELIMITER_REGEX);
        }

        public static string[] stringToStringArray(string input, string[] defaultStringArray)
        {
            // Only null input gets defaultStringArray; blank input still returns the empty array.
            string[] strs = stringToStringArray(input, DELIMITER_REGEX);
            return strs == null ? defaultStringArray : strs;
        }

        public static string[] stringToStringArray(string input, string delimiter)
        {
            if (input == null)
            {
                return null;
            }

            // The trim applies to the whole string, not to each piece, so " a | b " gives {"a ", "
            // b"}.
            input = input.Trim();
            if (input.Length == 0)
            {
                // The encoding of {""} is "", so it decodes to zero elements, while {"", ""}
                // encodes to "|" and decodes back to two elements.
                return EMPTY_STRING_ARRAY;
            }

            return StringRegexOperations.Split(input, delimiter);
        }

        public static string[] safeStringToStringArray(String input)
        {
            var strs = stringToStringArray(input);
            return strs ?? EMPTY_STRING_ARRAY;
        }

        public static string[] safeStringToStringArray(String input, char delimiter)
        {
            // The char is escaped before use as a regex, so characters like '|' or '.' match literally.
            var strs = stringToStringArray(input, StringRegexOperations.Pattern.quote(delimiter.ToString()));
            return strs ?? EMPTY_STRING_ARRAY;
        }

        public static string longArrayToString(ICollection<long?> input, char delimiter)
        {
            if (input == null)
            {
                return null;
            }

            StringBuilder buffer = new StringBuilder();
            bool first = true;
            foreach (long? element in input)
            {
                if (!first)
                {
                    buffer.Append(delimiter);
                }
                // element.Value throws InvalidOperationException for a null entry; the longs are
                // not checked against the delimiter.
                buffer.Append(element.Value);
                first = false;
            }
            return buffer.ToString();
        }

        /// <summary>
        /// Round trip of two empty strings: it writes the encoded "|" and then the decoded length,
        /// 2.
        /// </summary>
        static void Main(String[] args)
        {
            var b = stringArrayToString(new[] { "", "" });
            AgentOutput.WriteLine(b);
            AgentOutput.WriteLine(stringToStringArray(b).Length);
        }
    }
}
