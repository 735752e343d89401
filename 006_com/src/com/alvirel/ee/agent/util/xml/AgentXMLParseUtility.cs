/*
 * Builds StringMatch values from XML elements. parseStringMatches collects the tagName elements
 * found by XMLParseUtility under a container and runs parseStringMatch on each, which reads the
 * match-type and match-pattern attributes and converts the type text through parseStringMatchType.
 * That conversion turns any lookup failure into an ArgumentException naming the bad text.
 * parseRedactionRegex reads the redaction-regex attribute on its own, and no state is shared
 * between calls.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.agent.util.xml
{
    internal class AgentXMLParseUtility
    {
        private const string MATCH_TYPE = "match-type";
        private const string MATCH_PATTERN = "match-pattern";
        private const string REDACTION_REGEX = "redaction-regex";

        public static StringMatch[] parseStringMatches(Element containerElem, string tagName)
        {
            List<StringMatch> matches = new List<StringMatch>();
            List<Element> matchElems = XMLParseUtility.getListOfDirectSiblingsUnderWithName(containerElem, tagName);
            if (matchElems != null)
            {
                foreach (Element match in matchElems)
                {
                    // An invalid match type throws out of the loop, so one bad element fails the
                    // whole call instead of being skipped.
                    matches.Add(parseStringMatch(match));
                }
                return CollectionHelper.collectionToArray(matches, new StringMatch[matches.Count]);
            }
            // Null comes back only when the helper gives null; an empty list yields an empty
            // array.
            return null;
        }

        public static StringMatch parseStringMatch(Element elem)
        {
            var attributeMap = XMLParseUtility.getAttributeMapForElement(elem);

            string stringMatchType = attributeMap.get(MATCH_TYPE);
            string stringMatchPattern = attributeMap.get(MATCH_PATTERN);
            return new StringMatch(parseStringMatchType(stringMatchType), stringMatchPattern);
        }

        public static string parseRedactionRegex(Element elem)
        {
            var attributeMap = XMLParseUtility.getAttributeMapForElement(elem);
            return attributeMap.get(REDACTION_REGEX);
        }

        public static StringMatchType? parseStringMatchType(string matchType)
        {
            try
            {
                return EnumHelper.getEnum<StringMatchType>(typeof(StringMatchType), matchType);
            }
            catch (Exception)
            {
                // The original exception is dropped; only the message carries the rejected text.
                throw new ArgumentException("Invalid string match type : " + matchType);
            }
        }
    }
}
