/*
 * Encodes a string map as "name=value" pairs joined by '|', and parses that form back into an
 * ADHashMap. Encoding rejects null names or values and any name or value that contains either
 * delimiter, so each pair splits back into exactly two parts. Parsing rejects pairs that do not
 * split that way, and names that repeat.
 */
using System;
using System.Text;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.stringop;
using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
using com.alvirel.ee.util.csspecific.collections;
using StringRegexOperations = com.alvirel.ee.util.stringop.StringRegexOperations;

namespace com.alvirel.ee.util.stringop
{
    internal class MapEncoder
    {
        public const char MAP_ENTRY_DELIMITER = '|';
        private const string MAP_ENTRY_DELIMITER_REGEX = "\\|";
        public const char NAME_VALUE_DELIMITER = '=';

        private MapEncoder() { }

        public static string mapToString(ADMap<String, String> input)
        {
            if (input == null)
            {
                return null;
            }

            StringBuilder buffer = new StringBuilder();
            bool first = true;
            // Pairs appear in the order that input.Keys yields them, so {a:1, b:2} enumerated in
            // that order gives "a=1|b=2".
            foreach (String name in input.Keys)
            {
                if (name == null)
                {
                    throw new ArgumentException("null keys are not allowed");
                }

                String value = input.@get(name);
                if (value == null)
                {
                    throw new ArgumentException("null values are not allowed");
                }

                EncoderHelper.assertElementDoesNotContainDelimiter(name, MAP_ENTRY_DELIMITER);
                EncoderHelper.assertElementDoesNotContainDelimiter(value, MAP_ENTRY_DELIMITER);

                EncoderHelper.assertElementDoesNotContainDelimiter(name, NAME_VALUE_DELIMITER);
                EncoderHelper.assertElementDoesNotContainDelimiter(value, NAME_VALUE_DELIMITER);

                if (!first)
                {
                    buffer.Append(MAP_ENTRY_DELIMITER);
                }

                buffer.Append(name).Append(NAME_VALUE_DELIMITER).Append(value);
                first = false;
            }

            return buffer.ToString();
        }

        public static ADMap<String, String> stringToMap(String input)
        {
            if (input == null)
            {
                return null;
            }
            // Only the whole string is trimmed and spaces around '=' stay, so "a = 1" parses to
            // the name "a " and the value " 1".
            input = input.Trim();
            if (input.Length == 0)
            {
                return CollectionHelper.emptySerializableMap<String, String>();
            }

            // Input without any '=' is rejected here, before any splitting is done.
            if (input.IndexOf(NAME_VALUE_DELIMITER) == -1)
            {
                throw new ArgumentException("input string is not encoded correctly [" + input + "]");
            }

            return parseNameValuePairs(input);
        }

        /// <summary>
        /// This method is public, so it can be called without the null, blank and '=' checks of
        /// stringToMap; blank input then yields one empty pair and throws.
        /// </summary>
        public static ADMap<String, String> parseNameValuePairs(string input)
        {
            ADMap<String, String> map = new ADHashMap<String, String>();

            String[] pairs = StringRegexOperations.Split(input, MAP_ENTRY_DELIMITER_REGEX);

            var pattern = StringRegexOperations.Pattern.compile((NAME_VALUE_DELIMITER).ToString());
            foreach (String pair in pairs)
            {
                String[] nameValue = pattern.Split(pair);
                // Empty pieces are kept, so "a=" gives the name "a" and the value "". "a=1=2"
                // splits into three parts and is rejected, and a trailing '|' leaves an empty
                // one-part pair, which is also rejected.
                if (nameValue.Length != 2)
                {
                    throw new ArgumentException("input string is not encoded correctly [" + input + "]");
                }
                String name = nameValue[0];
                String value = nameValue[1];

                // A non-null result from put means the name already held a value, which is treated
                // as a duplicate key.
                if (map.put(name, value) != null)
                {
                    throw new ArgumentException("detected multiple values mapped to same key in input string ["
                            + input + "]");
                }
            }

            return map;
        }
    }
}
