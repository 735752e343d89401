/*
 * Queries and updates an AlviRel controller over its REST interface. Each public operation
 * validates the AgentConfiguration, builds a URL under BaseUrl/rest/applications, runs the HTTP
 * exchange through RESTstringCommunicator and turns the XML reply into a list, or the outcome into
 * an OperationResult. Reads go through RequestData, which sends an empty body so the base
 * communicator issues a GET; writes go through SendData with an XML body, which becomes a POST.
 * Argument errors throw, while network, HTTP and XML errors are logged and returned as failed
 * results. The only shared state is the lazily created logger; TLS 1.2 may be enabled process-wide
 * before each request.
 */
using System;
using System.Collections.Generic;
using AlviRel.Agent.Galvovo.Model;
using AlviRel.Infrastructure.Common;
using AlviRel.Infrastructure.Common.Collections;
using AlviRel.Infrastructure.Common.Logging;
using AlviRel.Properties;
using System.Linq;

namespace AlviRel.Agent.Galvovo.ControllerCommunication
{
    /// <summary>
    /// Defines a class which manages all data communication with the AlviRel controller instance.
    /// </summary>
    public static class ControllerCommunicationManager
    {
        #region Members

        /// <summary>
        /// Used as the class label in the ArgumentException messages raised by GetValueOfChildNode.
        /// </summary>
        private const string ClassName = "Backend";
        /// <summary>
        /// Backing field for Logger; stays null until the property is first read.
        /// </summary>
        private static Logger _logger = null;
        private static Logger Logger
        {
            // The logger is built on first access and the same instance is returned on every later
            // access.
            get { return _logger ?? (_logger = new Logger("AlviRel.Galvovo.AgentConfiguration", "CommandLineConfiguration")); }
        }

        #endregion


        #region Operations

        /// <summary>
        /// Method which checks whether URL's for communication with AlviRel controller are valid.
        /// </summary>
        /// <param name="agentConfiguration">An instance of <code>agentConfiguration</code> is required for checking whether communication
        /// with AlviRel controller is possible. If the instance is <code>null</code> an <code>ArgumenException</code> is raised.</param>
        /// <param name="isPing">Flag to bypass extraction of application list from response.</param>
        /// <returns>Returns an OperationResult-object. If operation was successful <code>isSuccessful</code> is set to <code>true</code>
        /// else <code>errorMessage</code> will contain detailed information about why the operation failed.</returns>
        public static OperationResult IsCommunicating(AgentConfiguration agentConfiguration, bool isPing = true)
        {
            // Pings by default: the applications request is made but its body is not parsed, so
            // success only means the configuration was valid and the HTTP exchange completed
            // without throwing. The out list is discarded.
            var operationResult = GetApplicationList(agentConfiguration, out _, isPing);

            // A null or invalid configuration never reaches this point, because GetApplicationList
            // throws ArgumentException for it and that exception propagates out of
            // IsCommunicating.
            if (operationResult)
            {
                Logger.LogInformation(Properties.LoggingResources.ResourceManager, "ControllerCommunicationManager_IsCommunicatingSuccessfully", agentConfiguration.BaseUrl);
            }
            else
            {
                // The result text is logged alongside the URL so the log shows why the controller
                // could not be reached.
                Logger.LogError(Properties.LoggingResources.ResourceManager, "ControllerCommunicationManager_IsCommunicatingFailed", agentConfiguration.BaseUrl, operationResult.ToString());
            }

            return operationResult;
        }

