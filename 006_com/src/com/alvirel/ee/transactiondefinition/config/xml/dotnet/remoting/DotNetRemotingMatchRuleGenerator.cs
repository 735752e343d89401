/*
 * Adapts the POJO rule generator and parser to .NET remoting rules. Both override the element name
 * to dotnet-remoting-rule. The parser also builds a DotNetRemotingMatchRule from the class match
 * type, class match and method matches given by the base parser.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.dotnet.remoting {

	using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
	using DotNetEntryPointTagNames = com.alvirel.ee.transactiondefinition.config.xml.dotnet.DotNetEntryPointTagNames;
	using POJOMatchRuleGenerator = com.alvirel.ee.transactiondefinition.config.xml.pojo.POJOMatchRuleGenerator;
	using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.remoting;
	using POJOMatchRuleParser = com.alvirel.ee.transactiondefinition.config.xml.pojo.POJOMatchRuleParser;
	using POJOMatchType = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.POJOMatchType;
	using POJOMatchRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.POJOMatchRule;

	internal class DotNetRemotingMatchRuleGenerator : POJOMatchRuleGenerator {

		public override string getMatchRuleTagName() {
			return DotNetEntryPointTagNames.DOTNET_REMOTING_RULE;
		}
	}


	internal class DotNetRemotingMatchRuleParser : POJOMatchRuleParser {


		public override string getMatchRuleTagName() {
			return DotNetEntryPointTagNames.DOTNET_REMOTING_RULE;
		}

		// Returns the actual MatchRule object. Needs to be implemented by inheriting xml
		protected internal override POJOMatchRule getMatchRule(POJOMatchType? matchClassType, StringMatch classMatch, StringMatch[] methodMatch) {
			// Passes the three inputs straight to the remoting rule's constructor, so a null match
			// type stays null.
			return new DotNetRemotingMatchRule(matchClassType, classMatch, methodMatch);
		}
	}
}
