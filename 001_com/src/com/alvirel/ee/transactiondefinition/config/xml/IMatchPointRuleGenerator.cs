using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.org.w3c.dom;


namespace com.alvirel.ee.transactiondefinition.config.xml
{

    /// <summary>
    /// Marker interface for the various agent-specific GenerateMatchPointRuleXML implementations. </summary>
    internal interface IMatchPointRuleGenerator
    {

        /// <returns> name of the XML tag (element) that represents the match rule type. </returns>
        string getMatchRuleTagName();


        /// <summary>
        /// Turns a match rule into an XML element whose tag is getMatchRuleTagName.
        /// </summary>
        Element toXML(IMatchPointRule servletRule);
    }
}
