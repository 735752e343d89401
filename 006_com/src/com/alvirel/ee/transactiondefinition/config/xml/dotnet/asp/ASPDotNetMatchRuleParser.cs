namespace com.alvirel.ee.transactiondefinition.config.xml.dotnet.asp {

	using ASPDotNetMatchRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.asp.ASPDotNetMatchRule;
	using DotNetEntryPointTagNames = com.alvirel.ee.transactiondefinition.config.xml.dotnet.DotNetEntryPointTagNames;
	using ServletMatchRuleParser = com.alvirel.ee.transactiondefinition.config.xml.http.servlet.ServletMatchRuleParser;
	using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;

	/// <summary>
	/// ASPDotNetMatchRuleParser Returns ASPDotNetMatchRule from an xml element config
	/// </summary>
	internal class ASPDotNetMatchRuleParser : ServletMatchRuleParser {

		// Returns the actual MatchRule object. Needs to be implemented by inheriting xml
		protected internal override ServletMatchRule getMatchRule() {
			// The base parser fills in this empty rule, so it must be a ServletMatchRule subtype.
			return new ASPDotNetMatchRule();
		}

		public override string getMatchRuleTagName() {
			return DotNetEntryPointTagNames.ASP_DOTNET_RULE;
		}
	}
}
