/*
 * Parses .NET incoming-message rules with the shared message-rule parser, overriding the element
 * name it reads and the rule object it creates.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.dotnet.jms {

	using DotNetEntryPointTagNames = com.alvirel.ee.transactiondefinition.config.xml.dotnet.DotNetEntryPointTagNames;
	using MessageMatchRuleParser = com.alvirel.ee.transactiondefinition.config.xml.jms.MessageMatchRuleParser;
	using MessageMatchRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.jms.MessageMatchRule;

	internal class DotNetMessageMatchRuleParser : MessageMatchRuleParser {

		public override string getMatchRuleTagName() {
			return DotNetEntryPointTagNames.DOTNET_INCOMING_MESSAGE_RULE;
		}

		// Returns the actual MatchRule object. Needs to be implemented by inheriting xml
		protected internal override MessageMatchRule getMatchRule() {
			// Returns the .NET subtype, so rules parsed from this tag keep that type while being
			// handled as MessageMatchRule.
			return new com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.jms.DotNetMessageMatchRule();
		}
	}

}
