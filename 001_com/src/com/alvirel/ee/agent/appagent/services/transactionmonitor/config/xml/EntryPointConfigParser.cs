/*
 * Builds a TransactionMatchPointConfig from an entry point's XML element, holding an enabled flag,
 * automatic discovery settings and a set of custom match point definitions. The injected match
 * rule parser does the per-rule work: it names the child tag that holds a rule under each
 * transaction or exclude element, and it parses that tag. The naming scheme parser maps the
 * discovery naming type to a scheme. A null root gives a disabled config with neither discovery
 * nor custom parts. A failure in one custom transaction is logged and skipped, but exceptions
 * raised while parsing discovery or excludes are not caught here.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using alvirel.org.w3c.dom;
    using com.alvirel.ee.controller.api.dto;
    using com.alvirel.ee.controller.api.dto.transactionmonitor;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
    using com.alvirel.ee.transactiondefinition;
    using com.alvirel.ee.transactiondefinition.config.xml;
    using com.alvirel.ee.transactiondefinition.config.xml.boot;
    using com.alvirel.ee.util.csspecific.collections;
    using com.alvirel.ee.util.logging;
    using com.alvirel.ee.util.stringop;
    using com.alvirel.ee.util.xml;

    public class EntryPointConfigParser: TagNames {
        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.EntryPointConfigParser");

        private Element rootElement;
        private IMatchPointRuleParser matchRuleParser;
        private INamingSchemeParser namingSchemeParser;

        public EntryPointConfigParser(Element rootElement, IMatchPointRuleParser matchRuleParser,
            INamingSchemeParser namingSchemeParser) {
            this.rootElement = rootElement;
            this.matchRuleParser = matchRuleParser;
            this.namingSchemeParser = namingSchemeParser;
        }

        public virtual TransactionMatchPointConfig parseMatchPointConfig() {

            if (rootElement != null) {

                if (logger.IsTraceEnabled) logger.Trace($"Parsing match point config for entry point from {XMLWriter.safeGetStringRepresentationForElement(rootElement)}");
                // Convert.ToBoolean gives false for a null string, and throws FormatException for
                // text other than true or false (in any case), which is not caught in this method.
                bool enabled = Convert.ToBoolean(XMLParseUtility.getAttributeMapForElement(rootElement).get(ENABLED));

                MatchPointDiscoveryConfig discoveryConfig = getDiscoveryConfig(rootElement);

                // The custom part is null when the root has no custom child, so consumers must
                // tell an absent custom section from an empty set.
                return new TransactionMatchPointConfig(enabled, discoveryConfig, getCustomEntryPointConfig());
            }
            else {
                logger.Debug("Returning empty configuration for entry point");
                return new TransactionMatchPointConfig(false, null, null);
            }
        }

        private ADHashSet<CustomMatchPointDefinition> getCustomEntryPointConfig() {

            // Only the first direct custom child is read; any later ones are ignored.
            Element customElement = XMLParseUtility.getFirstDirectChildUnderWithName(rootElement, CUSTOM);
            if (customElement != null) {
                return getTransactionsForNode(customElement);
            }
            return null;
        }

        private MatchPointDiscoveryConfig getDiscoveryConfig(Element element) {
            logger.Trace("Parsing discovery configuration");
            Element discoveryElement = XMLParseUtility.getFirstDirectChildUnderWithName(element, AUTOMATIC_TRANSACTION_DISCOVERY);

            // A missing discovery element yields a disabled discovery config with no scheme and no
            // excludes rather than null, so callers always get an object on this path.
            if (discoveryElement == null) {
                logger.Debug("no discovery configuration found");
                return new com.alvirel.ee.agent.appagent.services.transactionmonitor.config.transactiondefinition.AgentMatchPointDiscoveryConfig(false, null, null, logger);
            }

            bool enabled = Convert.ToBoolean(XMLParseUtility.getAttributeMapForElement(discoveryElement).get(ENABLED));
            
            Element namingElement = XMLParseUtility.getFirstDirectChildUnderWithName(discoveryElement, NAMING_SCHEME);

            string namingSchemeType = XMLParseUtility.getAttributeMapForElement(namingElement).get(TYPE);
            logger.Trace($"naming scheme parsed {namingSchemeType}");
            INamingScheme scheme = namingSchemeParser.parseNamingScheme(namingSchemeType);

            // Excludes are parsed before the result is built, so an exception from a bad exclude
            // rule aborts the whole discovery config.
            MatchPointDiscoveryConfig result = new com.alvirel.ee.agent.appagent.services.transactionmonitor.config.transactiondefinition.AgentMatchPointDiscoveryConfig(enabled, scheme, getExcludes(discoveryElement), logger);
            DiscoveryNamingConfig namingConfig = new DiscoveryNamingConfig();
            namingConfig.setNamingSchemeType(namingSchemeType);

            result.setNamingConfig(namingConfig);

            // An empty or missing resolution attribute skips the setter, leaving whatever default
            // AgentMatchPointDiscoveryConfig holds.
            string discoveryResolution = discoveryElement.getAttribute(DISCOVERY_RESOLUTION);

            if (discoveryResolution != null && !"".Equals(discoveryResolution)) {
                result.setDiscoveryResolution(DiscoveryResolutionHelper.getEnumValue(discoveryResolution));
            }

            // The same property map goes to the result as is and to namingConfig as converted
            // name-value pairs, so both views carry identical naming properties.
            ADMap<string, string> properties = XMLParseUtility.getPropertiesForElementAsMap(namingElement, PROPERTY);

            result.setNamingSchemeProperties(properties);
            namingConfig.setProperties(NameValuePair.convertMap(properties));

            return result;
        }

        private ADHashSet<CustomMatchPointDefinition> getTransactionsForNode(Element element) {
            List<Element> siblings = XMLParseUtility.getListOfDirectSiblingsUnderWithName(element, TRANSACTION);
            ADHashSet<CustomMatchPointDefinition> transactions = new ADHashSet<CustomMatchPointDefinition>();
            // Each transaction is parsed on its own; one that throws is logged at warn level and
            // left out, while the others are still added.
            foreach (Element bt in siblings) {
                try {
                    transactions.add(getBusinessTransaction(bt));
                }
                catch (Exception e) {
                    logger.Warn(e, "Error parsing rule ");
                }
            }
            return transactions;
        }

        private CustomMatchPointDefinition getBusinessTransaction(Element txElement) {
            
            ADMap<string, string> attributesMap = XMLParseUtility.getAttributeMapForElement(txElement);
            string name = attributesMap.get(NAME);
            // The ID falls back to the default of 0 that is passed to safeParseInteger, so several
            // definitions may share ID 0.
            long id = StringOperations.safeParseInteger(attributesMap.get(ID), 0);

            // The rule's tag name comes from the match rule parser, so the same parser decides
            // both where the rule sits and how it is read; only the first matching child is used.
            Element matchTag = XMLParseUtility.getFirstDirectChildUnderWithName(txElement, matchRuleParser.getMatchRuleTagName());

            if (logger.IsTraceEnabled) logger.Trace($"Match rule being parsed from element{XMLWriter.safeGetStringRepresentationForElement(matchTag)}");

            var matchRule = getMatchRule(matchTag);

            if (logger.IsTraceEnabled) logger.Trace($"Match rule parsed from element{matchRule}");

            var customRule = new CustomMatchPointDefinition(name, matchRule);
            customRule.setId(id);
            return customRule;
        }

        private ExcludeRule[] getExcludes(Element element) {
            
            Element excludeElement = XMLParseUtility.getFirstDirectChildUnderWithName(element, EXCLUDES);
            if (excludeElement == null) {
                // An empty array, not null, signals that there are no excludes, so callers can
                // iterate the result without a null check.
                return new ExcludeRule[0];
            }

            List<Element> siblings = XMLParseUtility.getListOfDirectSiblingsUnderWithName(excludeElement, EXCLUDE);
            // The array has one slot per exclude element and is filled in document order; for
            // example, three exclude elements give slots 0, 1 and 2.
            ExcludeRule[] excludes = new ExcludeRule[siblings.Count];
            int index = 0;
            foreach (Element e in siblings) {

                Element matchTag = XMLParseUtility.getFirstDirectChildUnderWithName(e, matchRuleParser.getMatchRuleTagName());
                if (logger.IsDebugEnabled) logger.Debug($"Exclude element read{XMLWriter.safeGetStringRepresentationForElement(matchTag)}");

                var matchRule = getMatchRule(matchTag);
                if (logger.IsDebugEnabled) logger.Debug($"exclude rule parsed{matchRule}");
                
                // Each exclude rule is created with null as its first argument and carries only
                // the parsed match rule.
                excludes[index++] = new ExcludeRule(null, matchRule);
            }
            return excludes;
        }

        private IMatchPointRule getMatchRule(Element matchRuleElement) {
            return matchRuleParser.parseMatchRule(matchRuleElement);
        }
    }
}
