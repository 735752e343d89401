/*
 * Reuses the message-rule generator for .NET incoming-message rules, overriding only the element
 * name it writes.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.dotnet.jms {

	using DotNetEntryPointTagNames = com.alvirel.ee.transactiondefinition.config.xml.dotnet.DotNetEntryPointTagNames;
	using MessageMatchRuleGenerator = com.alvirel.ee.transactiondefinition.config.xml.jms.MessageMatchRuleGenerator;

	internal class DotNetMessageMatchRuleGenerator : MessageMatchRuleGenerator {

		public override string getMatchRuleTagName() {
			return DotNetEntryPointTagNames.DOTNET_INCOMING_MESSAGE_RULE;
		}

	}

}
