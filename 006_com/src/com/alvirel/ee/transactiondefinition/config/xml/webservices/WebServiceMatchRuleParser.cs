/*
 * Reads a web-service-rule element into a WebServiceMatchRule. One field holds the rule being
 * filled, and the private setters write into it. parseMatchRule creates a fresh rule and runs
 * parseCommon on it, then parse copies up to five optional child elements into it as StringMatch
 * values. Because the rule lives in a field, calls to parse on the same instance write into that
 * same object until parseMatchRule replaces it.
 */
namespace com.alvirel.ee.transactiondefinition.config.xml.webservices
{

	using IMatchPointRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.IMatchPointRule;
	using StringMatch = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch;
	using WebServiceMatchRule = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.webservices.WebServiceMatchRule;
	using Element = com.alvirel.org.w3c.dom.Element;
	using XMLParseUtility = com.alvirel.ee.util.xml.XMLParseUtility;

	internal class WebServiceMatchRuleParser : AMatchRuleParser, IMatchPointRuleParser
	{
		/// <summary>
		/// Holds the rule that parse and the setters write into. It is replaced on each
		/// parseMatchRule call.
		/// </summary>
		private WebServiceMatchRule webServiceMatchRule;

		public WebServiceMatchRuleParser()
		{
			// Creates the rule up front so that parse works even if it is called before
			// parseMatchRule.
			webServiceMatchRule = getMatchRule();
		}

		public virtual string getMatchRuleTagName()
		{
			return "web-service-rule";
		}

		public virtual IMatchPointRule parseMatchRule(Element matchRuleElement)
		{
			// A fresh rule is created for each call, so a rule returned earlier is not changed by
			// later parsing.
			webServiceMatchRule = getMatchRule();
			parseCommon(matchRuleElement, webServiceMatchRule);
			// parse returns the same object that parseCommon just filled.
			return parse(matchRuleElement);
		}

		protected internal virtual WebServiceMatchRule getMatchRule()
		{
			return new WebServiceMatchRule();
		}

		public virtual WebServiceMatchRule parse(Element webServiceMatchRuleElement)
		{
			// The five setters are independent; each reads one child element and skips it when
			// absent.
			setWebServiceName(webServiceMatchRuleElement);
			setWebServicePort(webServiceMatchRuleElement);
			setOperationName(webServiceMatchRuleElement);
			setTransportURL(webServiceMatchRuleElement);
			setEndpointInterface(webServiceMatchRuleElement);
			return webServiceMatchRule;
		}

		private void setWebServiceName(Element matchRuleElement)
		{
			// Only the first direct child with this name is read; without it, the rule's web
			// service name is left unset.
			Element webServiceNameElement = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, "web-service-name");
			if (webServiceNameElement != null)
			{
				StringMatch webServiceNameMatch = ParserUtil.convertNode(webServiceNameElement);
				webServiceMatchRule.setWebServiceName(webServiceNameMatch);
			}
		}

		private void setWebServicePort(Element matchRuleElement)
		{
			// Works like setWebServiceName, for the web-service-port child.
			Element webServicePortElement = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, "web-service-port");
			if (webServicePortElement != null)
			{
				StringMatch webServicePortMatch = ParserUtil.convertNode(webServicePortElement);
				webServiceMatchRule.setWebServicePort(webServicePortMatch);
			}
		}

		private void setOperationName(Element matchRuleElement)
		{
			// Works like setWebServiceName, for the operation-name child.
			Element operationElement = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, "operation-name");
			if (operationElement != null)
			{
				StringMatch operationMatch = ParserUtil.convertNode(operationElement);
				webServiceMatchRule.setOperationName(operationMatch);
			}
		}

		private void setTransportURL(Element matchRuleElement)
		{
			// Works like setWebServiceName, for the transport-url child.
			Element transportURLElement = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, "transport-url");
			if (transportURLElement != null)
			{
				StringMatch transportURLMatch = ParserUtil.convertNode(transportURLElement);
				webServiceMatchRule.setTransportURL(transportURLMatch);
			}
		}

		private void setEndpointInterface(Element matchRuleElement)
		{
			// The endpoint-interface child is stored through setEndPointInterface.
			Element endpointInterfaceElement = XMLParseUtility.getFirstDirectChildUnderWithName(matchRuleElement, "endpoint-interface");
			if (endpointInterfaceElement != null)
			{
				StringMatch endpointInterfaceMatch = ParserUtil.convertNode(endpointInterfaceElement);
				webServiceMatchRule.setEndPointInterface(endpointInterfaceMatch);
			}
		}

	}
}
