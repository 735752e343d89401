/*
 * Fills in the web-service part of a match rule element. The base toXML writes the common rule
 * fields, then calls addMatchRuleDetail here. That method appends up to five optional children:
 * web service name, port, operation name, transport URL and endpoint interface. Each child carries
 * the attributes that ParserUtil.getAttributesFor derives from that part's StringMatch.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.webservices
{
    using com.alvirel.ee.util.xml;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.webservices;
    using com.alvirel.org.w3c.dom;
    using com.alvirel.ee.transactiondefinition.config.xml;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;


    internal class WebServiceMatchRuleGenerator : AMatchRuleGenerator
    {

        public override string getMatchRuleTagName()
        {
            // The same string as WebServiceEntryPointTagNames.WEB_SERVICE_RULE, written out here
            // as a literal.
            return "web-service-rule";
        }

        public override Element addMatchRuleDetail(XMLWriter writer, Element webServiceElement, IMatchPointRule rule)
        {
            // The cast throws InvalidCastException for any rule that is not a WebServiceMatchRule.
            WebServiceMatchRule serviceConfig = (WebServiceMatchRule)rule;
            // A null part is skipped, so a rule with only an operation name yields a single
            // operation-name child.
            if (serviceConfig.getWebServiceName() != null)
            {
                writer.addTextNode(webServiceElement, WebServiceEntryPointTagNames.WEB_SERVICE_NAME, ParserUtil.getAttributesFor(serviceConfig.getWebServiceName()));
            }
            if (serviceConfig.getWebServicePort() != null)
            {
                writer.addTextNode(webServiceElement, WebServiceEntryPointTagNames.WEB_SERVICE_PORT, ParserUtil.getAttributesFor(serviceConfig.getWebServicePort()));
            }
            if (serviceConfig.getOperationName() != null)
            {
                writer.addTextNode(webServiceElement, WebServiceEntryPointTagNames.OPERATION_NAME, ParserUtil.getAttributesFor(serviceConfig.getOperationName()));
            }
            if (serviceConfig.getTransportURL() != null)
            {
                writer.addTextNode(webServiceElement, WebServiceEntryPointTagNames.TRANSPORT_URL, ParserUtil.getAttributesFor(serviceConfig.getTransportURL()));
            }
            if (serviceConfig.getEndPointInterface() != null)
            {
                writer.addTextNode(webServiceElement, WebServiceEntryPointTagNames.ENDPOINT_INTERFACE, ParserUtil.getAttributesFor(serviceConfig.getEndPointInterface()));
            }

            return webServiceElement;
        }
    }
}
