namespace com.alvirel.ee.transactiondefinition.config.xml
{
    using System;
    using com.alvirel.ee.transactiondefinition.config.xml.boot;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
    using com.alvirel.ee.util.xml;
    using com.alvirel.ee.controller.api.constants;
    using com.alvirel.org.w3c.dom;
    using com.alvirel.ee.util.stringop;

    /// <summary>
    /// Reads the fields shared by all match rules; each field has its own default when its tag is
    /// absent.
    /// </summary>
    internal abstract class AMatchRuleParser : TagNames
    {
        /// <param name="ruleElement"> </param>
        /// <returns> <seealso cref="IMatchPointRule#isEnabled()"/> </returns>
        public static bool parseEnabledFlag(Element ruleElement)
        {
            string value = XMLParseUtility.getTextForTagForElement(ruleElement, ENABLED);
            // A missing tag means enabled. Text that is not true or false makes Convert.ToBoolean
            // throw, unlike the safe parses below.
            return value == null || Convert.ToBoolean(value);
        }

        /// <param name="ruleElement"> </param>
        /// <returns> <seealso cref="IMatchPointRule#getPriority()"/> </returns>
        public static int parsePriorityFlag(Element ruleElement)
        {
            string value = XMLParseUtility.getTextForTagForElement(ruleElement, PRIORITY);
            // A missing or unparsable priority both become 0.
            return value != null ? StringOperations.safeParseInteger(value, 0) : 0;
        }

        public static bool parseExcluded(Element ruleElement)
        {
            string value = XMLParseUtility.getTextForTagForElement(ruleElement, EXCLUDED);
            // Excluded defaults to false, whether the tag is missing or its text does not parse.
            return value != null && StringOperations.safeParseBoolean(value, false);
        }

        /// <param name="ruleElement"> </param>
        /// <param name="rule"> </param>
        public static void parseCommon(Element ruleElement, IMatchPointRule rule)
        {
            // Sets every common field. A missing rule id is left as null; it is not turned into a
            // default.
            rule.setEnabled(parseEnabledFlag(ruleElement));
            rule.setPriority(parsePriorityFlag(ruleElement));
            rule.setRuleId(parseRuleId(ruleElement));
            rule.setExcluded(parseExcluded(ruleElement));
            rule.setOverrideLockdown(parseOverrideLockdown(ruleElement));
        }

        /// <param name="writer"> </param>
        /// <param name="element"> </param>
        /// <param name="rule"> </param>
        public static void writeCommon(XMLWriter writer, Element element, IMatchPointRule rule)
        {
            writer.addTextNode(element, ENABLED, Convert.ToString(rule.isEnabled()));
            writer.addTextNode(element, PRIORITY, Convert.ToString(rule.getPriority()));
            writer.addTextNode(element, RULE_ID, Convert.ToString(rule.getRuleId()));
        }

        public static string parseRuleId(Element ruleElement)
        {
            return XMLParseUtility.getTextForTagForElement(ruleElement, RULE_ID);
        }

        /// <param name="ruleElement"> The rule element which requires parsing to check for the allow override flag </param>
        /// <returns> whether to allow BCI override, or false if not defined. </returns>
        public static bool parseOverrideLockdown(Element ruleElement)
        {
            // Reads false when the tag is missing or unparsable, matching the generator, which
            // writes the tag only when the value is true.
            return StringOperations.safeParseBoolean(XMLParseUtility.getTextForTagForElement(ruleElement, OVERRIDE_LOCKDOWN), false);
        }
    }
}
