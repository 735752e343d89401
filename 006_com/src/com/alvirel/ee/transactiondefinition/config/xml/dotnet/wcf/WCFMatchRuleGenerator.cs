/*
 * Reuses the web-service rule generator for WCF, changing only the element name to wcf-rule.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.dotnet.wcf {

	using WebServiceMatchRuleGenerator = com.alvirel.ee.transactiondefinition.config.xml.webservices.WebServiceMatchRuleGenerator;
	using DotNetEntryPointTagNames = com.alvirel.ee.transactiondefinition.config.xml.dotnet.DotNetEntryPointTagNames;

	internal class WCFMatchRuleGenerator : WebServiceMatchRuleGenerator {

		public override string getMatchRuleTagName() {
			return DotNetEntryPointTagNames.WCF_RULE;
		}
	}
}
