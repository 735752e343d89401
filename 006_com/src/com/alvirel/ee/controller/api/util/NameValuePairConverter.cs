/*
 * Converts between an array of NameValuePair and one flat string in which names and values
 * alternate, each followed by the separator, and parses such strings back into pair arrays or
 * maps. The separator is fixed at construction, ";" by default, and all three conversions use it,
 * so a string must be parsed with the same separator it was built with. Writing rejects names and
 * values that contain the separator, which is what lets parsing split on it directly.
 * DEFAULT_CONVERTER is one shared ";" instance, and since the separator cannot change, sharing it
 * carries no mutable state.
 */
namespace com.alvirel.ee.controller.api.util
{
    using System;
    using System.Text;
    using ADHashMap = com.alvirel.ee.util.csspecific.collections.ADHashMap<string,string>;
    using ADHashSet = com.alvirel.ee.util.csspecific.collections.ADHashSet<string>;
    using ADMap = com.alvirel.ee.util.csspecific.collections.ADMap<string,string>;

    using NameValuePair = com.alvirel.ee.controller.api.dto.NameValuePair;
    using StringRegexOperations = com.alvirel.ee.util.stringop.StringRegexOperations;

    internal sealed class NameValuePairConverter
    {
        public readonly static NameValuePairConverter DEFAULT_CONVERTER = new NameValuePairConverter();

        public const string NAME_VALUE_SEPARATOR = ";";

        private readonly string separator;

        public NameValuePairConverter()
            : this(NAME_VALUE_SEPARATOR)
        { }

        public NameValuePairConverter(string separator)
        {
            this.separator = separator;
        }

        public string getSeparator()
        {
            return separator;
        }

        public void setSeparator(string separator)
        {
            // Always throws NotImplementedException, so a different separator needs a new
            // instance.
            throw new NotImplementedException("set the separator in the constructor");
        }

        public string convertToStringFormat(NameValuePair[] pairs)
        {
            // Unlike the parse methods, which return empty results for empty input, a null or
            // empty array converts to null, not "".
            if (pairs == null || pairs.Length == 0)
            {
                return null;
            }

            StringBuilder nameValuesStr = new StringBuilder();
            ADHashSet names = new ADHashSet();

            foreach (NameValuePair nameValuePair in pairs)
            {
                string name = nameValuePair.getName();
                string value = nameValuePair.getValue();
                // Checks run per pair, in order, so the first invalid pair throws
                // ArgumentException and no partial string is returned.
                if (isBlank(name))
                {
                    throw new System.ArgumentException("Name is not specified");
                }
                if (name.Contains(separator))
                {
                    throw new System.ArgumentException("Name cannot contain " + separator);
                }
                // add returns false for a name already seen, so a repeated name fails the whole
                // call even when its value is the same.
                if (!names.add(name))
                {
                    throw new System.ArgumentException(name + " is already present");
                }
                if (isBlank(value))
                {
                    throw new System.ArgumentException("Value is not specified for property " + name);
                }
                if (value.Contains(separator))
                {
                    throw new System.ArgumentException("Value cannot contain " + separator);
                }
                // Every value is followed by the separator too, so (a,1),(b,2) yields "a;1;b;2;"
                // with a trailing ";".
                nameValuesStr.Append(name).Append(separator).Append(value).Append(separator);
            }
            return nameValuesStr.ToString();
        }

        /// <summary>
        /// A null or empty input gives an empty map. An odd number of
        /// pieces makes values[i + 1] run past the end. Duplicate names go through put, so the
        /// map's put decides which value survives.
        /// </summary>
        public ADMap parseNameValuePairsAsMap(string nameValuesStr)
        {
            ADMap nameValuePairs = new ADHashMap();

            if (nameValuesStr == null || nameValuesStr.Length == 0)
            {
                return nameValuePairs;
            }

            string[] values = StringRegexOperations.Split(nameValuesStr, separator);

            for (int i = 0; i < values.Length; i += 2)
            {
                nameValuePairs.put(values[i], values[i + 1]);
            }

            return nameValuePairs;
        }

        /// <summary>
        /// Like the map variant, this returns an empty array for both null and "".
        /// </summary>
        public NameValuePair[] parseNameValuePairs(string nameValuesStr)
        {
            if (nameValuesStr == null || nameValuesStr.Length == 0)
            {
                return new NameValuePair[0];
            }

            string[] values = StringRegexOperations.Split(nameValuesStr, separator);

            // Integer division sizes the array: for ["a","1","b","2"] the length is 2, and i / 2
            // maps i = 0 and i = 2 to slots 0 and 1.
            NameValuePair[] pairs = new NameValuePair[values.Length / 2];
            for (int i = 0; i < values.Length; i += 2)
            {
                pairs[i / 2] = new NameValuePair(values[i], values[i + 1]);
            }
            return pairs;
        }

        /// <summary>
        /// True for null, for "" and for text made only of Char.IsWhiteSpace characters, so " \t"
        /// is blank and " x" is not.
        /// </summary>
        private bool isBlank(string str)
        {
            int strLen;
            if (str == null || (strLen = str.Length) == 0)
            {
                return true;
            }
            for (int i = 0; i < strLen; i++)
            {
                if ((Char.IsWhiteSpace(str[i]) == false))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
