/*
 * Defines the match-rule generator for ASP.NET rules. It reuses the servlet rule serialization
 * unchanged and differs from its base only in the XML tag name it reports.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.transactiondefinition.config.xml.http.servlet;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.transactiondefinition.config.xml.dotnet.asp
{
    internal class ASPDotNetMatchRuleGenerator : ServletMatchRuleGenerator
    {
        public override string getMatchRuleTagName()
        {
            return "asp-dotnet-rule";
        }

        public override Element addMatchRuleDetail(XMLWriter writer, Element servletRuleElement, IMatchPointRule rule)
        {
            return base.addMatchRuleDetail(writer, servletRuleElement, rule);
        }
    }
}
