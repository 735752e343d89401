using System;
using System.Collections.Generic;
using System.Xml;

using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.xml;
using AlviRel.Log;
using AlviRel.Controller_api.Communication.Http;

namespace com.ralbevel.ee.rest.controller.request
{
    // -------------------------------------------------------------------------

    /// <summary>
    /// <para>Description: MetricRegistrationRequest provides methods to register and
    /// unregister metrics with controller and get registered metrics from a
    /// MetricRegistration response.</para>
    /// </summary>
    class MetricRegistrationRequest : AStringControllerRequest, IMetricRegistrationRequest
    {
        public bool isContextualLoggingEnabled()
        {
            return false;
        }

        private String _nodeId;

        // -------------------------------------------------------------------------

        /// <summary>
        /// This constructor is useful when application agent wants to submit a request
        /// to check whether list of metricids were unregistered by the controller.
        /// Agent or developer admin will then be able to build a
        /// new payload to contain the list of metric names to be registered with
        /// the controller.
        /// </summary>
        ///<param name="controller"> controller object corresponding to controller</param>
        ///<param name="machineId"> machine Id</param>
        ///<param name="nodeIdString"> NodeIdentifier used to further identify the details of
        ///the node</param>
        /// <param name="logger">logger object</param>
        public MetricRegistrationRequest(
            ILogger logger,
            HttpCommunicator controller,
            String machineId,
            String accountKey,
            String nodeIdString,
            String applicationId
        ) : base(controller,
            machineId,
            accountKey,
            nodeIdString,
            applicationId,
            "controller/instance/" + machineId + "/metricregistration", logger)
        {

        }

        ///<param name="payload"> payload corresponding to a specific metric
        /// containing the following attributes: name and the type
        /// (character, non-empty). For instance, attributes "Load" and "Per
        /// Minute Values" respectively.</param>
        /// <param name="logger">logger object</param>
        public MetricRegistrationRequest(String payload, ILogger logger) : base(payload, logger)
        {
        }

        /// <summary>
        /// Internal method to fetch the value of NodeId
        /// param: - none
        /// return: - long, value of NodeID, or -1 if it has not been set
        /// </summary>
        public long getComponentNodeId()
        {
            // Returns -1 when no node id was set; a set value that is not a number makes Convert
            // throw here instead of falling back.
            return _nodeId == null ? -1 : System.Convert.ToInt64(_nodeId);
        }

        /// <summary>
        /// Internal method to set the value of node id
        /// param: string, value of node id
        /// return: void
        /// </summary>
        public virtual void setComponentNodeId(String nodeId)
        {
            this._nodeId = nodeId;
        }

        /// <summary>Internal method to create the payload for metric registration
        /// request, by passing the metric list which has to be registered or
        /// unregistered, as specified by the request uri.
        /// param: ICollection<RawMetricIdentifier> Metric list of metric names to be
        /// unregistered and its corresponding types
        /// param: AgentType Agent type of this JVM agent. This can be "app", "machine", "ejb",
        /// "db" or "lightweight".
        /// return: void
        /// </summary>
        public virtual void setUnregisteredMetrics(IList<RawMetricIdentifier> metricList, AgentType? agentType)
        {
            // Each call replaces the whole payload, so metrics from an earlier call are dropped.
            this.Payload = new XmlDocument();
            // Clearing the resolver keeps the document from fetching external entities or DTDs.
            this.Payload.XmlResolver = null;

            XmlElement request = this.Payload.CreateElement("request");
            this.Payload.AppendChild(request);

            // Set node-id to identify the component node
            XmlElement nodeIdNode = this.Payload.CreateElement("node-id");
            // node-id, agent-type and account-key come before every metric element, so the request
            // header precedes the list.
            nodeIdNode.AppendChild(this.Payload.CreateTextNode(NodeIdString));
            request.AppendChild(nodeIdNode);

            XmlElement agentTypeNode = this.Payload.CreateElement("agent-type");
            // A null agentType turns into an empty string, leaving the agent-type element empty
            // rather than being left out.
            agentTypeNode.AppendChild(this.Payload.CreateTextNode(agentType.ToString()));
            request.AppendChild(agentTypeNode);

            XmlElement accountKeyNode = this.Payload.CreateElement("account-key");
            accountKeyNode.AppendChild(this.Payload.CreateTextNode(AccountKey));
            request.AppendChild(accountKeyNode);
            // An empty list still yields a request that carries only the header elements.
            foreach (RawMetricIdentifier rawMetricIdentifier in metricList)
            {
                // Add metric.
                XmlElement metricNode = this.Payload.CreateElement("metric");

                // Set time rollup type.
                XmlAttribute timeRollupTypeNode = this.Payload.CreateAttribute("time-rollup-type");
                // Each attribute is the enum or string value as given; names are not escaped here,
                // and readers of the response unescape them.
                timeRollupTypeNode.Value = rawMetricIdentifier.getTimeRollupType().ToString();
                metricNode.Attributes.Append(timeRollupTypeNode);

                // Set name.
                XmlAttribute nameNode = this.Payload.CreateAttribute("name");
                nameNode.Value = rawMetricIdentifier.getName();
                metricNode.Attributes.Append(nameNode);

                // Set hole fill type.
                XmlAttribute holeFillNode = this.Payload.CreateAttribute("hole-fill-type");
                holeFillNode.Value = rawMetricIdentifier.getHoleType().ToString();
                metricNode.Attributes.Append(holeFillNode);

                // Set cluster rollup type.
                XmlAttribute clusterRollupTypeNode = this.Payload.CreateAttribute("cluster-rollup-type");
                clusterRollupTypeNode.Value = rawMetricIdentifier.getClusterRollupType().ToString();
                metricNode.Attributes.Append(clusterRollupTypeNode);

                request.AppendChild(metricNode);
            }
        }

