/*
 * Holds the criteria for matching a web service call: string patterns for the service name, port,
 * operation, transport URL and endpoint interface, plus XPath expression settings. Each criterion
 * is a separate field that may be null and is set through its own setter. The class overrides no
 * equality, so two rules are equal only when they are the same object.
 */
using System.Text;

namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.webservices
{

	using XPathExpressionConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.XPathExpressionConfig;

	public class WebServiceMatchRule : IMatchPointRule
	{

		private const long serialVersionUID = -1122473851996748586L;

		private StringMatch webServiceName;

		private StringMatch webServicePort;

		private StringMatch operationName;

		private StringMatch transportURL;

		private StringMatch endPointInterface;

        /// <summary>
        /// Stored and returned as the same array reference, with no copy in either direction.
        /// </summary>
        private XPathExpressionConfig[] xpathExpressionConfig;

        public WebServiceMatchRule()
        {
        }


		public virtual StringMatch getWebServiceName()
		{
			return webServiceName;
		}

		public virtual void setWebServiceName(StringMatch webServiceNameData)
		{
			this.webServiceName = webServiceNameData;
		}

		public virtual StringMatch getWebServicePort()
		{
			return webServicePort;
		}

		public virtual void setWebServicePort(StringMatch webServicePortData)
		{
			this.webServicePort = webServicePortData;
		}

		public virtual StringMatch getOperationName()
		{
			return operationName;
		}

		public virtual void setOperationName(StringMatch operationNameData)
		{
			this.operationName = operationNameData;
		}

		public virtual StringMatch getTransportURL()
		{
			return transportURL;
		}

		public virtual void setTransportURL(StringMatch transportURLData)
		{
			this.transportURL = transportURLData;
		}

		public virtual StringMatch getEndPointInterface()
		{
			return endPointInterface;
		}

		public virtual void setEndPointInterface(StringMatch endPointInterfaceData)
		{
			this.endPointInterface = endPointInterfaceData;
		}

		public virtual XPathExpressionConfig[] getXpathExpressionConfig()
		{
			return xpathExpressionConfig;
		}

		public virtual void setXpathExpressionConfig(XPathExpressionConfig[] xpathExpressionConfig)
		{
			this.xpathExpressionConfig = xpathExpressionConfig;
		}

		/// <summary>
		/// to string </summary>
		public override string ToString()
		{
			// Only the name, port and operation are printed; the transport URL, endpoint interface
			// and XPath settings are left out. The segments follow one another with no separator,
			// as in "Webservice Name [a]Webservice Port [b]Webservice Operation Name [c]", and a
			// null field prints as empty brackets.
			StringBuilder builder = new StringBuilder();

			builder.Append("Webservice Name [").Append(webServiceName).Append("]");
			builder.Append("Webservice Port [").Append(webServicePort).Append("]");
			builder.Append("Webservice Operation Name [").Append(operationName).Append("]");

			return builder.ToString();
		}
	}

}
