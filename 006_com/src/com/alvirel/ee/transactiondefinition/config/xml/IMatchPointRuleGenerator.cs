/*
 * Turns a match point rule into an XML DOM element and reports the tag name it uses.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml
{
	using IMatchPointRule = alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.IMatchPointRule;

	internal interface IMatchPointRuleGenerator
	{
		string getMatchRuleTagName();

		org.w3c.dom.Element toXML(IMatchPointRule servletRule);
	}
}
