/*
 * Parses wcf-rule elements with the web-service rule parser, then adds WCF properties. The base
 * parse builds the rule from getMatchRule, and this override then reads any properties child into
 * the rule's name-value pairs.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.dotnet.wcf {

	using com.alvirel.org.w3c.dom;

	using DotNetEntryPointTagNames = com.alvirel.ee.transactiondefinition.config.xml.dotnet.DotNetEntryPointTagNames;
	using WebServiceMatchRuleParser = com.alvirel.ee.transactiondefinition.config.xml.webservices.WebServiceMatchRuleParser;
	using WCFMatchRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.wcf.WCFMatchRule;
	using WebServiceMatchRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.webservices.WebServiceMatchRule;
	using NameValuePair = com.alvirel.ee.controller.api.dto.NameValuePair;
	using com.alvirel.ee.util.csspecific.collections;
	using XMLParseUtility = com.alvirel.ee.util.xml.XMLParseUtility;

	internal class WCFMatchRuleParser : WebServiceMatchRuleParser {

		/// <summary>
		/// Holds the rule between parse and setRuleProperties, which reads it; parse must store it
		/// first.
		/// </summary>
		private WCFMatchRule matchRule;

		public override string getMatchRuleTagName() {
			return DotNetEntryPointTagNames.WCF_RULE;
		}

		// Returns the actual MatchRule object. Needs to be implemented by inheriting xml
		protected internal override WebServiceMatchRule getMatchRule() {
			return new WCFMatchRule() ;
		}

		public override WebServiceMatchRule parse(Element webServiceMatchRuleElement) {
			WebServiceMatchRule returnValue = base.parse(webServiceMatchRuleElement);
			// A null result or any other rule type skips the properties step and is returned
			// unchanged.
			if (returnValue is WCFMatchRule) {
				matchRule = (WCFMatchRule) returnValue;
				// multivalue
				setRuleProperties(webServiceMatchRuleElement);
			}
			return returnValue;
		}

		/// <summary>
		/// When the rule element has no direct properties child, the rule's properties are left as
		/// the base parse set them.
		/// </summary>
		private void setRuleProperties(Element matchRuleElement) {
			Element propertiesRootElement = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, PROPERTIES);
			if (propertiesRootElement != null) {
				ADMap<string, string> props = XMLParseUtility.getPropertiesForElementAsMap(propertiesRootElement, PROPERTY);
				matchRule.setRuleProperties(NameValuePair.convertMap(props));
			}
		}
	}
}
