/*
 * Adapts the POJO rule generator and parser to POCO rules. Both override the element name to
 * poco-rule. The parser also builds a POCOMatchRule from the class match type, class match and
 * method matches given by the base parser.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.dotnet.poco {

	using POCOMatchRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.dotnet.poco.POCOMatchRule;
	using DotNetEntryPointTagNames = com.alvirel.ee.transactiondefinition.config.xml.dotnet.DotNetEntryPointTagNames;
	using POJOMatchRuleGenerator = com.alvirel.ee.transactiondefinition.config.xml.pojo.POJOMatchRuleGenerator;
	using POJOMatchRuleParser = com.alvirel.ee.transactiondefinition.config.xml.pojo.POJOMatchRuleParser;
	using POJOMatchRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.POJOMatchRule;
	using POJOMatchType = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo.POJOMatchType;
	using StringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;

	internal class POCOMatchRuleGenerator : POJOMatchRuleGenerator {
		public override string getMatchRuleTagName() {
			return DotNetEntryPointTagNames.POCO_RULE;
		}
	}


	internal class POCOMatchRuleParser : POJOMatchRuleParser {


		public override string getMatchRuleTagName() {
			return DotNetEntryPointTagNames.POCO_RULE;
		}

		// Returns the actual MatchRule object. Needs to be implemented by inheriting xml
		protected internal override POJOMatchRule getMatchRule(POJOMatchType? matchClassType, StringMatch classMatch, StringMatch[] methodMatch) {
			// Passes the three inputs straight to the POCO constructor, so a null match type stays
			// null.
			return new POCOMatchRule(matchClassType, classMatch, methodMatch);
		}
	}
}