        /// <summary>
        /// Method for querying a list of application names of all applications registered in referenced AlviRel controller.
        /// </summary>
        /// <param name="agentConfiguration">An instance of <code>agentConfiguration</code> is required for checking whether communication
        /// with AlviRel controller is possible. If the instance is <code>null</code> an <code>ArgumenException</code> is raised.</param>
        /// <param name="applications">Reference parameter which contains a list of names of all applications registered for querying
        /// AlviRel-Controller via REST. Each entry corresponds to <code>name</code>.</param>
        /// <param name="isPing">Flag to bypass extraction of application list from response.</param>
        /// <returns>Returns an OperationResult-object. If operation was successful <code>isSuccessful</code> is set to <code>true</code>
        /// else <code>errorMessage</code> will contain detailed information about why the operation failed.</returns>
        public static OperationResult GetApplicationList(AgentConfiguration agentConfiguration, out IList<string> applications, bool isPing = false)
        {
            // Assigned first so the out parameter is null on every failure path, including the
            // ones that throw.
            applications = null;

            // A null configuration is a caller error and throws before any request is made.
            if (agentConfiguration == null)
            {
                throw new ArgumentException(Resources.ControllerCommunicationManager_GetApplicationListControllerAddressNull);
            }

            var isValidConfigurationForCommunicationResult = agentConfiguration.IsValidConfigurationForCommunication();
            // On success the validation result itself becomes the return value; it is replaced
            // only when the request or the parsing throws.
            var operationResult = isValidConfigurationForCommunicationResult as OperationResult;
            // An invalid configuration is thrown rather than returned here, unlike
            // CreateTierForApplication, which returns it.
            if (!isValidConfigurationForCommunicationResult)
            {
                throw new ArgumentException(string.Format(Resources.ControllerCommunicationManager_GetApplicationListInvalidControllerConfiguration, operationResult));
            }

            try
            {
                var requestedApplicationsUrl = CreateRequestApplicationsUrl(agentConfiguration);
                // RequestData performs a GET; a non-success HTTP status surfaces as a WebException
                // from GetResponse and lands in the catch below.
                var requestedData = RequestData(agentConfiguration, requestedApplicationsUrl);

                // With isPing the response is fetched but left unparsed, so applications stays
                // null even on success.
                if (!isPing)
                    applications = ExtractApplicationDetailsFromResponse(requestedData);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                // Any exception, including an XmlException from a malformed body or a failed proxy
                // port conversion, is logged and turned into a failed result carrying its message;
                // applications stays null because the assignment above was not reached.
                operationResult = new SimpleOperationResult(string.Format(Resources.General_ControllerCommunicationFailed, e.Message));
            }

            return operationResult;
        }

        /// <summary>
        /// Method requesting a list of tier names for a given application <code>applicationName</code>.
        /// </summary>
        /// <param name="applicationName">The application for which all Tiers should be retrieved from AlviRel controller.</param>
        /// <param name="agentConfiguration"></param>
        /// <param name="tiers">Reference parameter which contains a list of tier names of all tiers of the given application <code>applicationName</code>.</param>
        /// <returns>Returns an OperationResult describing the result of the method and whether it was successful or not.</returns>
        public static ExtendedOperationResult GetTierListForAppplication(string applicationName, AgentConfiguration agentConfiguration, out NameSearchableItemList<Tier> tiers)
        {
            // Unlike the other operations, this one collects problems on an
            // ExtendedOperationResult instead of returning the validation result.
            var operationResult = new ExtendedOperationResult();
            
            tiers = null;
            
            if (agentConfiguration == null)
            {
                throw new ArgumentException(Resources.ControllerCommunicationManager_GetApplicationListControllerAddressNull);
            }

            // Null or empty names are rejected because they would leave the application segment of
            // the tiers path empty.
            if (string.IsNullOrEmpty(applicationName))
            {
                throw new ArgumentException(Resources.ControllerCommunicationManager_GetTierListForAppplicationApplicationNameNullOrEmpty);
            }

            var isValidConfigurationForCommunicationResult = agentConfiguration.IsValidConfigurationForCommunication();
            var isntValidConfiguration = !isValidConfigurationForCommunicationResult;
            // An invalid configuration does not stop the call: it is recorded as a warning and the
            // tier request is still attempted, so a request that then fails adds an error as well.
            if ( isntValidConfiguration )
            {
                var validationResult = isValidConfigurationForCommunicationResult as OperationResult;
                operationResult.AddWarning(string.Format(Resources.ControllerCommunicationManager_GetApplicationListInvalidControllerConfiguration, validationResult));
            }

            try
            {
                var requestedTiersUrl = CreateRequestTiersUrl(agentConfiguration, applicationName);
                var requestedData = RequestData(agentConfiguration, requestedTiersUrl);

                // Tiers are deduplicated by name inside ExtractTierDetailsFromResponse, and tier
                // entries that fail to parse are skipped there rather than reported here.
                tiers = ExtractTierDetailsFromResponse(requestedData);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                // tiers stays null when the request or the parse fails, since the assignment above
                // is never reached.
                operationResult.AddError(string.Format(Resources.General_ControllerCommunicationFailed, e.Message));
            }

            return operationResult;
        }
        
