using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.transactiondefinition.config.xml
{



    /// <summary>
    /// Marker interface for the various agent-specific MatchPointRuleParser
    /// implementations.
    /// </summary>
    public interface IMatchPointRuleParser
    {

        /// <summary>
        /// Tag name that selects this parser.
        /// </summary>
        string getMatchRuleTagName();


        /// <summary>
        /// Builds a match rule from an XML element with this tag.
        /// </summary>
        IMatchPointRule parseMatchRule(Element matchRuleElement);

    }

}
