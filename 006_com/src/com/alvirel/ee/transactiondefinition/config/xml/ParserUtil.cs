/*
 * Converts between StringMatch objects and the attribute map of an XML filter element. convertNode
 * reads the filter type, value, inverse flag and regex groups from an element's attributes into a
 * StringMatch. getAttributesFor writes a StringMatch back into such a map. Both keep the extended
 * type and pattern alongside the basic enum match type.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml
{
    using com.alvirel.ee.controller.api.constants;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
    using com.alvirel.ee.transactiondefinition.config.xml.boot;
    using com.alvirel.ee.util.csspecific.collections;
    using com.alvirel.ee.util.enums;
    using com.alvirel.ee.util.stringop;
    using com.alvirel.ee.util.xml;
    using com.alvirel.org.w3c.dom;
    using System;

    internal class ParserUtil : TagNames
    {
        /// <param name="element">
        /// @return </param>
        public static StringMatch convertNode(Element element)
        {
            /* Copy the attributes to the builder */
            string filterType = XMLParseUtility.getAttributeMapForElement(element).get(FILTER_TYPE).ToUpper();
            string filterValue = XMLParseUtility.getAttributeMapForElement(element).get(FILTER_VALUE);
            // Convert.ToBoolean returns false for a null string, so a missing INVERSE attribute
            // means not inverse; any value other than true or false, in any letter case, throws
            // FormatException.
            bool inverse = Convert.ToBoolean(XMLParseUtility.getAttributeMapForElement(element).get(INVERSE));
            string regexGroups = XMLParseUtility.getAttributeMapForElement(element).get(REGEX_GROUPS);

            StringMatch stringMatch = new StringMatch();

            // A filter type that is not a StringMatchType name still yields a usable StringMatch:
            // the basic fields get EQUALS and the fixed pattern below, while the real type and
            // value are kept in the extended fields set after this branch.
            if (!ExtendedStringMatchTypes.isStringMatchType(filterType))
            {
                stringMatch.setMatchType(StringMatchType.EQUALS);
                stringMatch.setMatchPattern("_null_torlelin_null_");
            }
            else
            {
                StringMatchType? filterTypeEnum = EnumHelper.getEnum<StringMatchType>(typeof(StringMatchType), filterType.ToUpper());
                stringMatch.setMatchType(filterTypeEnum);
                stringMatch.setMatchPattern(filterValue);
            }
            stringMatch.setExtendedMatchType(filterType);
            stringMatch.setExtendedMatchPattern(filterValue);

            stringMatch.setInverse(inverse);
            if (regexGroups != null)
            {
                stringMatch.setRegexGroups(StringOperations.parseCommaSeparatedStringAsIntArray(regexGroups));
            }

            return stringMatch;
        }

        /// <param name="stringMatchData">
        /// @return </param>
        public static ADMap<string, string> getAttributesFor(StringMatch stringMatchData)
        {
            ADMap<string, string> attributes = new ADHashMap<string,string>();

            // The extended fields win when present; regex groups are written only in that branch,
            // and only when the array is non-empty.
            if (stringMatchData.getExtendedMatchType() == null)
            {
                string matchType = EnumHelper.getName<StringMatchType>((int)stringMatchData.getMatchType().Value, stringMatchData.getMatchType());
                attributes.put(FILTER_TYPE, matchType);
                string filterValue = stringMatchData.getMatchPattern();
                attributes.put(FILTER_VALUE, filterValue);
            }
            else
            {
                attributes.put(FILTER_TYPE, stringMatchData.getExtendedMatchType());
                attributes.put(FILTER_VALUE, stringMatchData.getExtendedMatchPattern());
                if ((stringMatchData.getRegexGroups() != null) && (stringMatchData.getRegexGroups().Length > 0))
                {
                    attributes.put(REGEX_GROUPS, StringOperations.convertToCommaSeparateString(stringMatchData.getRegexGroups()));
                }
            }

            // INVERSE is written only when true, as true.ToString(), which gives True;
            // Convert.ToBoolean in convertNode reads that back regardless of case, and reads its
            // absence as false.
            if (stringMatchData.isInverse())
            {
                attributes.put(INVERSE, true.ToString());
            }
            return attributes;
        }
    }
}