        /// <summary>
        /// Method requesting a list of backends for a given application name <code>applicationName</code>.
        /// </summary>
        /// <param name="applicationName">The application for which all Backends should be retrieved from AlviRel controller.</param>
        /// <param name="agentConfiguration"></param>
        /// <param name="backends">Reference parameter which contains a list of all backends of the given application <code>applicationName</code>.</param>
        /// <returns>Returns an OperationResult describing the result of the method and whether it was successful or not.</returns>
        public static OperationResult GetBackendListForApplication(string applicationName, AgentConfiguration agentConfiguration, out NameSearchableItemList<Backend> backends)
        {
            backends = null;
            
            if (agentConfiguration == null)
            {
                throw new ArgumentException(Resources.ControllerCommunicationManager_GetApplicationListControllerAddressNull);
            }

            if (string.IsNullOrEmpty(applicationName))
            {
                throw new ArgumentException(Resources.ControllerCommunicationManager_GetTierListForAppplicationApplicationNameNullOrEmpty);
            }

            var isValidConfigurationForCommunicationResult = agentConfiguration.IsValidConfigurationForCommunication();
            var operationResult = isValidConfigurationForCommunicationResult as OperationResult;
            // An invalid configuration throws here, as in GetApplicationList.
            if (!isValidConfigurationForCommunicationResult)
            {
                throw new ArgumentException(string.Format(Resources.ControllerCommunicationManager_GetApplicationListInvalidControllerConfiguration, operationResult));
            }

            try
            {
                var requestedBackendsUrl = CreateBackendsUrl(agentConfiguration, applicationName);
                var requestedData = RequestData(agentConfiguration, requestedBackendsUrl);

                // Backends missing name, id, exitPointType or applicationComponentNodeId are
                // dropped inside the extractor; only tierId may be absent.
                backends = ExtractBackendDetailsFromResponse(requestedData);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                // backends remains null on failure.
                operationResult = new SimpleOperationResult(string.Format(Resources.General_ControllerCommunicationFailed, e.Message));
            }

            return operationResult;
        }
        
        /// <summary>
        /// Method requesting a list of application nodes for a given application name <code>applicationName</code>.
        /// </summary>
        /// <param name="applicationName">The application for which all application nodes should be retrieved from AlviRel controller.</param>
        /// <param name="agentConfiguration"></param>
        /// <param name="applicationNodes">Reference parameter which contains a list of all application nodes of the given application <code>applicationName</code>.</param>
        /// <returns>Returns an OperationResult describing the result of the method and whether it was successful or not.</returns>
        public static OperationResult GetApplicationNodeListForApplication(string applicationName, AgentConfiguration agentConfiguration, out NameSearchableItemList<ApplicationNode> applicationNodes)
        {
            applicationNodes = null;
            
            if (agentConfiguration == null)
            {
                throw new ArgumentException(Resources.ControllerCommunicationManager_GetApplicationListControllerAddressNull);
            }

            if (string.IsNullOrEmpty(applicationName))
            {
                throw new ArgumentException(Resources.ControllerCommunicationManager_GetTierListForAppplicationApplicationNameNullOrEmpty);
            }

            var isValidConfigurationForCommunicationResult = agentConfiguration.IsValidConfigurationForCommunication();
            var operationResult = isValidConfigurationForCommunicationResult as OperationResult;
            if (!isValidConfigurationForCommunicationResult)
            {
                throw new ArgumentException(string.Format(Resources.ControllerCommunicationManager_GetApplicationListInvalidControllerConfiguration, operationResult));
            }

            try
            {
                var requestedApplicationNodesUrl = CreateRequestApplicationNodesUrl(agentConfiguration, applicationName);
                var requestedData = RequestData(agentConfiguration, requestedApplicationNodesUrl);

                // Nodes with a missing mandatory child are skipped, but machineAgentPresent or
                // appAgentPresent text that Convert.ToBoolean cannot parse throws FormatException,
                // which the extractor does not catch, so it reaches the catch below and the whole
                // list is discarded.
                applicationNodes = ExtractApplicationNodeDetailsFromResponse(requestedData);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                operationResult = new SimpleOperationResult(string.Format(Resources.General_ControllerCommunicationFailed, e.Message));
            }

            return operationResult;
        }

