/*
 * Asks the controller whether the system agent should register again. An outgoing instance posts
 * the account key to a path built from the machine ID. An instance built from the response reads
 * whether reregistration was requested and any move-node ticket the reply carries.
 */
namespace com.alvirel.ee.rest.controller.request
{
using System;
using ReregisterNodeTicket = com.alvirel.ee.controller.api.dto.ReregisterNodeTicket;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.csspecific.collections;


    /// <summary>
    /// Reregistration Request sent to the controller from the System Agent.
    /// </summary>
	public class SystemAgentReregistrationRequest : AStringControllerRequest, ISystemAgentReregistrationRequest
	{
        /// <summary>
        /// Hides the base helper with one shared by all instances of this class.
        /// </summary>
        private new static readonly ConnectionBackOffHelper BackOffHelper = new ConnectionBackOffHelper();
        private readonly bool _systemAgentReregistrationRequested;

        private readonly ReregisterNodeTicket _moveNodeTicket;

        public SystemAgentReregistrationRequest(AlviRel.Log.ILogger logger, AlviRel.Controller_api.Communication.Http.HttpCommunicator controller, string machineId, string accountKey) : base(controller, machineId, accountKey, null, "0", "controller/instance/" + machineId + "/systemagentreregistration", logger)
		{
		}

		/// <summary>
		/// Convert.ToBoolean throws FormatException for text other than true or false. A
		/// move-node-ticket element forces the requested flag to true even when
		/// system-agent-reregistration is false or missing. The ticket is built from that element's
		/// attributes; for example, a="1" b="2" give the map {a: 1, b: 2}.
		/// </summary>
		public SystemAgentReregistrationRequest(IHttpExecutionResponse resp, AlviRel.Log.ILogger logger) : base(resp.getResponseBody(), logger)
		{
			System.Xml.XmlNode node = Payload.SelectSingleNode("/request/system-agent-reregistration");
			if (node != null)
			{
				_systemAgentReregistrationRequested = Convert.ToBoolean(node.InnerText);
			}

			System.Xml.XmlNode nodeResponse = Payload.SelectSingleNode("/request/move-node-ticket");

			if (nodeResponse != null)
			{
				_systemAgentReregistrationRequested = true;
				ADMap<string, string> moveNodeTicketMap = new ADHashMap<string, string>();
				System.Xml.XmlAttributeCollection nodeTicketAttrCol = nodeResponse.Attributes;
				if (nodeTicketAttrCol != null)
				{
					for (int i = 0;i < nodeTicketAttrCol.Count;i++)
					{
						moveNodeTicketMap.put(nodeTicketAttrCol.Item(i).Name, nodeTicketAttrCol.Item(i).Value);
					}
				}
				_moveNodeTicket = new ReregisterNodeTicket(moveNodeTicketMap);
			}
		}

		/// <summary>
		/// The body carries only the account key; the machine ID travels in the request path.
		/// </summary>
		protected override void preparePayload()
		{
			Payload = new System.Xml.XmlDocument();
			Payload.XmlResolver = null;
			System.Xml.XmlElement root = Payload.CreateElement("request");
			Payload.AppendChild(root);

			System.Xml.XmlElement accountKeyElement = Payload.CreateElement("account-key");
			accountKeyElement.AppendChild(Payload.CreateTextNode(AccountKey));
			root.AppendChild(accountKeyElement);
		}

		public bool isSystemAgentReregistrationRequested()
		{
			return _systemAgentReregistrationRequested;
		}

		public ReregisterNodeTicket getReregisterNodeTicket()
		{
			return _moveNodeTicket;
		}

		protected override bool isRequestOverConnectionLimit(int errorCount)
		{
			return BackOffHelper.isRequestOverConnectionLimit(errorCount);
		}

	}

}
