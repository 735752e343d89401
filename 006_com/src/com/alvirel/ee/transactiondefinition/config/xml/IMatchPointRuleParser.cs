/*
 * Parses an XML DOM element into a match point rule and reports the tag name it handles.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml
{
	public interface IMatchPointRuleParser
	{
		string getMatchRuleTagName();

		alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.IMatchPointRule parseMatchRule(org.w3c.dom.Element matchRuleElement);
	}
}