        /// <summary>
        /// Serializes the resolved backends to XML and POSTs them to the same backends URL that
        /// GetBackendListForApplication reads; the controller's reply is not inspected. An empty
        /// sequence still posts an empty backends element.
        /// </summary>
        public static OperationResult SendResolvedBackendendListForApplication(string applicationName, AgentConfiguration agentConfiguration, IEnumerable<Backend> backends)
        {
            if (agentConfiguration == null)
            {
                throw new ArgumentException(Resources.ControllerCommunicationManager_GetApplicationListControllerAddressNull);
            }

            if (string.IsNullOrEmpty(applicationName))
            {
                throw new ArgumentException(Resources.ControllerCommunicationManager_GetTierListForAppplicationApplicationNameNullOrEmpty);
            }
            
            var isValidConfigurationForCommunicationResult = agentConfiguration.IsValidConfigurationForCommunication();
            var operationResult = isValidConfigurationForCommunicationResult as OperationResult;
            if (!isValidConfigurationForCommunicationResult)
            {
                throw new ArgumentException(string.Format(Resources.ControllerCommunicationManager_GetApplicationListInvalidControllerConfiguration, operationResult));
            }

            try
            {
                var requestedBackendsUrl = CreateBackendsUrl(agentConfiguration, applicationName);
                // Serialization happens inside the try, so a null backends sequence is reported as
                // a failed result rather than thrown to the caller.
                var backendData = CreateEncryptResolvedBackendData(backends);
                SendData(agentConfiguration, requestedBackendsUrl, backendData);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                operationResult = new SimpleOperationResult(string.Format(Resources.General_ControllerCommunicationFailed, e.Message));
            }

            return operationResult;
        }

        /// <summary>
        /// Posts a new tier named <code>tierName</code> to the tiers of the application.
        /// </summary>
        public static OperationResult CreateTierForApplication(string applicationName, AgentConfiguration agentConfiguration, string tierName)
        {
            if (agentConfiguration == null)
            {
                throw new ArgumentException(Resources.ControllerCommunicationManager_GetApplicationListControllerAddressNull);
            }

            if (string.IsNullOrEmpty(applicationName))
            {
                throw new ArgumentException(Resources.ControllerCommunicationManager_GetTierListForAppplicationApplicationNameNullOrEmpty);
            }

            var isValidConfigurationForCommunicationResult = agentConfiguration.IsValidConfigurationForCommunication();
            var operationResult = isValidConfigurationForCommunicationResult as OperationResult;
            // Here an invalid configuration is returned as the result instead of thrown, so
            // callers must check the result to notice it.
            if (!isValidConfigurationForCommunicationResult)
            {
                return operationResult;
            }

            try
            {
                // Nulling XmlResolver disables external resolution. The body is
                // <tiers><tier><name>tierName</name></tier></tiers>, POSTed to the application's
                // tiers URL.
                var doc = new System.Xml.XmlDocument { XmlResolver = null };
                var tiersNode = doc.CreateElement("tiers");
                doc.AppendChild(tiersNode);
                var tierNode = doc.CreateElement("tier");
                tiersNode.AppendChild(tierNode);
                var nameNode = doc.CreateElement("name");
                // Setting InnerText lets the serializer escape XML special characters in tierName.
                nameNode.InnerText = tierName;
                tierNode.AppendChild(nameNode);
                SendData(agentConfiguration, CreateRequestTiersUrl(agentConfiguration, applicationName), doc.OuterXml);
            }
            catch (Exception e)
            {
                Logger.LogException(e);
                operationResult = new SimpleOperationResult(string.Format(Resources.General_ControllerCommunicationFailed, e.Message));
            }

            return operationResult;
        }

        #region Helper Operations

        /// <summary>
        /// BaseUrl and the application name are formatted in as they are; for example, BaseUrl
        /// &lt;base&gt; with application Shop gives &lt;base&gt;/rest/applications/Shop/tiers in
        /// the tiers builder below.
        /// </summary>
        private static string CreateRequestApplicationsUrl(AgentConfiguration agentConfiguration)
        {
            return string.Format("{0}/rest/applications", agentConfiguration.BaseUrl);
        }

        private static string CreateRequestTiersUrl(AgentConfiguration agentConfiguration, string applicationName)
        {
            return string.Format("{0}/rest/applications/{1}/tiers", agentConfiguration.BaseUrl, applicationName);
        }

        private static string CreateRequestApplicationNodesUrl(AgentConfiguration agentConfiguration, string applicationName)
        {
            return string.Format("{0}/rest/applications/{1}/nodes", agentConfiguration.BaseUrl, applicationName);
        }