        /// <summary>Internal method to get the list of metrics that have been
        /// registered with the controller after a success Metric Registration request,
        /// as specified by the request uri.
        /// param: - none
        /// return: map of registered metric names to their ids
        /// </summary>
        public virtual ADMap<string, string> getRegisteredMetrics()
        {
            ADHashMap<string, string> registeredMetricsList = new ADHashMap<string, string>();
            // The controller's reply is read back out of the same payload, as metric elements with
            // name and id attributes.
            XmlNodeList metricNodes = this.Payload.SelectNodes("/request/metric");
            if (metricNodes == null) return registeredMetricsList;
            foreach (XmlNode m in metricNodes)
            {
                if (m != null && m.Attributes != null)
                {
                    // A metric element with no name or id attribute throws here; a repeated name
                    // keeps the last id read.
                    registeredMetricsList[EscapeUtility.XML.unescape(m.Attributes["name"].Value)] = m.Attributes["id"].Value;
                }
            }
            return registeredMetricsList;
        }

        // -------------------------------------------------------------------------

        public int getExecutionCode()
        {
            XmlNode codeNode = Payload.SelectSingleNode("/request/response-code");
            // A missing response-code reads as 0, and text that does not parse also falls back to
            // 0.
            if (codeNode == null) return 0;
            return StringOperations.safeParseInteger(codeNode.InnerText, 0);
        }

        // -------------------------------------------------------------------------

        public string getExecutionOutput()
        {
            XmlNode outputNode = Payload.SelectSingleNode("/request/execution-output");
            // Null means the response carried no execution-output element; an empty element
            // returns an empty string.
            if (outputNode == null) return null;
            return outputNode.InnerText;
        }

        // -------------------------------------------------------------------------

        public ADHashSet<string> getInvalidMetrics()
        {
            ADHashSet<string> invalidMetrics = new ADHashSet<string>();
            XmlNodeList metricNodes = Payload.SelectNodes("/request/invalid-metric");
            if (metricNodes == null) return invalidMetrics;
            foreach (XmlNode m in metricNodes)
            {
                if (m != null && m.Attributes != null)
                {
                    // Names go into a set, so an invalid metric listed twice shows up once.
                    invalidMetrics.add(EscapeUtility.XML.unescape(m.Attributes["name"].Value));
                }
            }
            return invalidMetrics;
        }

        // -------------------------------------------------------------------------

        override protected void LogUriAndPayload(Uri uri)
        {
            this.Log.Info($"URL = {uri}");
            string payloadXml = this.Payload.OuterXml;
            if (!string.IsNullOrEmpty(AccountKey))
                payloadXml = payloadXml.Replace(AccountKey, "****");
            this.Log.Info($"Payload = {payloadXml}");
        }

    }

}
