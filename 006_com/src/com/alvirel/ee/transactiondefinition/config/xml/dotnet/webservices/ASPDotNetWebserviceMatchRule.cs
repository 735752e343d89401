/*
 * Adapts the web-service rule generator and parser to ASP.NET web services. Both use
 * asp-dotnet-web-service-entry-points as their element name, and the parser creates an
 * ASPDotNetWebServiceMatchRule for the base parse to use.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.dotnet.webservices {

	using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.webservices;
	using WebServiceMatchRuleGenerator = com.alvirel.ee.transactiondefinition.config.xml.webservices.WebServiceMatchRuleGenerator;
	using DotNetEntryPointTagNames = com.alvirel.ee.transactiondefinition.config.xml.dotnet.DotNetEntryPointTagNames;
	using WebServiceMatchRuleParser = com.alvirel.ee.transactiondefinition.config.xml.webservices.WebServiceMatchRuleParser;
	using WebServiceMatchRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.webservices.WebServiceMatchRule;

	internal class ASPDotNetWebserviceMatchRuleGenerator : WebServiceMatchRuleGenerator {

		public override string getMatchRuleTagName() {
			return DotNetEntryPointTagNames.ASP_DOTNET_WEBSERVICE_ENTRY_POINTS;
		}
	}

	internal class ASPDotNetWebserviceMatchRuleParser : WebServiceMatchRuleParser {

		public override string getMatchRuleTagName() {
			return DotNetEntryPointTagNames.ASP_DOTNET_WEBSERVICE_ENTRY_POINTS;
		}

		// Returns the actual MatchRule object. Needs to be implemented by inheriting xml
		protected internal override WebServiceMatchRule getMatchRule() {
			// Only the created rule type differs from the base web-service parser.
			return new ASPDotNetWebServiceMatchRule();
		}
	}
}