        private static string CreateBackendsUrl(AgentConfiguration agentConfiguration, string applicationName)
        {
            return string.Format("{0}/rest/applications/{1}/backends", agentConfiguration.BaseUrl, applicationName);
        }
        
        /// <summary>
        /// Performs one read request and returns the raw response text.
        /// </summary>
        private static string RequestData(AgentConfiguration agentConfiguration, string requestUrl)
        {
            // SetTls12 changes ServicePointManager.SecurityProtocol for the whole process and only
            // adds the TLS 1.2 flag when it is missing, so repeated calls leave the setting as it
            // is after the first.
            if (agentConfiguration.Tls12IsEnabled)
            {
                ARESTCommunicator.SetTls12();
            }

            if (string.IsNullOrEmpty(requestUrl))
            {
                throw new ArgumentException(Resources.ControllerCommunicationManager_RequestDataUrlNotFound);
            }

            // A new communicator is created for each call so Response always belongs to this
            // request; the account name becomes part of the Basic authentication user name and the
            // access key becomes its password.
            RESTstringCommunicator restCommunicator = new RESTstringCommunicator(agentConfiguration.AccountName, agentConfiguration.AccessKey);
            if (agentConfiguration.UseProxy)
            {
                // An empty string encodes to zero bytes, which makes the base Send use GET. The
                // proxy port goes through Convert.ToInt32, so a value it cannot convert throws
                // before any request is made.
                restCommunicator.Send(string.Empty, requestUrl, agentConfiguration.ProxyAddress, Convert.ToInt32(agentConfiguration.ProxyPortNumber));
            }
            else
            {
                restCommunicator.Send(string.Empty, requestUrl);
            }

            // Response was filled by ProcessResponse while the response stream was still open.
            return restCommunicator.Response;
        }
        /// <summary>
        /// Builds a backends root with one child per backend, in enumeration order; a null sequence
        /// throws when enumerated.
        /// </summary>
        private static string CreateEncryptResolvedBackendData(IEnumerable<Backend> backends)
        {
            var doc = new System.Xml.XmlDocument { XmlResolver = null };
            var backendsNode = doc.CreateElement("backends");
            doc.AppendChild(backendsNode);
            foreach (var backend in backends)
            {
                backendsNode.AppendChild(CreateResolvedBackend(doc, backend));
            }

            return doc.OuterXml;
        }
        private static System.Xml.XmlElement CreateResolvedBackend(System.Xml.XmlDocument xmlDocument, Backend backend)
        {
            System.Xml.XmlElement xmlElement = xmlDocument.CreateElement("backend");

            System.Xml.XmlElement idNode = xmlDocument.CreateElement("id");
            idNode.InnerText = backend.ID;
            xmlElement.AppendChild(idNode);

            // At most one locator follows id: tierId when TierID is not "0", otherwise
            // applicationComponentNodeId when that is not "0", otherwise none. With TierID "0" and
            // ApplicationComponentNodeId "12", the element is
            // <backend><id>…</id><applicationComponentNodeId>12</applicationComponentNodeId></backend>.
            // An empty TierID, which the extractor yields for an absent tierId, is not "0" and
            // produces an empty tierId element.
            if (backend.TierID != "0")
            {
                System.Xml.XmlElement tierIdNode = xmlDocument.CreateElement("tierId");
                tierIdNode.InnerText = backend.TierID;
                xmlElement.AppendChild(tierIdNode);
            }
            else if (backend.ApplicationComponentNodeId != "0")
            {
                System.Xml.XmlElement appnodeIdNode = xmlDocument.CreateElement("applicationComponentNodeId");
                appnodeIdNode.InnerText = backend.ApplicationComponentNodeId;
                xmlElement.AppendChild(appnodeIdNode);
            }

            return xmlElement;
        }
        /// <summary>
        /// Write counterpart of RequestData: the non-empty check on data below means the base
        /// communicator always issues a POST, with Content-Length equal to the UTF-8 byte count.
        /// </summary>
        private static string SendData(AgentConfiguration agentConfiguration, string requestUrl, string data)
        {
            if (agentConfiguration.Tls12IsEnabled)
            {
                ARESTCommunicator.SetTls12();
            }

            if (string.IsNullOrEmpty(requestUrl))
            {
                throw new ArgumentException(Resources.ControllerCommunicationManager_RequestDataUrlNotFound);
            }

            if (string.IsNullOrEmpty(data))
            {
                throw new ArgumentException(Resources.ControllerCommunicationManager_SendDataInvalidData);
            }

            RESTstringCommunicator restCommunicator = new RESTstringCommunicator(agentConfiguration.AccountName, agentConfiguration.AccessKey);
            if (agentConfiguration.UseProxy)
            {
                restCommunicator.Send(data, requestUrl, agentConfiguration.ProxyAddress, Convert.ToInt32(agentConfiguration.ProxyPortNumber));
            }
            else
            {
                restCommunicator.Send(data, requestUrl);
            }

            // The reply text is returned, but the callers in this class discard it.
            return restCommunicator.Response;
        }
        /// <summary>
        /// Collects the text of each /applications/application/name element, keeping only the first
        /// occurrence of each name; List.Contains makes this quadratic in the number of
        /// applications.
        /// </summary>
        private static IList<string> ExtractApplicationDetailsFromResponse(string controllerResponse)
        {
            IList<string> applications = new List<string>();

            var doc = new System.Xml.XmlDocument { XmlResolver = null };
            // LoadXml throws XmlException on a malformed or empty body; it is not caught here, so
            // the calling operation reports a communication failure.
            doc.LoadXml(controllerResponse);

            // The path is absolute, so a root element other than applications yields an empty list
            // rather than an error.
            var nodes = doc.SelectNodes("/applications/application/name");
            if (nodes != null)
            {
                foreach (System.Xml.XmlNode node in nodes)
                {
                    // Enumeration stops at the first null entry instead of skipping it.
                    if (node == null)
                        break;
                    string nodeValue = node.InnerText;

                    if (!applications.Contains(nodeValue))
                    {
                        applications.Add(nodeValue);
                    }
                }
            }

            return applications;
        }

