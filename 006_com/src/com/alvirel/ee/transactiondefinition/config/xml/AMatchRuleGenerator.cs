/*
 * Turns a match point rule into an XML element in two steps. toXML creates the element named by
 * the subclass's getMatchRuleTagName and writes the common children: enabled, priority, rule id,
 * override lockdown and excluded. It then calls the subclass's addMatchRuleDetail with the same
 * writer and element, so the rule-specific children follow the common ones.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml
{
    using com.alvirel.ee.transactiondefinition.config.xml.boot;
    using com.alvirel.ee.util.xml;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
    using com.alvirel.org.w3c.dom;
    using System;


    internal abstract class AMatchRuleGenerator : TagNames
    {
        /// <summary>
        /// {@inheritDoc}
        /// </summary>
        public abstract string getMatchRuleTagName();

        /// <summary>
        /// {@inheritDoc}
        /// </summary>
        public virtual Element toXML(IMatchPointRule rule)
        {
            XMLWriter writer = new XMLWriter();
            string ruleId = Convert.ToString(rule.getRuleId());

            Element ruleElement = writer.createElement(getMatchRuleTagName());
            writer.addTextNode(ruleElement, ENABLED, Convert.ToString(rule.isEnabled()));
            writer.addTextNode(ruleElement, PRIORITY, Convert.ToString(rule.getPriority()));
            // The rule id node is left out when the converted id is null or equals the NULL tag
            // constant, so a rule without an id gets no RULE_ID child.
            if (ruleId != null && !ruleId.Equals(NULL))
            {
                writer.addTextNode(ruleElement, RULE_ID, ruleId);
            }
            // Override lockdown is written only when set; when it is false, no node appears at
            // all.
            if (rule.isOverrideLockdown())
            {
                writer.addTextNode(ruleElement, OVERRIDE_LOCKDOWN, rule.isOverrideLockdown());
            }

            writer.addTextNode(ruleElement, EXCLUDED, Convert.ToString(rule.isExcluded()));

            addMatchRuleDetail(writer, ruleElement, rule);

            return ruleElement;
        }

        /// <summary>
        /// {@inheritDoc}
        /// </summary>
        public abstract Element addMatchRuleDetail(XMLWriter writer, Element element, IMatchPointRule rule);
    }
}