        private static NameSearchableItemList<Tier> ExtractTierDetailsFromResponse(string controllerResponse)
        {
            NameSearchableItemList<Tier> tiers = new NameSearchableItemList<Tier>(4);

            var doc = new System.Xml.XmlDocument { XmlResolver = null };
            doc.LoadXml(controllerResponse);

            var nodes = doc.SelectNodes("/tiers/tier");

            if (nodes != null)
            {
                foreach (System.Xml.XmlNode node in nodes)
                {
                    // Any exception for a single tier, such as a missing id or name, is logged and
                    // only that tier is skipped.
                    try
                    {
                        string name, id, agentType, type, numberOfNodes;

                        id = GetValueOfChildNode(node, "id");
                        name = GetValueOfChildNode(node, "name");
                        // agentType, type and numberOfNodes are optional and become empty strings
                        // when absent; id and name are required.
                        agentType = GetValueOfChildNode(node, "agentType", true);
                        type = GetValueOfChildNode(node, "type", true);
                        numberOfNodes = GetValueOfChildNode(node, "numberOfNodes", true);

                        // The element named agentType feeds Type, and the element named type feeds
                        // TypDescription.
                        Tier tier = new Tier(name, null, true) { ID = id, Type = agentType, TypDescription = type, NumberOfNodes = numberOfNodes };
                        
                        // When names repeat, the first tier seen is kept.
                        if (!tiers.ContainsItemWithItemName(tier.Name))
                        {
                            tiers.Add(tier);
                        }
                    }
                    catch (Exception e)
                    {
                      Logger.LogException(e);
                    }
                }
            }

            return tiers;
        }

        private static NameSearchableItemList<Backend> ExtractBackendDetailsFromResponse(string controllerResponse)
        {
            NameSearchableItemList<Backend> backends = new NameSearchableItemList<Backend>(4);

            var doc = new System.Xml.XmlDocument { XmlResolver = null };
            doc.LoadXml(controllerResponse);

            var nodes = doc.SelectNodes("/backends/backend");

            if (nodes != null)
            {
                foreach (System.Xml.XmlNode node in nodes)
                {
                    if (node == null)
                        break;

                    // Only ArgumentException, which GetValueOfChildNode throws for a missing
                    // required child, is caught for each backend; any other exception aborts the
                    // whole parse.
                    try
                    {
                        var name = GetValueOfChildNode(node, "name");
                        var id = GetValueOfChildNode(node, "id");
                        var exitPointType = GetValueOfChildNode(node, "exitPointType");
                        var tierId = GetValueOfChildNode(node, "tierId", true);
                        // applicationComponentNodeId is required, so a backend without it is
                        // dropped, whereas tierId may be missing.
                        var appnodeId = GetValueOfChildNode(node, "applicationComponentNodeId");

                        var backend = new Backend(name, id, exitPointType, tierId, appnodeId);

                        // When names repeat, the first backend seen is kept.
                        if (!backends.ContainsItemWithItemName(backend.Name))
                        {
                            backends.Add(backend);
                        }
                    }
                    catch (ArgumentException e)
                    {
                        Logger.LogException(e);
                    }
                }
            }

            return backends;
        }
        
        private static NameSearchableItemList<ApplicationNode> ExtractApplicationNodeDetailsFromResponse(string controllerResponse)
        {
            NameSearchableItemList<ApplicationNode> applicationNodes = new NameSearchableItemList<ApplicationNode>(4);

            var doc = new System.Xml.XmlDocument { XmlResolver = null };
            doc.LoadXml(controllerResponse);

            var nodes = doc.SelectNodes("/nodes/node");

            if (nodes != null)
            {
                foreach (System.Xml.XmlNode node in nodes)
                {
                    if (node == null)
                        break;

                    try
                    {
                        var name = GetValueOfChildNode(node, "name");
                        var id = GetValueOfChildNode(node, "id");
                        var type = GetValueOfChildNode(node, "type", true);
                        var tierId = GetValueOfChildNode(node, "tierId", true);
                        var tierName = GetValueOfChildNode(node, "tierName", true);
                        var machineId = GetValueOfChildNode(node, "machineId", true);
                        var machineName = GetValueOfChildNode(node, "machineName", true);
                        var machineOSType = GetValueOfChildNode(node, "machineOSType", true);
                        // Convert.ToBoolean accepts "true" or "false" in any letter case; other
                        // text throws FormatException, which escapes this loop's ArgumentException
                        // handler, while a missing element throws ArgumentException and only skips
                        // this node.
                        var machineAgentPresent = Convert.ToBoolean(GetValueOfChildNode(node, "machineAgentPresent"));
                        var machineAgentVersion = GetValueOfChildNode(node, "machineAgentVersion", true);
                        var appAgentPresent = Convert.ToBoolean(GetValueOfChildNode(node, "appAgentPresent"));
                        var appAgentVersion = GetValueOfChildNode(node, "appAgentVersion", true);

                        var applicationNode = new ApplicationNode(name, id, type, tierId, tierName, machineId, machineName, machineOSType, machineAgentPresent, machineAgentVersion, appAgentPresent, appAgentVersion);

                        // When names repeat, the first node seen is kept.
                        if (!applicationNodes.ContainsItemWithItemName(applicationNode.Name))
                        {
                            applicationNodes.Add(applicationNode);
                        }
                    }
                    catch (ArgumentException e)
                    {
                        Logger.LogException(e);
                    }
                }
            }

            return applicationNodes;
        }

        /// <summary>
        /// Returns the inner text of the first child that matches childName, evaluated as an XPath
        /// relative to xmlNode. For &lt;tier&gt;&lt;id&gt;7&lt;/id&gt;&lt;/tier&gt;, "id" yields
        /// "7"; an absent "type" yields an empty string when isOptional is true and throws
        /// ArgumentException otherwise, which the extractors use to skip an entry.
        /// </summary>
        private static string GetValueOfChildNode(System.Xml.XmlNode xmlNode, string childName, bool isOptional = false)
        {
            if (xmlNode == null)
            {
                throw new ArgumentException(string.Format(Resources.Exception_ArgumentNotValid, ClassName, "xmlNode"));
            }

            if (childName == null)
            {
                throw new ArgumentException(string.Format(Resources.Exception_ArgumentNotValid, ClassName, "childName"));
            }

            var childNode = xmlNode.SelectSingleNode(childName);

            string value;

            if (childNode == null)
            {
                if (!isOptional)
                {
                    throw new ArgumentException(string.Format(Resources.Exception_ArgumentNotValid, ClassName, "ChildNode"));
                }

                value = string.Empty;
            }
            else
            {
                // InnerText concatenates all descendant text, so nested markup is flattened into
                // one string.
                value = childNode.InnerText;
            }

            return value;
        }
        #endregion
    }
    #endregion
}
