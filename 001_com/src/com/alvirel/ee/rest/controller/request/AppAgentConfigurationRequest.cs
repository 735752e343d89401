/*
 * Wraps the protobuf key/value payload that an application agent exchanges with the controller
 * during a configuration call. Setters add entries to an outgoing request, and getters read
 * entries from an instance built from the controller's HTTP response, turning protobuf messages
 * into the agent's configuration DTOs. The first constructor prepares an outgoing request by
 * seeding the account key and CPU count. The second wraps a response and leaves Payload null when
 * the body is in another format. Several getters cache their converted result in instance fields,
 * and static flags shared by all instances limit the node meta info dump and the service endpoint
 * warnings to one log each.
 */
namespace com.alvirel.ee.rest.controller.request {

    using AlviRel.Log;
    using System;
    using System.Diagnostics;
    using System.Collections.Generic;
    using System.Reflection;
    using AlviRel.Utils.Communication;
    using System.Globalization;
    using com.alvirel.ee.rest.controller.request;
    using AlviRel.Agent.Conf;
    using AlviRel.Agent.ManagedAPI;
    using com.alvirel.ee.agent.appagent.kernel;
    using com.alvirel.ee.util.memory;
    using AlviRel.Agent.Interceptors;
    using AlviRel.Agent.Interceptors.loggers;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.federation;
    using com.alvirel.ee.controller.api.dto.memory;
    using com.alvirel.ee.util;
    using Google.Protobuf.Collections;
    using com.alvirel.ee.util.csspecific.collections;
    using com.alvirel.ee.util.xml;
    using com.alvirel.ee.util.spi;
    using com.alvirel.ee.transactiondefinition.config.xml.dotnet.asp;
    using com.alvirel.ee.transactiondefinition.config.xml.dotnet.poco;
    using com.alvirel.ee.transactiondefinition.config.xml.dotnet.remoting;
    using com.alvirel.ee.transactiondefinition.config.xml.dotnet.wcf;
    using com.alvirel.ee.transactiondefinition.config.xml.webservices;
    using com.alvirel.ee.transactiondefinition.config.xml.dotnet.webservices;
    using com.alvirel.ee.transactiondefinition.config.xml.dotnet.jms;
    using com.alvirel.org.w3c.dom;
    using Google.Protobuf;
    using com.alvirel.ee.util.enums;
    using AlviRel.Controller_api.Communication.Http;
    using AlviRel.Shared.customimpls.com.alvirel.ee.rest.controller.request;
    using com.alvirel.ee.controller.api.dto;
    using com.alvirel.ee.controller.api.dto.jmx;
    using com.alvirel.ee.controller.api.dto.lite;
    using com.alvirel.ee.controller.api.dto.serviceendpoint;
    using com.alvirel.ee.controller.api.dto.transactionmonitor;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http;
    using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.http.servlet;
    using com.alvirel.ee.controller.api.constants;
    using com.alvirel.ee.transactiondefinition.config.xml;
    using com.alvirel.ee.rest.controller.request.spi;
    using com.alvirel.ee.rest.controller.request.spi.controller;
    using AlviRel.Shared.Communication.protobuf;

    /// <summary>
    /// Represents a Configuration Request from an agent
    /// </summary>
    
    public class AppAgentConfigurationRequest : AProtoBufControllerRequest, IAppAgentControllerConfigurationRequest {

        //constants used to manage the HttpResponse interface

        private const string BT_RULE_DIAGNOSTIC_SESSIONS = "bt-rule-diagnostic-sessions";

        /// <summary>
        /// Payload key read by getOnDemandDiagnosticSessions. The bt-rule constant above is the key
        /// read by getBTRuleDiagnosticSessions, and both use the nested Entries message shape.
        /// </summary>
        private const string ON_DEMAND_DIAGNOSTIC_SESSIONS = "on-demand-diagnostic-sessions";

        /// <summary>
        /// One key serves both directions: setBackgroundTransactionsTimestamp writes it into a
        /// request and getBackgroundTransactionsTimestamp reads it from a response.
        /// </summary>
        private const string BACKGROUND_TRANSACTIONS_TIMESTAMP = "background-transactions-timestamp";

        /// <summary>
        /// Key whose value getLatestConfigChangeInfo decodes as a protobuf list of longs when
        /// getBackgroundTransactions is called.
        /// </summary>
        private const string BACKGROUND_TRANSACTIONS = "background-transactions";

        /// <summary>
        /// Holds the string read by getMatchPointConfigurations on its first call. Later calls
        /// return this field without touching the payload.
        /// </summary>
        private string _mpcs;

        /// <summary>
        /// Cache for getApplicationConfiguration. Once it is set, the call graph section and the
        /// EUM, stall, error and instrumentation sections pulled in with it are not read from the
        /// payload again by that method.
        /// </summary>
        private ApplicationConfiguration _applicationConfiguration;

        /// <summary>
        /// Cache for getErrorConfig. It is declared with the .NET error configuration type and
        /// returned as the ErrorConfiguration that method exposes.
        /// </summary>
        private DotNetErrorConfiguration _ec;

        /// <summary>
        /// Cache for getCustomExitPointDefinitons. It stays null when the conversion yields null,
        /// so a later call tries the decode again.
        /// </summary>
        private CustomExitPointDefinitons _cepds;

        /// <summary>
        /// Cache for getDataGathererConfigurations only. The analytics data gatherer getter reads a
        /// different key and never stores its result here.
        /// </summary>
        private DataGathererConfigs _dgcs;

        /// <summary>
        /// Cache for getInfoPointGathererConfigurations, filled from the info-point-gatherer-config
        /// entry on the first call that decodes a non-null result.
        /// </summary>
        private InfoPointGathererConfigs _ipgcs;

        /// <summary>
        /// Cache for getMemoryConfigurationInfo. A null conversion result leaves it null, so the
        /// next call decodes the entry again.
        /// </summary>
        private MemoryConfigurationInfo _mci;

        /// <summary>
        /// Filled either by getNodeProperties decoding the NODE_PROPERTIES entry or by
        /// setNodeProperties storing the caller's object. Once it is set, getNodeProperties returns
        /// it and never decodes the payload again.
        /// </summary>
        private NodeProperties _nodeProperties;

        /// <summary>
        /// Set by the first getFederationConfig call that decodes a configuration. While it is
        /// non-null that method returns null, so a federation configuration is handed out only once
        /// per instance.
        /// </summary>
        private FederationFriendsConfig _federationFriendsConfig;

        /// <summary>
        /// Cache for getAnalyticsBTTypeConversionConfig, assigned only after every type conversion
        /// entry has been copied.
        /// </summary>
        private AnalyticsBTTypeConversionConfigs _analyticsBtTypeConversionConfigs;

        /// <summary>
        /// Static, so every instance of this request type consults the same helper in
        /// isRequestOverConnectionLimit instead of building a new one per request.
        /// </summary>
        private static readonly ConnectionBackOffHelper BackOffHelper = new ConnectionBackOffHelper();

        /// <summary>
        /// Static flag set after setHostIdentifyingInfo has written the detected meta info pairs to
        /// the log, so the list is logged once across all instances rather than on every
        /// registration.
        /// </summary>
        private static bool nodeMetaInfoLogged = false;

        /// <summary>
        /// Shared by both warnings in getServiceEndPointDefinitions. Whichever warning fires first
        /// sets it, and after that neither warning is logged again by any instance.
        /// </summary>
        private static bool _isLogged = false;

        /// <summary>
        /// Constructor which creates a ConfigurationRequest for an AppAgent
        /// </summary>
        /// <param name="controller">the HttpCommunicator configured for controller communications</param>
        /// <param name="machineId">this value is ignored and can be set to null</param>
        /// <param name="accountKey">this is the global account guid, used for analytics.</param>
        /// <param name="nodeIdString">the string representation of the node id if this agent is already registered</param>
        /// <param name="applicationId">(optional) the id of the application this agent reports to</param>
        /// 
        public AppAgentConfigurationRequest(ILogger logger, HttpCommunicator controller, String machineId,
           String accountKey, String nodeIdString, String applicationId)
            : base(controller, machineId, accountKey, nodeIdString, applicationId, "applicationConfiguration_PB_", logger) {
            // Every setter in this class writes into Payload, so an empty payload is assigned here
            // before the optional account key and CPU entries below are added.
            this.Payload = new ProtobufPayload();
            // A null or empty account key skips setAccountKey, so neither account-key nor
            // agent-type is written here. setHostIdentifyingInfo and setAgentType also write the
            // agent-type entry later.
            if (!string.IsNullOrEmpty(accountKey)) {
                setAccountKey(accountKey);
            }
            // The processor count is formatted with the invariant culture, so the host's regional
            // settings cannot change the text; for example, eight logical processors are sent as
            // "8".
            if (SystemInformation.ShouldSendCpuCountInformation()) {
                this.Payload.AddEntry("number-of-vcpus", Environment.ProcessorCount.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Constructor which creates a configurationrequest from an response returned by the controller
        /// </summary>
        /// <param name="resp">the response received from controller</param>
        /// <param name="logger">the agent side logger instance</param>
        /// 
        public AppAgentConfigurationRequest(IHttpExecutionResponse resp, ILogger logger)
            : base(resp, logger) {
            // When the response body does not match this payload format, Payload stays null. Every
            // getter in this class calls a method on Payload, so callers must not read from such
            // an instance.
            if (this.Payload == null) {
                //discard any response that don't correspond to this request interface.
                return;
            }
            // A non-success status is only logged as a warning. The object is still usable and its
            // getters read whatever entries the payload holds.
            if (!this.isStatusSuccess()) {
                Log.Warn($"Problem with appagent registration. Status: {this.getStatusMessage()}");
            }
        }

        /// <summary>
        /// Communicate the configuration timestamp to the controller
        /// </summary>
        /// <param name="timeStamp">the configuration timestamp</param>
        public virtual void setTransactionConfigurationTimeStamp(long timeStamp) {
            // Stored as a long-typed entry; the response sections that depend on it are read by
            // the getters further down.
            this.Payload.AddEntry("transaction-config-time-stamp", timeStamp);
        }

        /// <summary>
        /// Communicate the node ID backend configuration timestamp to the controller
        /// </summary>
        /// <param name="timeStamp">the configuration timestsamp</param>
        public virtual void setIPConfigurationTimeStamp(long timeStamp) {
            // Counterpart of getIPConfig and getBinaryIPConfig. Those read the
            // backend-resolution-service entry, not this timestamp key.
            this.Payload.AddEntry("ip-config-time-stamp", timeStamp);
        }

        /// <summary> 
        /// Obtain the match point configuration XML, must be parsed after retrieval
        /// 
        /// {@inheritDoc}
        /// </summary>
        public virtual String getMatchPointConfigurations() {
            // Returns the string cached by an earlier call, skipping the payload lookup.
            if (this._mpcs != null) {
                return this._mpcs;
            }
            // The raw text is stored before the emptiness check. Parsing the configuration is left
            // to the caller, as the summary says.
            this._mpcs = this.Payload.GetFirstValueByKeyString("transaction-monitoring-service");
            // An absent or empty entry is reported to the caller as null rather than as empty
            // text.
            if (string.IsNullOrEmpty(this._mpcs)) {
                return null;
            }
            return this._mpcs;
        }

        /// <summary>
        /// Obtain any explicitly configured IP address/port pair to endpoint naming rules
        /// 
        /// {@inheritDoc}
        /// </summary>
        public virtual String getIPConfig() {
            // Reads the same backend-resolution-service key that getBinaryIPConfig decodes as a
            // protobuf message. This getter returns it as plain text and caches nothing.
            return this.Payload.GetFirstValueByKeyString("backend-resolution-service");
        }

        /// <summary>
        /// Csutom(enabled exit point requests): Used to send the exit call info suggested by the agent and
        /// the true ids of the (app agent to controller) request payload to the controller
        /// </summary>
        /// <param name="exitCallInfo"></param>
        public void setExitCallInfoRequest(AppAgentExitCallInfo exitCallInfo) {

            // Builds a protobuf mirror of the agent DTO field by field. Each optional array is
            // copied only when non-null, because RepeatedField.AddRange throws
            // ArgumentNullException on a null sequence.
            Com.Ralbevel.Ee.Dto.Pb.AppAgentExitCallInfo exitCallInfoPB = new Com.Ralbevel.Ee.Dto.Pb.AppAgentExitCallInfo();
            // Scalar values are copied without checks, since protobuf scalar fields cannot hold
            // null.
            exitCallInfoPB.ConfigurationTimestamp = exitCallInfo.getConfigurationTimestamp();
            long[] exitCallBackendIdsToResolveToComponent = exitCallInfo.getExitCallBackendIdsToResolveToComponent();
            if (exitCallBackendIdsToResolveToComponent != null) {
                exitCallInfoPB.ExitCallBackendIdsToResolveToComponent.AddRange(exitCallBackendIdsToResolveToComponent);
            }
            // The historical-state flags are copied as their own repeated field, in the order the
            // DTO supplies them.
            bool[] exitCallBackendIdsHistoricalState = exitCallInfo.getExitCallBackendIdsHistoricalState();
            if (exitCallBackendIdsHistoricalState != null) {
                exitCallInfoPB.ExitCallBackendIdsHistoricalState.AddRange(exitCallBackendIdsHistoricalState);
            }
            exitCallInfoPB.FullBackendResolutionMapResponse = exitCallInfo.isFullBackendResolutionMapResponse();
            long[] resolvedBackendComponentIds = exitCallInfo.getResolvedBackendComponentIds();
            if (resolvedBackendComponentIds != null) {
                exitCallInfoPB.ResolvedBackendComponentIds.AddRange(resolvedBackendComponentIds);
            }
            long[] agentSelfResolutionBackendIds = exitCallInfo.getAgentSelfResolutionBackendIds();
            if (agentSelfResolutionBackendIds != null) {
                exitCallInfoPB.AgentSelfResolutionBackendIds.AddRange(agentSelfResolutionBackendIds);
            }

            // The nested exit call info is optional. When the DTO has none, the protobuf
            // ExitCallInfo field is left unset and only the flat lists above are sent.
            ExitCallInfo redirectExitCallInfo = exitCallInfo.getExitCallInfo();
            if (redirectExitCallInfo != null) {
                Com.Ralbevel.Ee.Dto.Pb.ExitCallInfo redirectExitCallInfoPB = new Com.Ralbevel.Ee.Dto.Pb.ExitCallInfo();

                // Each unresolved backend call is rebuilt as a protobuf message in array order.
                // All of them are then appended to the nested message with one AddRange after the
                // loop.
                UnresolvedBackendCallInfo[] resolutionInfo = redirectExitCallInfo.getResolutionInfo();
                if (resolutionInfo != null) {
                    List<Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo> resolvedBackendCallInfos = new List<Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo>(resolutionInfo.Length);
                    for (int i = 0; i < resolutionInfo.Length; i++) {
                        UnresolvedBackendCallInfo unresolvedBackendCallInfo = resolutionInfo[i];
                        Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo pb_ubci = new Com.Ralbevel.Ee.Dto.Pb.UnresolvedBackendCallInfo();
                        pb_ubci.Parent.Id = unresolvedBackendCallInfo.getId();
                        pb_ubci.Parent.Version = unresolvedBackendCallInfo.getVersion();
                        // Resolution info is optional for each call. When present, null strings
                        // are replaced with empty text, because protobuf string setters throw
                        // ArgumentNullException on null.
                        NodeResolutionInfo nodeResolutionInfo = unresolvedBackendCallInfo.getResolutionInfo();
                        if (nodeResolutionInfo != null) {
                            Alvirel.Pb.Agent.UnRegisteredBackendIdentifier pb_nr_info = new Alvirel.Pb.Agent.UnRegisteredBackendIdentifier();
                            // The exit point type is sent as the enum member's name.
                            // GetEntriesForNodeResolutionMap parses names in this form back with
                            // Enum.Parse on the reading side.
                            pb_nr_info.ExitPointType = nodeResolutionInfo.getExitPointType().ToString();
                            pb_nr_info.ExitPointSubtype = nodeResolutionInfo.getExitPointSubtype() ?? string.Empty;
                            NameValuePair[] resolutionInfoProperties = nodeResolutionInfo.getProperties();
                            if (resolutionInfoProperties != null) {
                                // Each property pair is copied with a null name or value turned
                                // into an empty string, keeping the source order.
                                foreach (NameValuePair nameValuePair in resolutionInfoProperties) {

                                    Alvirel.Pb.Common.NameValuePair pb_nvp = new Alvirel.Pb.Common.NameValuePair() {
                                        Name = nameValuePair.getName() ?? string.Empty,
                                        Value = nameValuePair.getValue() ?? string.Empty
                                    };
                                    pb_nr_info.Properties.Add(pb_nvp);
                                }
                            }
                            pb_ubci.ResolutionInfo = pb_nr_info;

                        }

                        // Meta info pairs get the same null-to-empty treatment as the resolution
                        // properties above.
                        NameValuePair[] unresolvedBackendCallInfoMetaInfo = unresolvedBackendCallInfo.getMetaInfo();
                        if (unresolvedBackendCallInfoMetaInfo != null) {
                            foreach (NameValuePair nameValuePair in unresolvedBackendCallInfoMetaInfo) {
                                Alvirel.Pb.Common.NameValuePair pb_nvp = new Alvirel.Pb.Common.NameValuePair() {
                                    Name = nameValuePair.getName() ?? string.Empty,
                                    Value = nameValuePair.getValue() ?? string.Empty
                                };
                                pb_ubci.MetaInfo.Add(pb_nvp);
                            }
                        }
                        pb_ubci.ApplicationId = unresolvedBackendCallInfo.getApplicationId();
                        pb_ubci.CreatedOn = unresolvedBackendCallInfo.getCreatedOn();
                        // A null display name in the DTO is sent as empty text, because the
                        // protobuf field cannot hold null.
                        pb_ubci.DisplayName = unresolvedBackendCallInfo.getDisplayName() ?? string.Empty;
                        // Visualization properties follow the same copy rule as the meta info, and
                        // are skipped entirely when the DTO array is null.
                        NameValuePair[] properties = unresolvedBackendCallInfo.getVisualizationProperties();
                        if (properties != null) {
                            
                            foreach (NameValuePair nameValuePair in properties) {
                                Alvirel.Pb.Common.NameValuePair pb_nvp = new Alvirel.Pb.Common.NameValuePair(){
                                    Name = nameValuePair.getName() ?? string.Empty,
                                    Value = nameValuePair.getValue() ?? string.Empty
                                };
                                pb_ubci.VisualizationProperties.Add(pb_nvp);
                            }
                        }
                        pb_ubci.ApplicationComponentNodeId = unresolvedBackendCallInfo.getApplicationComponentNodeId();
                        pb_ubci.ApplicationComponentId = unresolvedBackendCallInfo.getApplicationComponentId();
                        resolvedBackendCallInfos.Add(pb_ubci);
                    }
                    // Adds every converted call at once, in the order of the source array, before
                    // the nested message is attached.
                    redirectExitCallInfoPB.ResolutionInfo.AddRange(resolvedBackendCallInfos);
                }
                exitCallInfoPB.ExitCallInfo = redirectExitCallInfoPB;
            }

            // The whole message is serialized to bytes and stored under the key that
            // getExitCallInfoResponse decodes from a controller response.
            this.Payload.AddEntry("new-backend-resolution-service", ProtobufPayload.Convert(exitCallInfoPB));

        }

        /// <summary>
        /// Used to obtain the exit call information sent by the controller to the agent
        /// </summary>
        public AppAgentExitCallInfo getExitCallInfoResponse() {

            // Reverse of setExitCallInfoRequest, with one extra value: the large-controller
            // re-resolution flag, which the request side never sends.
            Com.Ralbevel.Ee.Dto.Pb.AppAgentExitCallInfo exitCallInfoPB = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.AppAgentExitCallInfo.Parser, this.Payload.GetFirstValueByKey("new-backend-resolution-service"));

            if (exitCallInfoPB == null) {
                return null;
            }

            AppAgentExitCallInfo retVal = new AppAgentExitCallInfo();
            retVal.setConfigurationTimestamp(exitCallInfoPB.ConfigurationTimestamp);
            retVal.setBackendReresolutionEnabledForLargeController(exitCallInfoPB.BackendReresolutionEnabledForLargeController);
            RepeatedField<long> exitCallBackendIdsToResolveToComponent = exitCallInfoPB.ExitCallBackendIdsToResolveToComponent;
            // An empty repeated field is treated like an absent one. The setter is skipped, so the
            // DTO keeps its own default rather than receiving a zero-length array; the same holds
            // for the three id lists below.
            if (exitCallBackendIdsToResolveToComponent != null && exitCallBackendIdsToResolveToComponent.Count > 0) {
                retVal.setExitCallBackendIdsToResolveToComponent(new List<long>(exitCallBackendIdsToResolveToComponent).ToArray());
            }
            RepeatedField<bool> exitCallBackendIdsHistoricalState = exitCallInfoPB.ExitCallBackendIdsHistoricalState;
            if (exitCallBackendIdsHistoricalState != null && exitCallBackendIdsHistoricalState.Count > 0) {
                retVal.setExitCallBackendIdsHistoricalState(new List<bool>(exitCallBackendIdsHistoricalState).ToArray());
            }
            retVal.setFullBackendResolutionMapResponse(exitCallInfoPB.FullBackendResolutionMapResponse);
            RepeatedField<long> resolvedBackendComponentIds = exitCallInfoPB.ResolvedBackendComponentIds;
            if (resolvedBackendComponentIds != null && resolvedBackendComponentIds.Count > 0) {
                retVal.setResolvedBackendComponentIds(new List<long>(resolvedBackendComponentIds).ToArray());
            }
            RepeatedField<long> agentSelfResolutionBackendIds = exitCallInfoPB.AgentSelfResolutionBackendIds;
            if (agentSelfResolutionBackendIds != null && agentSelfResolutionBackendIds.Count > 0) {
                retVal.setAgentSelfResolutionBackendIds(new List<long>(agentSelfResolutionBackendIds).ToArray());
            }
            // The nested exit call info carries three optional lists: same-application
            // resolutions, cross-application resolutions and federated resolutions. Each list is
            // converted only when present.
            Com.Ralbevel.Ee.Dto.Pb.ExitCallInfo redirectExitCallInfo = exitCallInfoPB.ExitCallInfo;
            if (redirectExitCallInfo != null) {
                ExitCallInfo redirectExitCallInfoDTO = new ExitCallInfo();
                var resolutionInfoDTOS=redirectExitCallInfo.ResolutionInfo;
                if (resolutionInfoDTOS != null) {
                    // The array is sized from the protobuf count and filled by index, so the order
                    // is kept. BTRegistrationRequest.Convert maps each item.
                    UnresolvedBackendCallInfo[] resolvedBackendCallInfos = new UnresolvedBackendCallInfo[resolutionInfoDTOS.Count];
                    for (int k = 0; k < resolutionInfoDTOS.Count; k++) {
                        var ubbDTO = resolutionInfoDTOS[k];
                        resolvedBackendCallInfos[k] = BTRegistrationRequest.Convert(ubbDTO);
                    }
                    redirectExitCallInfoDTO.setResolutionInfo(resolvedBackendCallInfos);
                }
                var crossAppResolutionInfos = redirectExitCallInfo.CrossAppResolutionInfo;
                if (crossAppResolutionInfos != null) {
                    UnresolvedBackendCallInfo[] crossAppBackendCallInfos = new UnresolvedBackendCallInfo[crossAppResolutionInfos.Count];
                    for (int k = 0; k < crossAppResolutionInfos.Count; k++) {
                        crossAppBackendCallInfos[k] = BTRegistrationRequest.Convert(crossAppResolutionInfos[k]);
                    }
                    redirectExitCallInfoDTO.setCrossAppResolutionInfo(crossAppBackendCallInfos);
                }

                // Each federated entry pairs an unresolved call with the account and application
                // it resolved to. The two parts are converted into two DTOs, with the second
                // nested inside the first.
                var federatedResolvedBackendsPB = redirectExitCallInfo.FederatedResolvedBackends;
                if (federatedResolvedBackendsPB != null) {
                    List<FederatedResolvedBackendResolution> federatedResolvedBackendResolutions = new List<FederatedResolvedBackendResolution>();
                    foreach (Com.Ralbevel.Ee.Dto.Pb.FederatedResolvedBackendResolution e in federatedResolvedBackendsPB) {
                        FederatedResolvedBackendResolution federatedResolvedBackend = new FederatedResolvedBackendResolution();
                        federatedResolvedBackend.setUnresolvedBackendCallInfo(BTRegistrationRequest.Convert(e.UnresolvedBackendCallInfo));
                        // The federated resolution sub-message is read without a null check, so
                        // every federated entry sent by the controller is expected to carry it.
                        Com.Ralbevel.Ee.Dto.Pb.FederatedBackendResolution federatedBackendResolutionPB = e.FederatedBackendResolution;
                        FederatedBackendResolution federatedBackendResolution = new FederatedBackendResolution();
                        federatedBackendResolution.setUnresolvedBackEndID(federatedBackendResolutionPB.UnresolvedBackEndID);
                        federatedBackendResolution.setAcctGuid(federatedBackendResolutionPB.AcctGuid);
                        federatedBackendResolution.setAppId(federatedBackendResolutionPB.AppId);
                        federatedBackendResolution.setFederatedApplicationEntityId(federatedBackendResolutionPB.FederatedApplicationEntityId);
                        federatedResolvedBackend.setFederatedBackendResolution(federatedBackendResolution);
                        federatedResolvedBackendResolutions.Add(federatedResolvedBackend);
                    }
                    redirectExitCallInfoDTO.setFederatedResolvedBackends(federatedResolvedBackendResolutions);
                }
                retVal.setExitCallInfo(redirectExitCallInfoDTO);
            }
            return retVal;
        }

        /// <summary>
        /// Response-side flag with no matching setter in this class, so it only carries meaning on
        /// an instance built from a controller response.
        /// </summary>
        public bool isCrossAppResolutionEnabled() {
            return Payload.GetFirstValueByKeyBool("cross-app-resolution-enabled");
        }

        /// <summary> 
        /// Csutom: This is not applicable for .NET at the moment
        /// 
        /// {@inheritDoc}
        /// </summary>
        public virtual void setBTIDsForOnDemandSnapshotCollectionLite(IDictionary<long?, string> btsVsCollections) {
            //NA
            return;
        }

        /// <summary> 
        /// Csutom: This is not applicable for .NET at the moment
        /// 
        /// {@inheritDoc}
        /// </summary>
        public virtual ADMap<long?, String> getBTIDsForOnDemandSnapshotCollectionLite() {
            // Returns null on every call, pairing with the setter above that discards its map.
            // Callers must handle the null.
            return null;
        }

        /// <summary>
        /// Obtains the machine ID created by the controller and sent with the response
        /// </summary>
        /// <returns>the machine ID as a string</returns>
        public virtual string getMachineID() {
            // The machine, component, application and server ids are all plain string entries of
            // the response, and none of them is cached.
            return this.Payload.GetFirstValueByKeyString("machine-id");

        }

        /// <summary>
        /// Obtain the component ID created by the controller and sent with the response
        /// </summary>
        /// <returns>the Component ID as s string</returns>
        public virtual string getComponentID() {
            return this.Payload.GetFirstValueByKeyString("component-id");

        }

        /// <summary>
        /// Obtain the application ID created by the controller and sent with the response
        /// </summary>
        /// <returns>the applicaiton id as a string</returns>
        public virtual String getApplicationID() {
            // Reads the key that setApplicationID writes, so on an outgoing instance it returns
            // the value set there.
            return this.Payload.GetFirstValueByKeyString("application-id");

        }

        /// <summary>
        /// Populate the Application ID value
        /// </summary>
        /// <param name="applicationID">the unique identifier of the application to which the agent reports</param>
        public virtual void setApplicationID(String applicationID) {
            // Same key as getApplicationID. The constructor's optional applicationId argument goes
            // to the base class, not through this setter.
            this.Payload.AddEntry("application-id", applicationID);

        }

        /// <summary>
        /// Obtain the Server ID, created by the controller and sent as part of the response
        /// </summary>
        /// <returns>the servier ID as a string</returns>
        public virtual String getServerID() {
            // Read on every call directly from the server-id entry of the response.
            return this.Payload.GetFirstValueByKeyString("server-id");

        }

        /// <summary>
        /// There is no setter for the vendor id in this class; it is only read from controller
        /// responses.
        /// </summary>
        public string getVendorId() {
            return this.Payload.GetFirstValueByKeyString("vendor-id");
        }

        /// <summary>
        /// Triggers a full agent configuration update
        /// </summary>
        /// <returns>trie if the controller wants a full configuration update</returns>
        public virtual bool isFullConfigUpdateRequested() {
            // Read back as a bool from the same key that setFullConfigUpdateRequested writes
            // below.
            return this.Payload.GetFirstValueByKeyBool("full-config-update-requested");

        }

        /// <summary>
        /// Lenient bool parser. Null, empty text or anything Convert.ToBoolean rejects gives false.
        /// For example, "True" and "false" parse case-insensitively, while "1" or "yes" throw
        /// FormatException and yield false.
        /// </summary>
        static bool safeConvertToBoolean(string val) {
            if (string.IsNullOrEmpty(val)) {
                return false;
            }
            try {
                return System.Convert.ToBoolean(val);
            } catch (FormatException) {
                return false;
            }
        }

        /// <summary>
        /// Set a request for the controller to send a full configuration update to the agent.
        /// </summary>
        public virtual void setFullConfigUpdateRequested() {
            // Always writes true; this class has no way to send an explicit false for this flag.
            this.Payload.AddEntry("full-config-update-requested", true);

        }

        /// <summary>
        /// Triggers the agent to send a reregistration request after it completes it's current configuration request
        /// </summary>
        /// <returns>true if the agent should be reregistered</returns>
        public virtual bool isAppAgentReregistrationRequested() {
            // Unlike the other flags, this one is read as text and passed through
            // safeConvertToBoolean, so a value that is not a boolean becomes false instead of
            // throwing.
            return safeConvertToBoolean(this.Payload.GetFirstValueByKeyString("app-agent-reregistration"));

        }

        /// <summary>
        /// Reads the key that setInitialAgentRegistrationAttempt writes, so an outgoing instance
        /// reports true once that setter has run.
        /// </summary>
        public virtual bool isInitialAgentRegistrationAttempt() {
            return this.Payload.GetFirstValueByKeyBool("initial-agent-registration-attempt");
        }

        /// <summary>
        /// Triggers a full agent configuration request to send initialization information
        /// </summary>
        /// <returns>true if the agent should send initialization information</returns>
        public virtual bool hasInitializationInfo() {
            // Read as a bool on every call; nothing in this class writes the app-agent-init key.
            return this.Payload.GetFirstValueByKeyBool("app-agent-init");

        }

        /// <summary>
        /// Send new agent host registration information to the controller
        /// </summary>
        /// <param name="hostInfo">the host name</param>
        /// <param name="nodeUniqueLocalId">the OMI unique node identifier</param>
        public virtual void setHostIdentifyingInfo(String hostInfo, String nodeUniqueLocalId) {
            // Fills the registration section: identity strings, runtime and assembly version text,
            // and a serialized list of node meta info pairs collected from the process and host.
            this.Payload.AddEntry("node-unique-local-id", nodeUniqueLocalId);
            // The enum is written by its member name through interpolation. setAccountKey and
            // setAgentType write the same key with the same value.
            this.Payload.AddEntry("agent-type", $"{AgentType.DOT_NET_APP_AGENT}");
            // Every node reports a fixed license unit count of one, sent as text.
            this.Payload.AddEntry("number-of-license-units", "1");
            // The full process command line is sent under the jvm-args key.
            this.Payload.AddEntry("jvm-args", Environment.CommandLine);
            string runtimeVersion = ManagedAgentApi.Instance.GetRuntimeVersion();
            // Builds one string whose fields are separated by '|': the CLR version, the executing
            // assembly's version, its formatted file version, and finally the release key text, in
            // that order.
            this.Payload.AddEntry("jvm-info",
                    "clr.version=" + runtimeVersion +
                       "|agent.version.assemblyversion=" + Assembly.GetExecutingAssembly().GetName().Version.ToString() +
                       "|agent.version.fileversion=" + AlviRel.Shared.Version.GetFileVersionFormatted(Assembly.GetExecutingAssembly()) +
                       "|" + AlviRel.Shared.Version.ConfigurationReleaseKeyText
                  );
            this.Payload.AddEntry("unique-host-identifier", hostInfo);
            this.Payload.AddEntry("os-info", SystemInformation.OsInfo);
            this.Payload.AddEntry("server-version", // We don't report any JVM info; just the app server name.
                SystemInformation.AppServerName);
            // The meta info pairs are collected in their own list and stored as one serialized
            // entry. setNodeMetaInfo can later decode that entry and extend it.
            Com.Ralbevel.Ee.Dto.Pb.NameValuePairList nvpl = new Com.Ralbevel.Ee.Dto.Pb.NameValuePairList();
            // Two process id values are sent: this one from Process, and another from
            // SystemUtils.getVMPID under the ProcessID name a few lines below.
            AddNameValuePair(nvpl, "windows-process-id", Process.GetCurrentProcess().Id.ToString());
            AddNameValuePair(nvpl, "dotnet-os-ver", Environment.OSVersion.VersionString);
            AddNameValuePair(nvpl, "clr-architecture", SystemInformation.ClrArchitecture);
            AddNameValuePair(nvpl, "appdomain", SystemInformation.AppDomainName);
            AddNameValuePair(nvpl, "process-identity", ProcessInformation.GetCurrentProcessIdentity());
            AddNameValuePair(nvpl, "configuration-file", SystemInformation.AppDomainConfigFile);
            AddNameValuePair(nvpl, "appdomain-id", AppDomain.CurrentDomain.Id.ToString());
            AddNameValuePair(nvpl, "ProcessID", com.alvirel.ee.util.system.SystemUtils.getVMPID());
            AddNameValuePair(nvpl, "alvirelHostName", hostInfo);
            // Add information about IIS if we are hosted under IIS.
            if (AlviRel.Common.Utilities.OsPlatformUtils.IsWindows) //IisInformation uses windows classes
            {
                // Each IIS detail is added only when it is available, so a host outside IIS sends
                // none of these names even on Windows.
                if (IisInformation.SiteName != null) {
                    AddNameValuePair(nvpl, "iis-site-name", IisInformation.SiteName);
                }
                // The IIS application name also needs the agent's IisApplicationNameEnabled switch
                // to be on, in addition to a non-empty name.
                if (DotNetAgent.Configuration.IisApplicationNameEnabled && (!string.IsNullOrEmpty(IisInformation.IisApplicationName))) {
                    AddNameValuePair(nvpl, "iis-application-name", IisInformation.IisApplicationName);
                }
                if (!string.IsNullOrEmpty(SystemInformation.AppPoolName)) {
                    AddNameValuePair(nvpl, "dotnet-apppool-name", SystemInformation.AppPoolName);
                }
                if (!string.IsNullOrEmpty(IisInformation.HostingEnvironmentApplicationId)) {
                    AddNameValuePair(nvpl, "iis-application-id", IisInformation.HostingEnvironmentApplicationId);
                }
                if (!string.IsNullOrEmpty(IisInformation.HostingEnvironmentApplicationPhysicalPath)) {
                    AddNameValuePair(nvpl, "iis-physical-path", IisInformation.HostingEnvironmentApplicationPhysicalPath);
                }
                if (!string.IsNullOrEmpty(IisInformation.HostingEnvironmentApplicationVirtualPath)) {
                    AddNameValuePair(nvpl, "iis-virtual-path", IisInformation.HostingEnvironmentApplicationVirtualPath);
                }
                // The IIS version is added only when the hosted-environment check passes and a
                // version string exists.
                if (IisInformation.IsHostedEnvironment && IisInformation.IisVersionString != null) {
                    AddNameValuePair(nvpl, "iis-version", IisInformation.IisVersionString);
                }
            }

            //Add information about the EC2 instance, if we are running in EC2.
            if (AlviRel.Agent.AwsInstanceInformation.IsAwsInstanceIdEnabled && AlviRel.Agent.AwsInstanceInformation.AwsInstanceId != null) {
                // Added only when the instance id feature is enabled and an id was actually found.
                AddNameValuePair(nvpl, "alvirelAwsInstanceId", AlviRel.Agent.AwsInstanceInformation.AwsInstanceId);

            }
            // Serialized once, after every optional pair is in the list. Pairs added to nvpl after
            // this line would not be sent.
            this.Payload.AddEntry("node-meta-info", ProtobufPayload.Convert(nvpl));
            // The static flag means only the first call across all instances logs the pairs. Later
            // calls still send the meta info but write nothing to the log.
            if (!nodeMetaInfoLogged) {
                Log.Info("Detected node meta info: ");
                for (int i = 0; i < nvpl.NamevaluepairList.Count; i++) {
                    Alvirel.Pb.Common.NameValuePair nvp = nvpl.NamevaluepairList[i];
                    Log.Info($"[Name: {nvp.Name}, Value: {nvp.Value}]");
                }
                nodeMetaInfoLogged = true;
            }
        }

        /// <summary>
        /// Appends one pair, turning a null name or value into empty text because protobuf string
        /// setters reject null. Pairs keep the order of the calls.
        /// </summary>
        private void AddNameValuePair(Com.Ralbevel.Ee.Dto.Pb.NameValuePairList list, string name, string val) {
            Alvirel.Pb.Common.NameValuePair nvp = new Alvirel.Pb.Common.NameValuePair();
            nvp = new Alvirel.Pb.Common.NameValuePair();
            nvp.Name = name ?? string.Empty;
            nvp.Value = val ?? string.Empty;
            list.NamevaluepairList.Add(nvp);
        }

        /// <summary>
        /// Inform the controller of the application name
        /// </summary>
        /// <param name="applicationName">the application name </param>
        public virtual void setApplicationName(String applicationName) {
            // Written as a plain string entry; a null name is passed to AddEntry as is.
            this.Payload.AddEntry("application-name", applicationName);
        }

        /// <summary>
        /// Inform the controller of the component name
        /// </summary>
        /// <param name="applicationComponentName">the component name</param>
        public virtual void setApplicationComponentName(String applicationComponentName) {
            // Written as a plain string entry under application-component-name.
            this.Payload.AddEntry("application-component-name", applicationComponentName);
        }

        /// <summary>
        /// Inform the controller of the component node name
        /// </summary>
        /// <param name="applicationComponentNodeName">the component node name</param>
        public virtual void setApplicationComponentNodeName(String applicationComponentNodeName) {
            // Written as a plain string entry under application-component-node-name.
            this.Payload.AddEntry("application-component-node-name", applicationComponentNodeName);
        }

        /// <summary>
        /// Inform the controller of the agent type
        /// </summary>
        /// <param name="agentType">the agent type (DOT_NET_APP_AGENT)</param>
        public virtual void setAgentType(AgentType? agentType) {

            // The agentType argument is not used. The entry always holds the .NET app agent name,
            // matching setAccountKey and setHostIdentifyingInfo.
            this.Payload.AddEntry("agent-type", $"{AgentType.DOT_NET_APP_AGENT}");
        }

        /// <summary>
        /// Inform the controller of the agent version
        /// </summary>
        /// <param name="version">the agent version in controller format</param>
        public virtual void setAgentVersion(string version) {
            // Stored as given; no format check is made here.
            this.Payload.AddEntry("agent-version", version);
        }

        /// <summary>
        /// Inform the controller of the controller version, which is unknown to the AppAgent, so this value is null
        /// </summary>
        /// <param name="version">the controller version in controller format</param>
        public virtual void setServerVersion(String version) {
            // setHostIdentifyingInfo writes this same key with the app server name. Which value a
            // reader sees first depends on call order and on how the payload stores repeated keys.
            this.Payload.AddEntry("server-version", version);
        }

        /// <summary>
        /// Request that the controller send a configuration timestamp
        /// </summary>
        /// <param name="timeStamp">the transaction name configuration timestamp</param>
        public virtual void setBTConfigTimestamp(long timeStamp) {
            // The response section matching this timestamp is decoded by getBTConfigurations from
            // the bt-sla-configuration key.
            this.Payload.AddEntry("bt-config-timestamp", timeStamp);
        }

        /// <summary>
        /// Continuing-segment counterpart of setBTConfigTimestamp. Its response section is decoded
        /// by getNonOriginatingBTConfiguration.
        /// </summary>
        public virtual void setBTConfigNonOriginatingTimestamp(long timeStamp) {
            this.Payload.AddEntry("bt-config-non-originating-timestamp", timeStamp);
        }

        /// <summary>
        /// Inform the controller of the auto REsolution Mode
        /// </summary>
        /// <param name="autoResolution">the true/false value for auto-resolution mode</param>
        public virtual void setAutoResolution(bool autoResolution) {
            // Stored as a bool entry. isAutoResolution reads the same key, so an outgoing instance
            // reports back what was set here.
            this.Payload.AddEntry("auto-naming-mode", autoResolution);
        }

        /// <summary>
        /// Retrieve the AutoResolution Mode as sent from the controller
        /// </summary>
        /// <returns>trie if the agent should be in AutoResolution moide</returns>
        public virtual bool isAutoResolution() {
            // Reads the auto-naming-mode key as a bool, the same key and type that
            // setAutoResolution writes.
            return this.Payload.GetFirstValueByKeyBool("auto-naming-mode");
        }

        /// <summary>
        /// Maps one threshold message, passing null through. The evaluation type arrives as an enum
        /// name, and Enum.Parse throws on a name that ThresholdEvaluationType does not define,
        /// which fails the whole getBTConfigurations call.
        /// </summary>
        RequestThreshold Convert(Com.Ralbevel.Ee.Dto.Pb.RequestThreshold rt) {
            if (rt == null) {
                return null;
            }
            RequestThreshold retnVal = new RequestThreshold();
            retnVal.setEvaluationType((ThresholdEvaluationType)Enum.Parse(typeof(ThresholdEvaluationType), rt.EvaluationType));
            retnVal.setPercentageThreshold(rt.PercentageThreshold);
            retnVal.setPercentageThresholdEvaluationMinutes(rt.PercentageThresholdEvaluationMinutes);
            retnVal.setStandardDeviationThreshold(rt.StandardDeviationThreshold);
            retnVal.setStaticThresholdInMillis(rt.StaticThresholdInMillis);
            return retnVal;
        }

        /// <summary>
        /// Shared decoder for the originating and continuing BT sections, selected by payload key.
        /// It returns null when the section is absent, and otherwise a BTConfigurations holding the
        /// section timestamp and a map keyed by BT id.
        /// </summary>
        BTConfigurations getBTConfigurations(string field) {
            Com.Ralbevel.Ee.Dto.Pb.BTConfigurations pb_btconfigurations = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.BTConfigurations.Parser, this.Payload.GetFirstValueByKey(field));
            if (pb_btconfigurations == null) {
                return null;
            }

            ADMap<long?, BTConfiguration> entries = new ADHashMap<long?, BTConfiguration>();
            foreach (Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry config in pb_btconfigurations.Configs.Entry) {
                // Keys arrive as decimal strings and are converted with Convert.ToInt64; for
                // example, "42" becomes 42, and text that is not a number throws FormatException.
                long btID = System.Convert.ToInt64(config.Key);
                BTConfiguration btconfig = new BTConfiguration();
                // SafeConvertEntryValue decodes the entry's bytes. When it yields null, the BT
                // still gets an entry, with zero-length id arrays instead of null ones.
                Com.Ralbevel.Ee.Dto.Pb.BTConfiguration pb_config = ProtobufPayload.SafeConvertEntryValue(Com.Ralbevel.Ee.Dto.Pb.BTConfiguration.Parser, config);
                if (pb_config == null) {
                    // Only these three arrays are filled in the undecodable case. Policy,
                    // thresholds, SLA and the EUM flag keep the DTO's defaults.
                    btconfig.setDataGathererIds(new long[0]);
                    btconfig.setAsyncTransactionConfigIds(new long[0]);
                    btconfig.setOriginatingNodesIdsInDevMode(new long[0]);
                } else {
                    btconfig.setEnabledForEUM(pb_config.EnabledForEUM);
                    // Repeated fields in generated protobuf code are not null, so in practice all
                    // three arrays are set, possibly with length zero.
                    if (pb_config.DataGathererIds != null) {
                        btconfig.setDataGathererIds(new List<long>(pb_config.DataGathererIds).ToArray());
                    }
                    if (pb_config.AsyncTransactionConfigIds != null) {
                        btconfig.setAsyncTransactionConfigIds(new List<long>(pb_config.AsyncTransactionConfigIds).ToArray());
                    }
                    if (pb_config.OriginatingNodesIdsInDevMode != null) {
                        btconfig.setOriginatingNodesIdsInDevMode(new List<long>(pb_config.OriginatingNodesIdsInDevMode).ToArray());
                    }

                    // Every snapshot policy value is copied one to one. When the policy
                    // sub-message is absent, the DTO is given no policy at all.
                    if (pb_config.Policy != null) {
                        SnapshotCollectionPolicy policy = new SnapshotCollectionPolicy();
                        policy.setAutomaticCollectionEnabled(pb_config.Policy.AutomaticCollectionEnabled);
                        policy.setAutomaticErrorVolumePercentageThreshold(pb_config.Policy.AutomaticErrorVolumePercentageThreshold);
                        policy.setAutomaticSlowVolumePercentageThreshold(pb_config.Policy.AutomaticSlowVolumePercentageThreshold);
                        policy.setCollectingOnDemandSnapshots(pb_config.Policy.CollectingOnDemandSnapshots);
                        policy.setCollectOutliersOnlyOnSLAViolation(pb_config.Policy.CollectOutliersOnlyOnSLAViolation);
                        policy.setCollectSnapshotForEveryNMinutesEnabled(pb_config.Policy.CollectSnapshotForEveryNMinutesEnabled);
                        policy.setCollectSnapshotOnSLAViolationEnabled(pb_config.Policy.CollectSnapshotOnSLAViolationEnabled);
                        policy.setMaxAttemptsForOutliersOnSLAViolation(pb_config.Policy.MaxAttemptsForOutliersOnSLAViolation);
                        policy.setMinuteFrequency(pb_config.Policy.MinuteFrequency);
                        policy.setNthOccurance(pb_config.Policy.NthOccurance);
                        policy.setNumberOfOnDemandSnapshotsToCollect(pb_config.Policy.NumberOfOnDemandSnapshotsToCollect);
                        policy.setNumberOfSnapshotsToCollectOnSLAViolation(pb_config.Policy.NumberOfSnapshotsToCollectOnSLAViolation);
                        policy.setOccuranceSnapshotCollectionEnabled(pb_config.Policy.OccuranceSnapshotCollectionEnabled);
                        policy.setOnDemandSnapshotCollectionDurationInMinutes(pb_config.Policy.OnDemandSnapshotCollectionDurationInMinutes);
                        policy.setOnDemandSnapshotCollectionRemainingDurationInMinutes(pb_config.Policy.OnDemandSnapshotCollectionRemainingDurationInMinutes);
                        policy.setOnSLAViolationSnapshotCollectionDurationInMinutes(pb_config.Policy.OnSLAViolationSnapshotCollectionDurationInMinutes);
                        policy.setOnWarningThresholdViolation(pb_config.Policy.OnWarningThresholdViolation);
                        btconfig.setPolicy(policy);
                    }

                    // All four slow thresholds go through the Convert overload above, which passes
                    // null through for any threshold the controller left out.
                    if (pb_config.RequestThresholds != null) {
                        BTRequestThresholds btrt = new BTRequestThresholds();
                        btrt.setContinuingSegmentSlowThreshold(this.Convert((pb_config.RequestThresholds.ContinuingSegmentSlowThreshold)));
                        btrt.setExitCallSlowThreshold(this.Convert((pb_config.RequestThresholds.ExitCallSlowThreshold)));
                        btrt.setStartingNodeExtremelySlowThreshold(this.Convert((pb_config.RequestThresholds.StartingNodeExtremelySlowThreshold)));
                        btrt.setStartingNodeSlowThreshold(this.Convert((pb_config.RequestThresholds.StartingNodeSlowThreshold)));
                        // Stall settings copy the absolute flag, the absolute time in seconds and
                        // the SLA violation multiplier exactly as sent.
                        if (pb_config.RequestThresholds.StallConfig != null) {
                            StallConfiguration sc = new StallConfiguration();
                            Com.Ralbevel.Ee.Dto.Pb.StallConfiguration pb_stallconfig = pb_config.RequestThresholds.StallConfig;
                            sc.setAbsolute(pb_stallconfig.Absolute);
                            sc.setAbsoluteTimeInSecs(pb_stallconfig.AbsoluteTimeInSecs);
                            sc.setBtSLAViolationMultiplier(pb_stallconfig.BtSLAViolationMultiplier);
                            btrt.setStallConfig(sc);
                        }

                        if (pb_config.RequestThresholds.PercentileConfig != null) {
                            PercentileConfiguration pbc = new PercentileConfiguration();
                            Com.Ralbevel.Ee.Dto.Pb.PercentileConfiguration pb_percentileconfig = pb_config.RequestThresholds.PercentileConfig;
                            pbc.setEnabled(pb_percentileconfig.Enabled);
                            // Percentile values are copied in their original order as a float
                            // array.
                            pbc.setPercentileValues(new List<float>(pb_percentileconfig.PercentileValues).ToArray());
                            btrt.setPercentileConfig(pbc);
                        }

                        btconfig.setRequestThresholds(btrt);
                    }

                    if (pb_config.Sla != null) {
                        // Our new SLA definition has an analog in our older 2.2 compatible one.  It turns out that the only parts
                        // that are used in negotiation are the AverageResponseTimeThreshold and the ErrorsPerMinuteThreshold.
                        // The FSM agent isn't passed the other thresholds.
                        SLA sla = new SLA();
                        if (pb_config.Sla.AverageResponseTimeThreshold != null) {
                            Threshold threshold = new Threshold();
                            Com.Ralbevel.Ee.Dto.Pb.Threshold pb_Threshold = pb_config.Sla.AverageResponseTimeThreshold;
                            // A zero critical value counts as unset and leaves the Threshold
                            // default in place. The enabled flag is copied either way, so a
                            // threshold can be enabled with its default value.
                            if (pb_Threshold.CriticalThreshold != 0) {
                                threshold.setCritical(pb_Threshold.CriticalThreshold);
                            }
                            threshold.setCriticalThresholdEnabled(pb_Threshold.CriticalThresholdEnabled);
                            if (pb_Threshold.WarningThreshold != 0) {
                                threshold.setWarning(pb_Threshold.WarningThreshold);
                            }
                            threshold.setWarningThresholdEnabled(pb_Threshold.WarningThresholdEnabled);
                            sla.setAverageResponseTimeThreshold(threshold);
                        }
                        // Same zero-means-unset rule as the response time threshold above, applied
                        // to errors per minute.
                        if (pb_config.Sla.ErrorsPerMinuteThreshold != null) {
                            Threshold threshold = new Threshold();
                            Com.Ralbevel.Ee.Dto.Pb.Threshold pb_Threshold = pb_config.Sla.ErrorsPerMinuteThreshold;
                            if (pb_Threshold.CriticalThreshold != 0) {
                                threshold.setCritical(pb_Threshold.CriticalThreshold);
                            }
                            threshold.setCriticalThresholdEnabled(pb_Threshold.CriticalThresholdEnabled);
                            if (pb_Threshold.WarningThreshold != 0) {
                                threshold.setWarning(pb_Threshold.WarningThreshold);
                            }
                            threshold.setWarningThresholdEnabled(pb_Threshold.WarningThresholdEnabled);
                            sla.setErrorsPerMinuteThreshold(threshold);
                        }
                        btconfig.setSla(sla);
                    }
                }
                // The BT gets its map entry whether or not its value decoded, so each key in the
                // section yields one BTConfiguration.
                entries.put(btID, btconfig);
            }
            // The section timestamp from the message travels with the map, so callers get the data
            // and its version together.
            return new BTConfigurations(pb_btconfigurations.Timestamp, entries);
        }

        /// <summary>
        /// Retrieve the transaction naming configuration section from the controller response
        /// </summary>
        /// <returns>a BTConfigurations object</returns>
        public virtual BTConfigurations getBTConfigurations() {
            // Originating BT settings come from the bt-sla-configuration key through the shared
            // decoder.
            return getBTConfigurations("bt-sla-configuration");
        }

        /// <summary>
        /// Retrieve the originating transaction naming configuration section from the controller response
        /// </summary>
        /// <returns>a BTConfigurations object</returns>
        public virtual BTConfigurations getNonOriginatingBTConfiguration() {
            // Continuing-segment settings come from the bt-continuing-sla-configuration key
            // through the same decoder.
            return getBTConfigurations("bt-continuing-sla-configuration");
        }

        /// <summary>
        /// Also copied into getApplicationConfiguration as the async activity support flag.
        /// </summary>
        public bool isUseNewAsyncActivityTracking() {
            return this.Payload.GetFirstValueByKeyBool("use-new-async-activity-tracking");
        }

        /// <summary> 
        /// Obtain the call graph configuration section from the controller response.  This contains all btsnapshot
        /// configuration settings
        /// 
        /// {@inheritDoc}
        /// </summary>
        public virtual ApplicationConfiguration getApplicationConfiguration() {

            // Returns the cached object, so the sections below are read at most once per instance
            // after a successful build.
            if (this._applicationConfiguration != null) {
                return this._applicationConfiguration;
            }
            // Only the call graph section decides whether an application configuration exists.
            // When it is absent, the method returns null even if EUM, stall or error sections are
            // present.
            Com.Ralbevel.Ee.Dto.Pb.CallGraphConfiguration pb_cgc = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.CallGraphConfiguration.Parser, this.Payload.GetFirstValueByKey("callgraph-configuration-service"));
            if (pb_cgc == null) {
                return null;
            }
            CallGraphConfiguration cfg = new CallGraphConfiguration();
            cfg.setExcludedPackages(new List<string>(pb_cgc.ExcludedPackages).ToArray());
            cfg.setIncludedPackages(new List<string>(pb_cgc.IncludedPackages).ToArray());
            cfg.setMinDurationForJDBCCallsInMilliSeconds(pb_cgc.MinDurationForJDBCCallsInMilliSeconds);
            cfg.setRawSQL(pb_cgc.RawSQL);
            cfg.setSamplingRateInMilliSeconds(pb_cgc.SamplingRateInMilliSeconds);
            // Hotspots are switched off no matter what the controller sends, which matches the
            // hotspot members near the end of the class that return fixed values.
            cfg.setHotspotsEnabled(false);
            ApplicationConfiguration appcfg = new ApplicationConfiguration();
            appcfg.setCallGraphConfiguration(cfg);
            // The other sections come from their own getters. getErrorConfig also sets static
            // interceptor switches, so building this object can change logging behaviour for the
            // whole process.
            appcfg.setEumConfiguration(getEUMConfiguration());
            appcfg.setLastModificationTimestamp(getApplicationConfigTimestamp());
            appcfg.setStallConfig(getStallConfig());
            appcfg.setErrorConfig(getErrorConfig());
            // getInstrumentationLevel throws when the instrumentation-level text is not a member
            // name, and that aborts this method before anything is cached.
            appcfg.setInstrumentationLevel(getInstrumentationLevel());
            appcfg.setSnapshotQuietTimePostSLAFailureInMinutes(this.Payload.GetFirstValueByKeyInt("sla-quiet-time"));
            appcfg.setAsyncActivitySupported(isUseNewAsyncActivityTracking());
            // Cached only after every part has been built, so a throw above leaves the cache empty
            // and the next call starts over.
            this._applicationConfiguration = appcfg;
            return this._applicationConfiguration;
        }

        /// <summary>
        /// Sets the configuration timestamp for the controller application configuration section
        /// </summary>
        /// <param name="timestamp">the last configuration timestamp returned in the response</param>
        public virtual void setApplicationConfigTimestamp(long timestamp) {
            // Written under the same key that getApplicationConfigTimestamp reads, and that
            // getApplicationConfiguration copies as the last modification timestamp.
            this.Payload.AddEntry("application-configuration-timestamp", timestamp);

        }

        /// <summary>
        /// Obtains the application level configuration timestamp from the controller
        /// </summary>
        /// <returns>the configuration timestamp from the controller</returns>
        public virtual long getApplicationConfigTimestamp() {
            // Read as a long from the same key that setApplicationConfigTimestamp writes; the
            // helper's default covers a missing entry.
            return this.Payload.GetFirstValueByKeyLong("application-configuration-timestamp");
        }

        /// <summary>
        /// Request that the controller send DataGatherer configuration in the response
        /// </summary>
        /// <param name="timestamp">the data gatherer configuration timestamp to be sent</param>
        public virtual void setDataGathererConfigTimestamp(long timestamp) {
            // The matching response section is decoded by getDataGathererConfigurations from
            // data-gatherer-config.
            this.Payload.AddEntry("data-gatherer-config-timestamp", timestamp);
        }

        /// <summary>
        /// Request that the controller send InfoPoint configuration in the response
        /// </summary>
        /// <param name="timestamp">the data gatherer configuration timestamp to be sent</param>
        public virtual void setInfoPointGathererConfigTimestamp(long timestamp) {
            // The matching response section is decoded by getInfoPointGathererConfigurations from
            // info-point-gatherer-config.
            this.Payload.AddEntry("info-point-gatherer-config-timestamp", timestamp);
        }
        /// <summary>
        /// Csutom(.NET error detection) : Retrieve the .net error detection configuration section from the controller response
        /// </summary>
        /// <returns>an ErrorConfiguration object</returns>
        public virtual ErrorConfiguration getErrorConfig() {

            // A cached configuration is returned without re-applying the interceptor switches
            // below; they were set when it was first decoded.
            if (this._ec != null) {
                return this._ec;
            }
            Com.Ralbevel.Ee.Dto.Pb.DotNetErrorConfiguration pb_dnec = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.DotNetErrorConfiguration.Parser, this.Payload.GetFirstValueByKey("bt-error-configuration"));
            // Conversion is delegated to MultiAppWideConfigurationRequest. A null result is stored
            // as null, so the next call retries the decode.
            this._ec = MultiAppWideConfigurationRequest.Convert(pb_dnec);
            if (this._ec == null) {
                return null;
            }
            // Each static Disable switch is set from the controller's flags. The last
            // configuration decoded by any instance therefore controls these interceptors for the
            // whole process, and the log4net and NLog flags each drive both an exception
            // interceptor and a message interceptor.
            EventLogErrorInterceptor.Disable = this._ec.isDisableEventLog();
            log4netExceptionInterceptor.Disable = this._ec.isDisableLog4NetLogging();
            log4netMessageInterceptor.Disable = this._ec.isDisableLog4NetLogging();
            NLogExceptionInterceptor.Disable = this._ec.isDisableNLog();
            ANLogMessageInterceptor.Disable = this._ec.isDisableNLog();
            TraceErrorInterceptor.Disable = this._ec.isDisableSystemTrace();
            return this._ec;
        }

        /// <summary>
        /// Retrieve the stall detection section from the controller response
        /// </summary>
        /// <returns>a StallConfiguration object</returns>
        public virtual StallConfiguration getStallConfig() {
            // Not cached: each call decodes the bt-stall-configuration entry again and returns a
            // new object.
            Com.Ralbevel.Ee.Dto.Pb.StallConfiguration pb_sc = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.StallConfiguration.Parser, this.Payload.GetFirstValueByKey("bt-stall-configuration"));
            if (pb_sc == null) {
                return null;
            }

            StallConfiguration sc = new StallConfiguration();
            sc.setAbsolute(pb_sc.Absolute);
            sc.setAbsoluteTimeInSecs(pb_sc.AbsoluteTimeInSecs);
            sc.setBtSLAViolationMultiplier(pb_sc.BtSLAViolationMultiplier);
            return sc;
        }
        /// <summary>
        /// Explicit interface implementation, needed because the interface returns a nullable enum
        /// while the public method returns a plain one. It only forwards the call.
        /// </summary>
        InstrumentationLevel? IAppAgentConfigurationRequest.getInstrumentationLevel() {
            return getInstrumentationLevel();
        }
        /// <summary>
        /// Retrieve the Instrumentation Level from the controller response
        /// </summary>
        /// <returns>the InstrumentationLevel</returns>
        public virtual InstrumentationLevel getInstrumentationLevel() {
            // The level travels as an enum member name. Enum.Parse throws when the text names no
            // member, so callers get an exception rather than a default level.
            return (InstrumentationLevel)Enum.Parse(typeof(InstrumentationLevel), this.Payload.GetFirstValueByKeyString("instrumentation-level"));
        }

        /// <summary>
        /// Request that the controller send custom match point configuration in the response
        /// </summary>
        /// <param name="ts">the custom match point configuration timestamp to be sent</param>
        public virtual void setCustomExitPointDefTimestamp(long ts) {
            // Custom exit point definitions for this timestamp come back through
            // getCustomExitPointDefinitons.
            this.Payload.AddEntry("custom-exit-point-definition-timestamp", ts);
        }

        /// <summary>
        /// Request that the controller send CacheConfigurationInfo configuration in the response
        /// </summary>
        /// <param name="timestamp">the CacheConfigurationInfo config timestamp to be sent</param>
        public virtual void setCacheConfigurationInfoTimestamp(long timestamp) {
            // getCacheConfigurationInfo returns null on every call, so only this timestamp is
            // exchanged for the cache section.
            this.Payload.AddEntry("cache-configuration-info-timestamp", timestamp);
        }

        /// <summary>
        /// Request for memory configuration
        /// </summary>
        /// <param name="timestamp">the last configuration timestamp returned in the response</param>
        public virtual void setMemoryConfigurationInfoTimestamp(long timestamp) {
            // The matching response section is decoded by getMemoryConfigurationInfo from
            // memory-configuration-info.
            this.Payload.AddEntry("memory-configuration-info-timestamp", timestamp);
        }

        /// <summary>
        /// Request for app agent operation information
        /// </summary>
        /// <param name="timestamp">the timestamp of the last operation that the agent received</param>
        public virtual void setAppAgentOperationInfoTimestamp(long timestamp) {
            // The getter below reads the same key, so on an outgoing instance it returns the value
            // written here.
            this.Payload.AddEntry("app-agent-operation-info-timestamp", timestamp);
        }

        /// <summary>
        /// Read as a long with the helper's default when the key is missing.
        /// </summary>
        public virtual long getAppAgentOperationInfoTimestamp() {
            return this.Payload.GetFirstValueByKeyLong("app-agent-operation-info-timestamp");
        }

        /// <summary>
        /// Decodes a two-level map from nested Entries messages: outer keys map to inner maps, and
        /// inner keys map to string arrays. For example, outer "7" holding inner "3" with strings
        /// "a" and "b" becomes 7 mapped to (3 mapped to ["a", "b"]).
        /// </summary>
        public virtual ADMap<long?, ADMap<long?, String[]>> getBTRuleDiagnosticSessions() {
            Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries pb_responseEntries = ProtobufPayload.Convert(Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Parser, this.Payload.GetFirstValueByKey(BT_RULE_DIAGNOSTIC_SESSIONS));

            if (pb_responseEntries == null) {
                return null;
            }
            ADMap<long?, ADMap<long?, String[]>> entries = new ADHashMap<long?, ADMap<long?, String[]>>();
            foreach (Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry entry in pb_responseEntries.Entry) {
                // Both levels of keys are decimal strings converted with Convert.ToInt64, so a key
                // that is not a number throws FormatException.
                long entryKey = System.Convert.ToInt64(entry.Key);
                ADMap<long?, String[]> entriesForRuleId = new ADHashMap<long?, String[]>();

                Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries pb_batchIdVsSessionId = ProtobufPayload.SafeConvertEntryValue(Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Parser, entry);
                // An outer value that fails to decode still produces an empty inner map for its
                // key, rather than dropping the key.
                if (pb_batchIdVsSessionId != null) {
                    foreach (Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry pb_batchIdVsSessionId_Entry in pb_batchIdVsSessionId.Entry) {
                        long batchIdVsSessionIdKey = System.Convert.ToInt64(pb_batchIdVsSessionId_Entry.Key);
                        Com.Ralbevel.Ee.Rest.Controller.Proto.Request.StringList pb_sessionIdList = ProtobufPayload.SafeConvertEntryValue(Com.Ralbevel.Ee.Rest.Controller.Proto.Request.StringList.Parser, pb_batchIdVsSessionId_Entry);
                        List<String> sessionIdList = new List<String>();
                        // An inner value that fails to decode becomes a zero-length string array,
                        // never null.
                        if (pb_sessionIdList != null) {
                            foreach (String sessionId in pb_sessionIdList.StringList_) {
                                sessionIdList.Add(sessionId);
                            }
                        }
                        entriesForRuleId.put(batchIdVsSessionIdKey, sessionIdList.ToArray());
                    }

                }
                entries.put(entryKey, entriesForRuleId);
            }
            return entries;
        }

        /// <summary>
        /// Each entry's value is a positional string list: the session text first and its
        /// occurrence count second. It is turned into a two-element object array holding that
        /// string and an int.
        /// </summary>
        public virtual ADMap<long?, Object[]> getOnDemandDiagnosticSessions() {
            Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries pb_responseEntries = ProtobufPayload.Convert(Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Parser, this.Payload.GetFirstValueByKey(ON_DEMAND_DIAGNOSTIC_SESSIONS));
            if (pb_responseEntries == null) {
                return null;
            }
            ADMap<long?, Object[]> entries = new ADHashMap<long?, Object[]>();
            foreach (Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry entry in pb_responseEntries.Entry) {
                long entryKey = System.Convert.ToInt64(entry.Key);
                Com.Ralbevel.Ee.Rest.Controller.Proto.Request.StringList pb_stringList = ProtobufPayload.SafeConvertEntryValue(Com.Ralbevel.Ee.Rest.Controller.Proto.Request.StringList.Parser, entry);
                if (pb_stringList != null) {
                    var v = new List<String>(pb_stringList.StringList_).ToArray();
                    // Each decoded list must hold at least two strings. Indexing past the end
                    // would throw ArgumentOutOfRangeException and abort the whole map.
                    String idString = v[0];
                    String numOccurrences = v[1];
                    String session = idString;
                    // The count is parsed with Convert.ToInt32, so ["s1", "5"] becomes the pair
                    // {"s1", 5}, while text that is not a number throws FormatException.
                    int count = System.Convert.ToInt32(numOccurrences);
                    Object[] data = {session, count};
                    entries.put(entryKey, data);
                }
            }
            return entries;
        }

        /// <summary>
        /// Sets the account key and agent type in the outbound request
        /// </summary>
        /// <param name="accountKey">the account key to be sent in the outbound request</param>
        public virtual void setAccountKey(String accountKey) {
            // Writes agent-type alongside the key, so any request carrying an account key also
            // names the .NET agent type.
            this.Payload.AddEntry("agent-type", $"{AgentType.DOT_NET_APP_AGENT}");
            // A null key is sent as empty text, because the entry always needs a string value.
            this.Payload.AddEntry("account-key", accountKey == null ? "" : accountKey);

        }

        /// <summary>
        /// Retrieve the application diagnostic data information from the response
        /// </summary>
        /// <returns>the diagnostic data information, or null if no information is available</returns>
        public virtual ApplicationDiagnosticDataInfo getApplicationDiagnosticDataInfo() {

            // Decoded fresh on each call from application-diagnostic-data-info. An absent entry
            // gives null instead of an empty info object.
            Com.Ralbevel.Ee.Dto.Pb.ApplicationDiagnosticDataInfo pbApplicationDiagnosticDataInfo = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.ApplicationDiagnosticDataInfo.Parser, this.Payload.GetFirstValueByKey("application-diagnostic-data-info"));
            if (pbApplicationDiagnosticDataInfo == null) {
                return null;
            }
            ApplicationDiagnosticDataInfo appDiagDataInfo = new ApplicationDiagnosticDataInfo();
            appDiagDataInfo.setTimestamp(pbApplicationDiagnosticDataInfo.Timestamp);
            ADMap<String, ICollection<long?>> addTypeVsExcludedIds = new ADHashMap<String, ICollection<long?>>();
            // Each entry key is a type name mapped to excluded ids. A value that fails to decode
            // gives an empty list for its key rather than skipping the key.
            foreach (Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry entry in pbApplicationDiagnosticDataInfo.ADDTypeVsExcludedIds.Entry) {
                String entryKey = entry.Key;
                List<long?> ids = new List<long?>();
                Com.Ralbevel.Ee.Rest.Controller.Proto.Request.LongList pb_longList = ProtobufPayload.SafeConvertEntryValue(Com.Ralbevel.Ee.Rest.Controller.Proto.Request.LongList.Parser, entry);
                if (pb_longList != null) {
                    foreach (long l in pb_longList.Int64List) {
                        ids.Add(l);
                    }
                }
                addTypeVsExcludedIds.put(entryKey, ids);
            }
            appDiagDataInfo.setADDTypeVsExcludedIds(addTypeVsExcludedIds);

            return appDiagDataInfo;

        }

        /// <summary>
        /// Converts the controller's pending operations: ids to cancel and new operations to start,
        /// each copied into DTO lists.
        /// </summary>
        public virtual AppAgentOperationInfo getAppAgentOperationInfo() {
            Com.Ralbevel.Ee.Dto.Pb.AppAgentOperationInfo appAgentOperationPb = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.AppAgentOperationInfo.Parser, this.Payload.GetFirstValueByKey("app-agent-operation-info"));
            if (appAgentOperationPb == null) {
                return null;
            }
            AppAgentOperationInfo appAgentOperationInfo = new AppAgentOperationInfo();
            // Repeated fields are not null in generated code, so both lists are in practice always
            // set, possibly empty.
            if (appAgentOperationPb.CancelOperationIds != null) {
                List<long?> cancelOpIds = new List<long?>();
                foreach (long id in appAgentOperationPb.CancelOperationIds) {
                    cancelOpIds.Add(id);
                }
                appAgentOperationInfo.setCancelOperationIds(cancelOpIds);
            }

            if (appAgentOperationPb.NewOperations != null) {
                List<AppAgentOperation> appAgentOps = new List<AppAgentOperation>();
                foreach (Com.Ralbevel.Ee.Dto.Pb.AppAgentOperation pb_appAgentOp in appAgentOperationPb.NewOperations) {
                    AppAgentOperation appAgentOpDTO = new AppAgentOperation();
                    // Uses the EntityDefinition overload of Convert further down, which turns a
                    // missing affected entity into null.
                    appAgentOpDTO.setAffectedEntity(Convert(pb_appAgentOp.AffectedEntity));
                    appAgentOpDTO.setApplicationComponentNodeId(pb_appAgentOp.ApplicationComponentNodeId);
                    appAgentOpDTO.setDescription(pb_appAgentOp.Description);
                    // The id and version live in the Parent sub-message of each operation.
                    appAgentOpDTO.setId(pb_appAgentOp.Parent.Id);
                    appAgentOpDTO.setOperationName(pb_appAgentOp.OperationName);
                    List<NameValuePair> properties = new List<NameValuePair>();
                    ProtobufPayloadHelper.Convert((IList<NameValuePair>)properties, (IList<Alvirel.Pb.Common.NameValuePair>)pb_appAgentOp.Properties);
                    appAgentOpDTO.setProperties(properties.ToArray());
                    appAgentOpDTO.setStartTime(pb_appAgentOp.StartTime);
                    // The status arrives as an enum name. An unknown name throws and aborts
                    // conversion of the entire operation list.
                    appAgentOpDTO.setStatus((AppAgentOperationStatus)Enum.Parse(typeof(AppAgentOperationStatus), pb_appAgentOp.Status));
                    appAgentOpDTO.setVersion(pb_appAgentOp.Parent.Version);
                    appAgentOps.Add(appAgentOpDTO);
                }
                appAgentOperationInfo.setNewOperations(appAgentOps);
            }

            return appAgentOperationInfo;
        }

        /// <summary>
        /// Maps an entity reference, passing null through. The type is parsed by enum name, so
        /// unknown text throws.
        /// </summary>
        EntityDefinition Convert(Com.Ralbevel.Ee.Dto.Pb.EntityDefinition pb_ed) {
            if (pb_ed == null) {
                return null;
            }
            EntityDefinition ed = new EntityDefinition();
            ed.setEntityId(pb_ed.EntityId);
            ed.setEntityType((EntityType)Enum.Parse(typeof(EntityType), pb_ed.EntityType));
            return ed;
        }

        /// <summary>
        /// Retrieve BTs marked for collecting BackgroundTransactions data. 
        /// </summary>
        /// <returns>background transactions</returns>
        public virtual LatestConfigChangeInfo<ADHashSet<long?>> getBackgroundTransactions() {
            // The timestamp is read first and paired with the decoded set, so callers receive the
            // set together with its version.
            return getLatestConfigChangeInfo(AppAgentConfigurationRequest.BACKGROUND_TRANSACTIONS, getBackgroundTransactionsTimestamp());
        }

        /// <summary>
        /// Shared by the background and analytics-enabled BT getters. It decodes a protobuf list of
        /// longs under the given key into a set and pairs it with the timestamp passed in; for
        /// example, [5, 9] gives a set of 5 and 9.
        /// </summary>
        LatestConfigChangeInfo<ADHashSet<long?>> getLatestConfigChangeInfo(String key, long timestamp) {
            Com.Ralbevel.Ee.Rest.Controller.Proto.Request.LongList pb_longList = ProtobufPayload.Convert(Com.Ralbevel.Ee.Rest.Controller.Proto.Request.LongList.Parser, this.Payload.GetFirstValueByKey(key));
            if (pb_longList == null) {
                return null;
            }
            ADHashSet<long?> setOfLongs = new ADHashSet<long?>();
            foreach (long l in pb_longList.Int64List) {
                setOfLongs.add(l);
            }
            return new LatestConfigChangeInfo<ADHashSet<long?>>(timestamp, setOfLongs);
        }

        /// <summary>
        /// Retrieve the background transactions timestamp
        /// </summary>
        /// <returns>a timestamp</returns>
        public virtual long getBackgroundTransactionsTimestamp() {

            // Passes -1 as the fallback for a missing entry; the other long getters in this class
            // use the overload without an explicit fallback.
            return this.Payload.GetFirstValueByKeyLong(AppAgentConfigurationRequest.BACKGROUND_TRANSACTIONS_TIMESTAMP, -1);
        }

        /// <summary>
        /// Retrieve a binary encoded version of the Node ID resolution map
        /// </summary>
        /// <returns>the node resolution configuration</returns>
        public virtual MachinesIPPortConfig getBinaryIPConfig() {
            // Same key as getIPConfig, but decoded here as a protobuf message instead of being
            // returned as text.
            Com.Ralbevel.Ee.Dto.Pb.MachinesIPPortConfig pb_machinesIPPortConfig = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.MachinesIPPortConfig.Parser, this.Payload.GetFirstValueByKey("backend-resolution-service"));
            if (pb_machinesIPPortConfig == null) {
                return null;
            }
            MachinesIPPortConfig miPPortConfig = new MachinesIPPortConfig();
            miPPortConfig.setApplicationId(pb_machinesIPPortConfig.ApplicationId);
            Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries pb_componentIdVsNodeIdVsResolutionInfo = pb_machinesIPPortConfig.ComponentIdVsNodeIdVsResolutionInfo;
            // The node-keyed map and the unresolved-id-keyed map share one decoder and are each
            // set only when their message is present.
            if (pb_componentIdVsNodeIdVsResolutionInfo != null) {

                // Converts the component-to-node-to-resolution nesting into DTO maps.
                var entries = GetEntriesForNodeResolutionMap(pb_componentIdVsNodeIdVsResolutionInfo);
                miPPortConfig.setComponentIdVsNodeIdVsResolutionInfo(entries);
            }
            Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries pb_componentIdVsUnresolvedIdVsResolutionInfo = pb_machinesIPPortConfig.ComponentIdVsUnresolvedIdVsResolutionInfo;
            if (pb_componentIdVsUnresolvedIdVsResolutionInfo != null) {

                var entries = GetEntriesForNodeResolutionMap(pb_componentIdVsUnresolvedIdVsResolutionInfo);
                miPPortConfig.setComponentIdVsUnresolvedIdVsResolutionInfo(entries);
            }
            miPPortConfig.setCurrentNodeComponentId(pb_machinesIPPortConfig.CurrentNodeComponentId);
            miPPortConfig.setNodeName(pb_machinesIPPortConfig.NodeName);
            miPPortConfig.setNodeUniqueLocalId(pb_machinesIPPortConfig.NodeUniqueLocalId);
            miPPortConfig.setTimestamp(pb_machinesIPPortConfig.Timestamp);
            miPPortConfig.setNodeName(pb_machinesIPPortConfig.NodeName);
            return miPPortConfig;
        }

        /// <summary>
        /// Builds component id mapped to (inner id mapped to a NodeResolutionInfo array) from two
        /// levels of nested entries. A component whose value fails to decode is left out entirely,
        /// while an inner entry that fails becomes an empty array.
        /// </summary>
        ADHashMap<long?, ADMap<long?, NodeResolutionInfo[]>> GetEntriesForNodeResolutionMap(Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries entries) {
            ADHashMap<long?, ADMap<long?, NodeResolutionInfo[]>> entriesPerComponent = new ADHashMap<long?, ADMap<long?, NodeResolutionInfo[]>>();
            foreach (Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry componentEntry in entries.Entry) {
                long componentEntryKey = System.Convert.ToInt64(componentEntry.Key);

                Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries pb_nodeResolution = ProtobufPayload.SafeConvertEntryValue(Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Parser, componentEntry);
                if (pb_nodeResolution != null) {
                    ADHashMap<long?, NodeResolutionInfo[]> entriesPerNode = new ADHashMap<long?, NodeResolutionInfo[]>();
                    foreach (Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry nodeEntry in pb_nodeResolution.Entry) {
                        long nodeEntryKey = System.Convert.ToInt64(nodeEntry.Key);
                        List<NodeResolutionInfo> entriesPerResolutionType = new List<NodeResolutionInfo>();

                        Com.Ralbevel.Ee.Dto.Pb.NodeResolutionInfoList pb_resolutionInfo = ProtobufPayload.SafeConvertEntryValue(Com.Ralbevel.Ee.Dto.Pb.NodeResolutionInfoList.Parser, nodeEntry);
                        if (pb_resolutionInfo != null) {
                            foreach (Alvirel.Pb.Agent.UnRegisteredBackendIdentifier pb_UnRegisteredBackendIdentifier in pb_resolutionInfo.NoderesolutioninfoList) {
                                NodeResolutionInfo nodeResolutionInfo = new NodeResolutionInfo();
                                // The exit point type is parsed from its enum name, the reverse of
                                // the ToString in setExitCallInfoRequest. An unknown name throws
                                // and aborts the whole map.
                                nodeResolutionInfo.setExitPointType((TransactionExitPointType)Enum.Parse(typeof(TransactionExitPointType), pb_UnRegisteredBackendIdentifier.ExitPointType));
                                nodeResolutionInfo.setExitPointSubtype(pb_UnRegisteredBackendIdentifier.ExitPointSubtype);
                                nodeResolutionInfo.setDoNotResolve(pb_UnRegisteredBackendIdentifier.DoNotResolve);
                                nodeResolutionInfo.setDoNotResolveReason(pb_UnRegisteredBackendIdentifier.DoNotResolveReason);
                                List<NameValuePair> properties = new List<NameValuePair>();
                                // Property pairs are converted into the DTO list by the shared
                                // helper and then stored as an array.
                                ProtobufPayloadHelper.Convert((IList<NameValuePair>)properties, (IList<Alvirel.Pb.Common.NameValuePair>)pb_UnRegisteredBackendIdentifier.Properties);
                                nodeResolutionInfo.setProperties(properties.ToArray());
                                entriesPerResolutionType.Add(nodeResolutionInfo);
                            }
                        }
                        entriesPerNode.put(nodeEntryKey, entriesPerResolutionType.ToArray());
                    }
                    entriesPerComponent.put(componentEntryKey, entriesPerNode);
                }
            }
            return entriesPerComponent;
        }

        /// <summary>
        /// Retrieve a map of BT names (which are transaction entry point types to exclude)
        /// </summary>
        /// <returns>a map of transaction entry point types to exclude</returns>
        public virtual ADHashSet<ExcludedBT> getBTNameExcludes() {
            // Each exclusion is built from a BT name and an entry point type string. An absent
            // section gives null, not an empty set.
            Com.Ralbevel.Ee.Dto.Pb.ExcludedBTList pb_excludedbtlist = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.ExcludedBTList.Parser, this.Payload.GetFirstValueByKey("bt-exclude-configuration"));
            if (pb_excludedbtlist == null) {
                return null;
            }
            ADHashSet<ExcludedBT> excludedBtList = new ADHashSet<ExcludedBT>();
            foreach (Com.Ralbevel.Ee.Dto.Pb.ExcludedBT pb_ebt in pb_excludedbtlist.ExcludedbtList) {
                // Adds each exclusion in the order received; whatever equality rules the set
                // applies decide how repeats are stored.
                ExcludedBT excludedBt = new ExcludedBT(pb_ebt.Name, pb_ebt.EntryPointTypeString);
                excludedBtList.Add(excludedBt);


            }
            return excludedBtList;
        }

        /// <summary>
        /// Retrieve the full list of known business transactions returned by the controller
        /// </summary>
        /// <returns>a Collection of BusinessTransaction objects</returns>
        public virtual ICollection<BusinessTransaction> getBusinessTransactions() {
            // Each business transaction is mapped by BTRegistrationRequest.Convert, and the list
            // keeps the order sent by the controller.
            Com.Ralbevel.Ee.Dto.Pb.BusinessTransactionList pbBtList = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.BusinessTransactionList.Parser, this.Payload.GetFirstValueByKey("business-transactions"));
            if (pbBtList == null) {
                return null;
            }
            List<BusinessTransaction> l = new List<BusinessTransaction>();
            foreach (Com.Ralbevel.Ee.Dto.Pb.BusinessTransaction pbbt in pbBtList.BusinesstransactionList) {
                BusinessTransaction bt = BTRegistrationRequest.Convert(pbbt);
                l.Add(bt);
            }

            return l;
        }

        /// <summary>
        /// Returns null on every call, whatever the response holds, even though
        /// setCacheConfigurationInfoTimestamp still sends a timestamp.
        /// </summary>
        public virtual CacheConfigurationInfo getCacheConfigurationInfo() {
            return null;
        }

        /// <summary>
        /// Get the custom match point definitions from the response
        ///  messages and return wrapped object
        /// </summary>
        /// <returns>Represents all Custom Match Point Configs</returns>
        public virtual CustomExitPointDefinitons getCustomExitPointDefinitons() {
            // Returns the cached definitions; a null result below is not cached, so a later call
            // retries the decode.
            if (this._cepds != null) {
                return this._cepds;
            }
            Com.Ralbevel.Ee.Dto.Pb.CustomExitPointDefinitons pb_cepds = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.CustomExitPointDefinitons.Parser, this.Payload.GetFirstValueByKey("custom-exit-point-definitions"));
            this._cepds = MultiAppWideConfigurationRequest.Convert(pb_cepds);
            if (this._cepds == null) {
                return null;
            }
            return this._cepds;
        }

        /// <summary>
        /// Retrieve the DataGatherer configuration section from the controller response
        /// </summary>
        /// <returns>a DataGathererConfigs object</returns>
        public virtual DataGathererConfigs getDataGathererConfigurations() {
            // Caches the result of the shared keyed decoder; a null result stays uncached and is
            // looked up again next time.
            if (this._dgcs != null) {
                return this._dgcs;
            }
            this._dgcs = this.getDataGathererConfigurations("data-gatherer-config");
            return this._dgcs;
        }

        /// <summary>
        /// Shared decoder for the regular and analytics data gatherer sections. Only the regular
        /// section's result is cached, by its public caller.
        /// </summary>
        private DataGathererConfigs getDataGathererConfigurations(String key) {
            DataGathererConfigs dgcs = MultiAppWideConfigurationRequest.Convert(ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.ProtocolBufferDataGathererConfigs.Parser, this.Payload.GetFirstValueByKey(key)));
            if (dgcs == null) {
                return null;
            }
            IList<POJODataGathererConfig> pojoDataGathererConfigurations = new List<POJODataGathererConfig>();
            foreach (ADataGathererConfig adgc in dgcs.getDataGathererConfigs()) {
                if (adgc is POJODataGathererConfig)
                    pojoDataGathererConfigurations.Add((POJODataGathererConfig)adgc);
            }
            return dgcs;
        }

        /// <summary>
        /// Retrieve the InfoPointGatherer configuration section from the controller response
        /// </summary>
        /// <returns>an InfoPointGathererConfigs object</returns>
        public virtual InfoPointGathererConfigs getInfoPointGathererConfigurations() {
            // Returns the cached configs; otherwise the info-point-gatherer-config entry is
            // decoded and converted below.
            if (this._ipgcs != null) {
                return this._ipgcs;
            }
            Com.Ralbevel.Ee.Dto.Pb.InfoPointGathererConfigs pb_ipgcs = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.InfoPointGathererConfigs.Parser, this.Payload.GetFirstValueByKey("info-point-gatherer-config"));
            this._ipgcs = MultiAppWideConfigurationRequest.Convert(pb_ipgcs);
            if (this._ipgcs == null) {
                return null;
            }
            return this._ipgcs;
        }

        /// <summary>
        /// Retrieve the Memory configuration section from the controller response
        /// </summary>
        /// <returns>a MemoryConfigurationInfo object</returns>
        public virtual MemoryConfigurationInfo getMemoryConfigurationInfo() {

            if (this._mci != null) {
                return this._mci;
            }
            // Unlike the other cached getters, the null check for an absent section sits inside
            // the Convert overload below.
            Com.Ralbevel.Ee.Dto.Pb.MemoryConfigurationInfo pb_mci = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.MemoryConfigurationInfo.Parser, this.Payload.GetFirstValueByKey("memory-configuration-info"));
            this._mci = Convert(pb_mci);
            return this._mci;
        }

        /// <summary>
        /// Copies only non-default values. A zero timestamp, a false flag or an empty string leaves
        /// the DTO's own default in place instead of overwriting it, and the memory-related
        /// overloads below follow the same rule.
        /// </summary>
        private MemoryConfigurationInfo Convert(Com.Ralbevel.Ee.Dto.Pb.MemoryConfigurationInfo pbMci) {
            if (pbMci == null) {
                return null;
            }
            MemoryConfigurationInfo retVal = new MemoryConfigurationInfo();
            if (pbMci.Timestamp != 0) {
                retVal.setTimestamp(pbMci.Timestamp);
            }
            if (pbMci.InstanceTrackerConfigs != null) {
                // The array is sized by the protobuf count and filled by index, keeping the
                // controller's order.
                InstanceTrackerConfiguration[] configs = new InstanceTrackerConfiguration[pbMci.InstanceTrackerConfigs.Count];
                for (int i = 0; i < pbMci.InstanceTrackerConfigs.Count; i++) {
                    configs[i] = Convert(pbMci.InstanceTrackerConfigs[i]);
                }
                retVal.setInstanceTrackerConfigs(configs);
            }

            if (pbMci.MemoryConfiguration != null) {
                retVal.setMemoryConfiguration(Convert(pbMci.MemoryConfiguration));
            }

            return retVal;
        }

        /// <summary>
        /// False flags and a zero tracking period are skipped, per the non-default rule. The shared
        /// base fields are copied last through the AAppComponentConfigObject overload.
        /// </summary>
        InstanceTrackerConfiguration Convert(Com.Ralbevel.Ee.Dto.Pb.InstanceTrackerConfiguration pbItc) {
            if (pbItc == null) {
                return null;
            }
            InstanceTrackerConfiguration retVal = new InstanceTrackerConfiguration();
            if (pbItc.DumpObjectContents) {
                retVal.setDumpObjectContents(pbItc.DumpObjectContents);
            }
            if (pbItc.Enabled) {
                retVal.setEnabled(pbItc.Enabled);
            }
            if (pbItc.TrackObjectCreators) {
                retVal.setTrackObjectCreators(pbItc.TrackObjectCreators);
            }
            if (pbItc.TrackingPeriodInMinutes != 0) {
                retVal.setTrackingPeriodInMinutes(pbItc.TrackingPeriodInMinutes);
            }

            if (pbItc.PojoClass != null) {
                retVal.setPojoClass(Convert(pbItc.PojoClass));
            }
            // Fills component id, name, id and version into retVal in place; it does nothing when
            // the parent message is null.
            Convert(pbItc.Parent, retVal);
            return retVal;
        }

        /// <summary>
        /// Maps the tracked object definition, comparing strings with String.Empty because protobuf
        /// string fields default to empty text, not null.
        /// </summary>
        POJOObjectConfiguration Convert(Com.Ralbevel.Ee.Dto.Pb.POJOObjectConfiguration pbPoc) {
            if (pbPoc == null) {
                return null;
            }
            POJOObjectConfiguration retVal = new POJOObjectConfiguration();
            if (pbPoc.ObjectType != String.Empty) {
                retVal.setObjectType(pbPoc.ObjectType);
            }
            if (pbPoc.TrackInstanceCount) {
                retVal.setTrackInstanceCount(pbPoc.TrackInstanceCount);
            }
            if (pbPoc.ClassField != null) {
                retVal.setClassField(Convert(pbPoc.ClassField));
            }
            if (pbPoc.IdentifyingName != null) {
                // The identifying name and the method both go through
                // MultiAppWideConfigurationRequest.Convert, and each is set only when its
                // sub-message exists.
                retVal.setIdentifyingName(MultiAppWideConfigurationRequest.Convert(pbPoc.IdentifyingName));
            }
            if (pbPoc.PojoMethod != null) {
                retVal.setPojoMethod(MultiAppWideConfigurationRequest.Convert(pbPoc.PojoMethod));
            }

            return retVal;
        }

        /// <summary>
        /// Class and static field names are set only when non-empty, so an empty field leaves the
        /// DTO default.
        /// </summary>
        ClassFieldDefinition Convert(Com.Ralbevel.Ee.Dto.Pb.ClassFieldDefinition pbCfd) {
            if (pbCfd == null) {
                return null;
            }
            ClassFieldDefinition retVal = new ClassFieldDefinition();
            if (pbCfd.ClassName != String.Empty) {
                retVal.setClassName(pbCfd.ClassName);
            }
            if (pbCfd.StaticFieldName != String.Empty) {
                retVal.setStaticFieldName(pbCfd.StaticFieldName);
            }
            return retVal;
        }

        /// <summary>
        /// Flags and the polling interval are copied only when non-default, then the shared base
        /// fields are filled in place.
        /// </summary>
        MemoryConfiguration Convert(Com.Ralbevel.Ee.Dto.Pb.MemoryConfiguration pbMc) {
            if (pbMc == null) {
                return null;
            }

            MemoryConfiguration retVal = new MemoryConfiguration();
            if (pbMc.EnableCacheFrameworkSizeMonitoring) {
                retVal.setEnableCacheFrameworkSizeMonitoring(pbMc.EnableCacheFrameworkSizeMonitoring);
            }
            if (pbMc.EnableMemoryMonitoring) {
                retVal.setEnableMemoryMonitoring(pbMc.EnableMemoryMonitoring);
            }
            if (pbMc.MemorySizePollingIntervalInMinutes != 0) {
                retVal.setMemorySizePollingIntervalInMinutes(pbMc.MemorySizePollingIntervalInMinutes);
            }
            Convert(pbMc.Parent, retVal);
            return retVal;
        }

        /// <summary>
        /// Copies base-class fields from the protobuf parent chain: component id from this level,
        /// name from Parent, and id and version from Parent.Parent. Id and version are looked at
        /// only when a non-empty name was found.
        /// </summary>
        void Convert(Com.Ralbevel.Ee.Dto.Pb.AAppComponentConfigObject pbACO, AAppComponentConfigObject aco) {
            if (pbACO == null) {
                return;
            }
            if (pbACO.ApplicationComponentId != 0) {
                aco.setApplicationComponentId(pbACO.ApplicationComponentId);
            }
            if (pbACO.Parent != null && pbACO.Parent.Name != String.Empty) {
                aco.setName(pbACO.Parent.Name);
                if (pbACO.Parent.Parent != null) {
                    if (pbACO.Parent.Parent.Id != 0) {
                        aco.setId(pbACO.Parent.Parent.Id);
                    }
                    if (pbACO.Parent.Parent.Version != 0) {
                        aco.setVersion(pbACO.Parent.Parent.Version);
                    }
                }
            }
            return;
        }

        /// <summary>
        /// Retrieve the set of Node Properties to apply to the Node
        /// </summary>
        /// <returns>a NodeProperties object</returns>
        public virtual NodeProperties getNodeProperties() {
            // Returns the cached object, which may be one stored by setNodeProperties rather than
            // one decoded from a response.
            if (this._nodeProperties != null) {
                return this._nodeProperties;
            }
            // Reads the upper-case NODE_PROPERTIES key, the same key setNodeProperties writes.
            Com.Ralbevel.Ee.Dto.Pb.NodeProperties pb_nodeproperties = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.NodeProperties.Parser, this.Payload.GetFirstValueByKey("NODE_PROPERTIES"));
            if (pb_nodeproperties == null) {
                return null;
            }
            NodeProperties nodeProperties = new NodeProperties();
            nodeProperties.setTimestamp(pb_nodeproperties.Timestamp);
            List<NameValuePair> nvps = new List<NameValuePair>();
            // The shared helper fills the DTO pair list from the protobuf pairs, and the list is
            // then stored as an array.
            ProtobufPayloadHelper.Convert((IList<NameValuePair>)nvps, (IList<Alvirel.Pb.Common.NameValuePair>)pb_nodeproperties.NameValuePairs);
            nodeProperties.setNameValuePairs(nvps.ToArray());
            this._nodeProperties = nodeProperties;
            return this._nodeProperties;
        }

        /// <summary>
        /// Retrieve the node rename ticket request information
        /// </summary>
        /// <returns>a ReregisterNodeTicket object</returns>
        public virtual ReregisterNodeTicket getReregisterNodeTicket() {

            // Not cached: each call decodes the move-node-ticket entry, the same key
            // setReregisterNodeTicket writes.
            Com.Ralbevel.Ee.Dto.Pb.ReregisterNodeTicket pb_rrnt = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.ReregisterNodeTicket.Parser, this.Payload.GetFirstValueByKey("move-node-ticket"));
            if (pb_rrnt == null) {
                return null;
            }
            ReregisterNodeTicket rrnt = new ReregisterNodeTicket();
            rrnt.setCurrentApplicationName(pb_rrnt.CurrentApplicationName);
            rrnt.setCurrentComponentName(pb_rrnt.CurrentComponentName);
            rrnt.setCurrentNodeName(pb_rrnt.CurrentNodeName);
            rrnt.setMoveNode(pb_rrnt.MoveNode);
            rrnt.setNewApplicationName(pb_rrnt.NewApplicationName);
            rrnt.setNewComponentName(pb_rrnt.NewComponentName);
            rrnt.setNewNodeName(pb_rrnt.NewNodeName);
            rrnt.setNodeId(pb_rrnt.NodeId);
            return rrnt;

        }

        /// <summary>
        /// Retrieve the Unresolved backend call information
        /// </summary>
        /// <returns>a ADMap of data</returns>
        public virtual ADMap<long?, NodeResolutionInfo> getUnResolvedBackendCallInfosMap() {
            // Decoding of the resolved-backend-calls bytes, including an absent entry, is left
            // wholly to BTRegistrationRequest.Convert.
            return BTRegistrationRequest.Convert(this.Payload.GetFirstValueByKey("resolved-backend-calls"));
        }

        /// <summary>Tell the controller the AppAgentOperation status
        /// 
        /// </summary>
        /// <param name="opIdVsStatus">ID - Status Map</param>
        public virtual void setAppAgentOperationStatus(ADMap<long?, AppAgentOperationStatus?> opIdVsStatus) {
            // A null map adds no entry at all, so the request carries no status section.
            if (opIdVsStatus == null) {
                return;
            }
            Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries pb_entries = new Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries();
            foreach (long? k in opIdVsStatus.Keys) {
                // Null keys are skipped. Each remaining status is sent as its enum name inside a
                // StringPB, keyed by the decimal id; for example, id 12 becomes key "12". A null
                // status becomes empty text, because ToString on an empty nullable returns "".
                if (k != null) {
                    Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry pb_entry = new Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry();
                    pb_entry.Key = k.ToString();
                    byte[] value = ProtobufPayload.Convert(new Com.Ralbevel.Ee.Rest.Controller.Proto.Request.StringPB() {
                        Entry = opIdVsStatus.get(k).ToString()
                    });
                    // The value bytes are set only when serialization returned something;
                    // otherwise the entry keeps the protobuf empty default.
                    if (value != null) {
                        pb_entry.Value = ByteString.CopyFrom(value);
                    }
                    pb_entries.Entry.Add(pb_entry);
                }
            }
            this.Payload.AddEntry("app-agent-operation-status", ProtobufPayload.Convert(pb_entries));
        }

        /// <summary>
        /// Tell the controller the latest background transactions timestamp
        /// </summary>
        /// <param name="timestamp">a timestamp</param>
        public virtual void setBackgroundTransactionsTimestamp(long timestamp) {
            // Shares its key constant with getBackgroundTransactionsTimestamp.
            this.Payload.AddEntry(AppAgentConfigurationRequest.BACKGROUND_TRANSACTIONS_TIMESTAMP, timestamp);
        }

        /// <summary>
        /// Sets the environment variables of the process hosting the agent
        /// </summary>
        /// <param name="environmentVariables">environment variables of the process hosting the agent</param>
        public virtual void setEnvironmentVariables(NameValuePair[] environmentVariables) {
            // Always writes an entry, even for an empty array. How a null array is handled is up
            // to the shared helper.
            Com.Ralbevel.Ee.Dto.Pb.NameValuePairList pb_nvpl = new Com.Ralbevel.Ee.Dto.Pb.NameValuePairList();
            AlviRel.Shared.Communication.protobuf.ProtobufPayloadHelper.Convert((IList<Alvirel.Pb.Common.NameValuePair>)pb_nvpl.NamevaluepairList, environmentVariables);
            this.Payload.AddEntry("environment-variables", ProtobufPayload.Convert(pb_nvpl));
        }

        /// <summary>
        /// Merges extra pairs into any meta info already in the payload. The existing entry, such
        /// as the one setHostIdentifyingInfo writes, is decoded, the new pairs are appended, and
        /// the result is added back under the same key, so this should be called after
        /// setHostIdentifyingInfo to extend its list.
        /// </summary>
        public void setNodeMetaInfo(NameValuePair[] nodeMetaData) {
            Com.Ralbevel.Ee.Dto.Pb.NameValuePairList pb_nvpl;
            byte[] bytes = this.Payload.GetFirstValueByKey("node-meta-info");
            if (bytes != null) {
                pb_nvpl = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.NameValuePairList.Parser, bytes);
            } else {
                pb_nvpl = new Com.Ralbevel.Ee.Dto.Pb.NameValuePairList();
            }
            AlviRel.Shared.Communication.protobuf.ProtobufPayloadHelper.Convert((IList<Alvirel.Pb.Common.NameValuePair>)pb_nvpl.NamevaluepairList, nodeMetaData);
            this.Payload.AddEntry("node-meta-info", ProtobufPayload.Convert(pb_nvpl));

        }

        /// <summary>
        /// Retrieves all of the deleted entities
        /// </summary>
        /// <returns>Map of entity type to entity ids</returns>
        public virtual ADMap<String, ADHashSet<long?>> getDeletedEntities() {

            // Decodes a map from entity type name to the ids deleted for that type; an absent
            // section gives null.
            Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries pb_entries = ProtobufPayload.Convert(Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Parser, this.Payload.GetFirstValueByKey("deleted-entities"));
            if (pb_entries == null) {
                return null;
            }
            ADMap<String, ADHashSet<long?>> deletedEntityMap = new ADHashMap<String, ADHashSet<long?>>();
            foreach (Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry entry in pb_entries.Entry) {
                ADHashSet<long?> entityIds = new ADHashSet<long?>();
                // The set is put into the map before it is filled, so a value that fails to decode
                // still leaves an empty set for its entity type.
                deletedEntityMap.put(entry.Key, entityIds);
                Com.Ralbevel.Ee.Rest.Controller.Proto.Request.LongList pb_longList = ProtobufPayload.SafeConvertEntryValue(Com.Ralbevel.Ee.Rest.Controller.Proto.Request.LongList.Parser, entry);
                if (pb_longList != null) {
                    foreach (long entityId in pb_longList.Int64List) {
                        entityIds.Add(entityId);
                    }
                }
            }
            return deletedEntityMap;
        }

        /// <summary>
        /// The JMX setters accept and discard their arguments, so no JMX entries are ever written.
        /// </summary>
        public virtual void setJMXConfigTimeStamp(long timeStamp) { }

        public virtual void setJMXDomains(String[] domains) { }

        /// <summary>
        /// The .NET agent asks for no JMX configuration, so none comes back.
        /// </summary>
        public virtual long getJMXTimeStamp() { return 0; }

        /// <summary>
        /// Returns a new empty array on each call, never null, so callers can iterate without a
        /// check.
        /// </summary>
        public virtual JMXMetricRule[] getJMXConfig() { return new JMXMetricRule[0]; }

        /// <summary>
        /// Same as getJMXConfig: a new empty array, independent of the payload.
        /// </summary>
        public virtual JMXMetricRule[] getUpdatedJMXConfig() { return new JMXMetricRule[0]; }

        /// <summary>
        /// Always sends the reuse flag as true together with the prefix; this method has no way to
        /// send false.
        /// </summary>
        public void setReuseNodeName(String prefix) {
            this.Payload.AddEntry("reuse-node-name", true);
            this.Payload.AddEntry("node-name-prefix", prefix);
        }

        /// <summary>
        /// Response-only string, read on each call without caching.
        /// </summary>
        public String getAccountEdition() {
            return this.Payload.GetFirstValueByKeyString("account-edition");
        }

        /// <summary>
        /// Gets the controller version
        /// </summary>
        /// <returns>The controller version</returns>
        public String getControllerVersion() {
            // Response-only string, read on each call without caching.
            return this.Payload.GetFirstValueByKeyString("controller-version");
        }

        /// <summary>
        /// Gets the controller profile
        /// </summary>
        /// <returns>The controller profile</returns>
        public String getControllerProfile() {
            // Response-only string, read on each call without caching.
            return this.Payload.GetFirstValueByKeyString("controller-profile");
        }
        /// <summary>
        /// Gets the EUM Configuration
        /// </summary>
        /// <returns>The EUM Configuration</returns>
        public EUMConfiguration getEUMConfiguration() {
            // Fetches the eum-configuration section, the same one getApplicationConfiguration
            // folds into its result.
            return getEUMConfiguration("eum-configuration");
        }

        /// <summary>
        /// Keyed variant; the only key passed to it in this class is eum-configuration.
        /// </summary>
        EUMConfiguration getEUMConfiguration(String field) {
            return Convert(ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.EUMConfiguration.Parser, this.Payload.GetFirstValueByKey(field)));
        }

        /// <summary>
        /// Static mapping. Booleans and tier ids are always copied, strings only when non-empty,
        /// and each of the four rule lists is converted element by element through the
        /// ServletMatchRule overload.
        /// </summary>
        static EUMConfiguration Convert(Com.Ralbevel.Ee.Dto.Pb.EUMConfiguration pbEumConfiguration) {
            if (pbEumConfiguration == null) {
                return null;
            }
            var eumConfiguration = new com.alvirel.ee.controller.api.dto.EUMConfiguration();
            eumConfiguration.setEnabled(pbEumConfiguration.Enabled);
            if (!String.IsNullOrEmpty(pbEumConfiguration.InjectedJSTemplate)) {
                eumConfiguration.setInjectedJSTemplate(pbEumConfiguration.InjectedJSTemplate);
            }
            if (!String.IsNullOrEmpty(pbEumConfiguration.ExternalJSFetchURL)) {
                eumConfiguration.setExternalJSFetchURL(pbEumConfiguration.ExternalJSFetchURL);
            }
            if (!String.IsNullOrEmpty(pbEumConfiguration.HeartBeatURL)) {
                eumConfiguration.setHeartBeatURL(pbEumConfiguration.HeartBeatURL);
            }
            eumConfiguration.setAutomatic(pbEumConfiguration.Automatic);
            eumConfiguration.setManual(pbEumConfiguration.Manual);
            if (!String.IsNullOrEmpty(pbEumConfiguration.EumCloudApplicationKey)) {
                eumConfiguration.setEumCloudApplicationKey(pbEumConfiguration.EumCloudApplicationKey);
            }
            if (!String.IsNullOrEmpty(pbEumConfiguration.EumBeaconUrl)) {
                eumConfiguration.setEumBeaconUrl(pbEumConfiguration.EumBeaconUrl);
            }
            if (!String.IsNullOrEmpty(pbEumConfiguration.FrameworksToEnableAttributeInjection)) {
                eumConfiguration.setFrameworksToEnableAttributeInjection(pbEumConfiguration.FrameworksToEnableAttributeInjection);
            }
            if (!String.IsNullOrEmpty(pbEumConfiguration.EumJSUrl)) {
                eumConfiguration.setEumJSUrl(pbEumConfiguration.EumJSUrl);
            }
            // Tier ids are always set, as a zero-length array when none are sent.
            eumConfiguration.setTargetTierIDs(new List<long>(pbEumConfiguration.TargetTierIDs).ToArray());
            if (!String.IsNullOrEmpty(pbEumConfiguration.GlobalAccountName)) {
                eumConfiguration.setGlobalAccountName(pbEumConfiguration.GlobalAccountName);
            }

            // Repeated fields are not null in generated code, so each of the four rule arrays is
            // set, possibly empty. This differs from ServletMatchRule's own lists, which stay
            // unset when empty.
            RepeatedField<Com.Ralbevel.Ee.Dto.Pb.ServletMatchRule> pbExcludeRules = pbEumConfiguration.ExcludeRules;
            if (pbExcludeRules != null) {
                List<ServletMatchRule> excludeRules = new List<ServletMatchRule>();
                foreach (Com.Ralbevel.Ee.Dto.Pb.ServletMatchRule pbServletMatchRule in pbExcludeRules) {
                    excludeRules.Add(Convert(pbServletMatchRule));
                }
                eumConfiguration.setExcludeRules(excludeRules.ToArray());
            }

            RepeatedField<Com.Ralbevel.Ee.Dto.Pb.ServletMatchRule> pbIncludeRules = pbEumConfiguration.IncludeRules;
            if (pbIncludeRules != null) {
                List<ServletMatchRule> includeRules = new List<ServletMatchRule>();
                foreach (Com.Ralbevel.Ee.Dto.Pb.ServletMatchRule pbServletMatchRule in pbIncludeRules) {
                    includeRules.Add(Convert(pbServletMatchRule));
                }
                eumConfiguration.setIncludeRules(includeRules.ToArray());
            }

            // Three header injection and monitoring flags are copied as sent, including false
            // values.
            eumConfiguration.setBtHeaderInjectionEnabled(pbEumConfiguration.BtHeaderInjectionEnabled);
            eumConfiguration.setBtHeaderInjectionForSafeAgentEnabled(pbEumConfiguration.BtHeaderInjectionForSafeAgentEnabled);
            eumConfiguration.setApiMonitoringEnabled(pbEumConfiguration.ApiMonitoringEnabled);

            RepeatedField<Com.Ralbevel.Ee.Dto.Pb.ServletMatchRule> pbBTExcludeRules = pbEumConfiguration.BtExcludeRules;
            if (pbBTExcludeRules != null) {
                List<ServletMatchRule> excludeRules = new List<ServletMatchRule>();
                foreach (Com.Ralbevel.Ee.Dto.Pb.ServletMatchRule pbServletMatchRule in pbBTExcludeRules) {
                    excludeRules.Add(Convert(pbServletMatchRule));
                }
                eumConfiguration.setBtExcludeRules(excludeRules.ToArray());
            }

            RepeatedField<Com.Ralbevel.Ee.Dto.Pb.ServletMatchRule> pbBTIncludeRules = pbEumConfiguration.BtIncludeRules;
            if (pbBTIncludeRules != null) {
                List<ServletMatchRule> includeRules = new List<ServletMatchRule>();
                foreach (Com.Ralbevel.Ee.Dto.Pb.ServletMatchRule pbServletMatchRule in pbBTIncludeRules) {
                    includeRules.Add(Convert(pbServletMatchRule));
                }
                eumConfiguration.setBtIncludeRules(includeRules.ToArray());
            }
            return eumConfiguration;
        }

        /// <summary>
        /// Maps one servlet match rule. Parent holds the enabled flag and priority; when it is
        /// absent, both keep the DTO defaults.
        /// </summary>
        static ServletMatchRule Convert(Com.Ralbevel.Ee.Dto.Pb.ServletMatchRule pbServletMatchRule) {
            if (pbServletMatchRule == null) {
                return null;
            }
            ServletMatchRule servletMatchRule = new ServletMatchRule();
            if (pbServletMatchRule.Parent != null) {
                servletMatchRule.setEnabled(pbServletMatchRule.Parent.Enabled);
                servletMatchRule.setPriority(pbServletMatchRule.Parent.Priority);
            }
            if (!String.IsNullOrEmpty(pbServletMatchRule.HttpMethod)) {
                // The HTTP method text is turned into HTTPMethod by EnumHelper, and only when the
                // text is non-empty.
                servletMatchRule.setHttpMethod(EnumHelper.getEnum<HTTPMethod>(typeof(HTTPMethod), pbServletMatchRule.HttpMethod));
            }
            // The five string-match fields are delegated to
            // MultiAppWideConfigurationRequest.Convert, which decides how absent matches are
            // represented.
            servletMatchRule.setClassName(MultiAppWideConfigurationRequest.Convert(pbServletMatchRule.ClassName));
            servletMatchRule.setServletName(MultiAppWideConfigurationRequest.Convert(pbServletMatchRule.ServletName));
            servletMatchRule.setUri(MultiAppWideConfigurationRequest.Convert(pbServletMatchRule.Uri));
            servletMatchRule.setHost(MultiAppWideConfigurationRequest.Convert(pbServletMatchRule.Host));
            servletMatchRule.setPort(MultiAppWideConfigurationRequest.Convert(pbServletMatchRule.Port));

            RepeatedField<Com.Ralbevel.Ee.Dto.Pb.HTTPParameterMatchData> pbParameters = pbServletMatchRule.Parameters;
            if (pbParameters != null) {
                List<HTTPParameterMatchData> parameters = new List<HTTPParameterMatchData>();
                foreach (Com.Ralbevel.Ee.Dto.Pb.HTTPParameterMatchData pbHttpParameterMatchData in pbParameters) {
                    parameters.Add(Convert(pbHttpParameterMatchData));
                }
                // An empty list is not set, so the DTO keeps its default instead of an empty array
                // when no parameters were sent. Cookies, XPaths, rule properties and headers below
                // follow the same rule.
                if (parameters.Count != 0) {
                    servletMatchRule.setParameters(parameters.ToArray());
                }
            }

            RepeatedField<Com.Ralbevel.Ee.Dto.Pb.CookieMatchData> pbCookies = pbServletMatchRule.Cookies;
            if (pbCookies != null) {
                List<CookieMatchData> cookies = new List<CookieMatchData>();
                foreach (Com.Ralbevel.Ee.Dto.Pb.CookieMatchData pbCookieMatchData in pbCookies) {
                    cookies.Add(Convert(pbCookieMatchData));
                }
                if (cookies.Count != 0) {
                    servletMatchRule.setCookies(cookies.ToArray());
                }
            }

            RepeatedField<Com.Ralbevel.Ee.Dto.Pb.XPathExpressionConfig> pbXpaths = pbServletMatchRule.XpathExpressionConfig;
            if (pbXpaths != null) {
                List<XPathExpressionConfig> xpaths = new List<XPathExpressionConfig>();
                foreach (Com.Ralbevel.Ee.Dto.Pb.XPathExpressionConfig pbXpathExpressionConfig in pbXpaths) {
                    xpaths.Add(Convert(pbXpathExpressionConfig));
                }
                if (xpaths.Count != 0) {
                    servletMatchRule.setXpathExpressionConfig(xpaths.ToArray());
                }
            }

            // These two nested configs are always assigned, since their Convert overloads pass
            // null through for an absent sub-message.
            servletMatchRule.setXmlJavaBindingConfig(Convert(pbServletMatchRule.XmlJavaBindingConfig));
            servletMatchRule.setMethodSplitConfig(Convert(pbServletMatchRule.MethodSplitConfig));

            RepeatedField<Alvirel.Pb.Common.NameValuePair> pbRuleProperties = pbServletMatchRule.RuleProperties;
            if (pbRuleProperties != null) {
                List<NameValuePair> ruleProperties = new List<NameValuePair>();
                foreach (Alvirel.Pb.Common.NameValuePair pbNameValuePair in pbRuleProperties) {
                    ruleProperties.Add(ProtobufPayloadHelper.Convert(pbNameValuePair));
                }
                if (ruleProperties.Count != 0) {
                    servletMatchRule.setRuleProperties(ruleProperties.ToArray());
                }
            }

            RepeatedField<Com.Ralbevel.Ee.Dto.Pb.HTTPParameterMatchData> pbHeaders = pbServletMatchRule.Headers;
            if (pbHeaders != null) {
                List<HTTPParameterMatchData> headers = new List<HTTPParameterMatchData>();
                foreach (Com.Ralbevel.Ee.Dto.Pb.HTTPParameterMatchData pbHttpParameterMatchData in pbHeaders) {
                    headers.Add(Convert(pbHttpParameterMatchData));
                }
                if (headers.Count != 0) {
                    servletMatchRule.setHeaders(headers.ToArray());
                }
            }
            return servletMatchRule;
        }

        /// <summary>
        /// Match type goes through EnumHelper, and name and value through the string-match
        /// converter; null input yields null.
        /// </summary>
        static HTTPParameterMatchData Convert(Com.Ralbevel.Ee.Dto.Pb.HTTPParameterMatchData pbHttpParameterMatchData) {
            if (pbHttpParameterMatchData == null) {
                return null;
            }
            HTTPParameterMatchData httpParameterMatchData = new HTTPParameterMatchData();
            httpParameterMatchData.setMatchType(EnumHelper.getEnum<ParameterMatchType>(typeof(ParameterMatchType), pbHttpParameterMatchData.MatchType));
            httpParameterMatchData.setName(MultiAppWideConfigurationRequest.Convert(pbHttpParameterMatchData.Name));
            httpParameterMatchData.setValue(MultiAppWideConfigurationRequest.Convert(pbHttpParameterMatchData.Value));
            return httpParameterMatchData;
        }

        /// <summary>
        /// Same as the parameter mapping, with an extra path match.
        /// </summary>
        static CookieMatchData Convert(Com.Ralbevel.Ee.Dto.Pb.CookieMatchData pbCookieMatchData) {
            if (pbCookieMatchData == null) {
                return null;
            }
            CookieMatchData cookieMatchData = new CookieMatchData();
            cookieMatchData.setMatchType(EnumHelper.getEnum<ParameterMatchType>(typeof(ParameterMatchType), pbCookieMatchData.MatchType));
            cookieMatchData.setName(MultiAppWideConfigurationRequest.Convert(pbCookieMatchData.Name));
            cookieMatchData.setValue(MultiAppWideConfigurationRequest.Convert(pbCookieMatchData.Value));
            cookieMatchData.setPath(MultiAppWideConfigurationRequest.Convert(pbCookieMatchData.Path));
            return cookieMatchData;
        }

        /// <summary>
        /// Copies the optional flag and the expression text as sent.
        /// </summary>
        static XPathExpressionConfig Convert(Com.Ralbevel.Ee.Dto.Pb.XPathExpressionConfig pbXpathExpressionConfig) {
            if (pbXpathExpressionConfig == null) {
                return null;
            }
            XPathExpressionConfig xpathExpressionConfig = new XPathExpressionConfig();
            xpathExpressionConfig.setOptional(pbXpathExpressionConfig.Optional);
            xpathExpressionConfig.setExpression(pbXpathExpressionConfig.Expression);
            return xpathExpressionConfig;
        }

        /// <summary>
        /// The chained getter names are copied in order into a string array.
        /// </summary>
        static XMLJavaBindingConfig Convert(Com.Ralbevel.Ee.Dto.Pb.XMLJavaBindingConfig pbXmlJavaBindingConfig) {
            if (pbXmlJavaBindingConfig == null) {
                return null;
            }
            XMLJavaBindingConfig xmlJavaBindingConfig = new XMLJavaBindingConfig();
            xmlJavaBindingConfig.setBindingClassName(pbXmlJavaBindingConfig.BindingClassName);
            xmlJavaBindingConfig.setChainedGetter(new List<String>(pbXmlJavaBindingConfig.ChainedGetter).ToArray());
            return xmlJavaBindingConfig;
        }

        /// <summary>
        /// Every field is copied as sent, including zero argument values; the recursive getter
        /// names keep their order.
        /// </summary>
        static MethodTransactionSplitConfig Convert(Com.Ralbevel.Ee.Dto.Pb.MethodTransactionSplitConfig pbMethodTransactionSplitConfig) {
            if (pbMethodTransactionSplitConfig == null) {
                return null;
            }
            MethodTransactionSplitConfig methodTransactionSplitConfig = new MethodTransactionSplitConfig();
            methodTransactionSplitConfig.setClassName(pbMethodTransactionSplitConfig.ClassName);
            methodTransactionSplitConfig.setMethodName(pbMethodTransactionSplitConfig.MethodName);
            methodTransactionSplitConfig.setReturnType(pbMethodTransactionSplitConfig.ReturnType);
            methodTransactionSplitConfig.setArgumentLength(pbMethodTransactionSplitConfig.ArgumentLength);
            methodTransactionSplitConfig.setArgumentIndex(pbMethodTransactionSplitConfig.ArgumentIndex);
            methodTransactionSplitConfig.setRecursiveGetter(new List<String>(pbMethodTransactionSplitConfig.RecursiveGetter).ToArray());
            return methodTransactionSplitConfig;
        }

        /// <summary>
        /// Timestamp and flags are copied always. The URL, account name and access key are set only
        /// when non-empty, so empty text leaves the DTO defaults.
        /// </summary>
        static AnalyticsDynamicServiceConfig Convert(Com.Ralbevel.Ee.Dto.Pb.AnalyticsDynamicServiceConfig pbAnalyticsDynamicServiceConfig) {
            if (pbAnalyticsDynamicServiceConfig == null) {
                return null;
            }
            AnalyticsDynamicServiceConfig analyticsDynamicServiceConfig = new AnalyticsDynamicServiceConfig();
            analyticsDynamicServiceConfig.setAnalyticsDynamicServiceConfigTimestamp(pbAnalyticsDynamicServiceConfig.AnalyticsDynamicServiceConfigTimestamp);
            analyticsDynamicServiceConfig.setEnabled(pbAnalyticsDynamicServiceConfig.Enabled);
            analyticsDynamicServiceConfig.setAutoDataCollection(pbAnalyticsDynamicServiceConfig.AutoDataCollection);
            if (!String.IsNullOrEmpty(pbAnalyticsDynamicServiceConfig.EventServiceURL)) {
                analyticsDynamicServiceConfig.setEventServiceURL(pbAnalyticsDynamicServiceConfig.EventServiceURL);
            }
            if (!String.IsNullOrEmpty(pbAnalyticsDynamicServiceConfig.GlobalAccountName)) {
                analyticsDynamicServiceConfig.setGlobalAccountName(pbAnalyticsDynamicServiceConfig.GlobalAccountName);
            }
            if (!String.IsNullOrEmpty(pbAnalyticsDynamicServiceConfig.AccessKey)) {
                analyticsDynamicServiceConfig.setAccessKey(pbAnalyticsDynamicServiceConfig.AccessKey);
            }
            return analyticsDynamicServiceConfig;
        }

        /// <summary>
        /// The response section for this timestamp is decoded by getAccountProfile from the
        /// account-profile key.
        /// </summary>
        public void setAccountProfileTimestamp(long timestamp) {
            this.Payload.AddEntry("account-profile-timestamp", timestamp);
        }

        /// <summary>
        /// Decoded on each call. The edition is always copied, while the timestamp, feature flags
        /// and BT limit are set only when non-default.
        /// </summary>
        public AccountProfile getAccountProfile() {
            Com.Ralbevel.Ee.Dto.Pb.AccountProfile pb_accp = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.AccountProfile.Parser, this.Payload.GetFirstValueByKey("account-profile"));
            if (pb_accp == null) {
                return null;
            }
            AccountProfile accp = new AccountProfile();
            accp.setEdition(pb_accp.Edition);
            if (pb_accp.Timestamp != 0) {
                accp.setTimestamp(pb_accp.Timestamp);
            }

            if (pb_accp.CustomExitPointsEnabled) {
                accp.setCustomExitPointsEnabled(pb_accp.CustomExitPointsEnabled);
            }
            if (pb_accp.DataCollectorsEnabled) {
                accp.setDataCollectorsEnabled(pb_accp.DataCollectorsEnabled);
            }
            if (pb_accp.InformationPointsEnabled) {
                accp.setInformationPointsEnabled(pb_accp.InformationPointsEnabled);
            }
            if (pb_accp.BusinessTransactionLimit != 0) {
                accp.setBusinessTransactionLimit(pb_accp.BusinessTransactionLimit);
            }

            return accp;
        }

        /// <summary>
        /// The map-style payload accessors and thread tasks do nothing: the getters return null and
        /// the setter discards its argument.
        /// </summary>
        public ADMap<string, object> getPayload() { return null; }
        public void setPayload(ADMap<string, object> payload) { }
        public ICollection<ApplicationDiagnosticData> getThreadTasks() { return null; }

        /// <summary>
        /// Reads the key that setStopAgentFromReporting writes, so an outgoing instance reports
        /// back what was set.
        /// </summary>
        public bool isStopAgentFromReporting() {
            return this.Payload.GetFirstValueByKeyBool("stop-agent-from-reporting");
        }

        /// <summary>
        /// Stored as a bool, including false, so the controller receives an explicit value.
        /// </summary>
        public void setStopAgentFromReporting(bool stopReporting) {
            this.Payload.AddEntry("stop-agent-from-reporting", stopReporting);
        }

        /// <summary>
        /// Stored as a bool, including false.
        /// </summary>
        public virtual void setForceAgentRegistrationConfig(bool force) {
            this.Payload.AddEntry("force-agent-registration", force);
        }

        /// <summary>
        /// Always writes true; isInitialAgentRegistrationAttempt reads the same key.
        /// </summary>
        public virtual void setInitialAgentRegistrationAttempt() {
            this.Payload.AddEntry("initial-agent-registration-attempt", true);
        }
        public virtual void setInstallDir(string installDir) {
            this.Payload.AddEntry("install-dir", DotNetAgent.Configuration.NodeName);
        }

        /// <summary>
        /// Caches the caller's object before encoding, so getNodeProperties on this instance
        /// returns this same object instead of decoding the payload.
        /// </summary>
        public virtual void setNodeProperties(NodeProperties properties) {
            this._nodeProperties = properties;

            Com.Ralbevel.Ee.Dto.Pb.NodeProperties pbNodeProperties = new Com.Ralbevel.Ee.Dto.Pb.NodeProperties();
            pbNodeProperties.Timestamp = properties.getTimestamp();
            // Pairs are converted by the shared helper into the protobuf repeated field.
            ProtobufPayloadHelper.Convert((IList<Alvirel.Pb.Common.NameValuePair>)pbNodeProperties.NameValuePairs, properties.getNameValuePairs());
            this.Payload.AddEntry("NODE_PROPERTIES", ProtobufPayload.Convert(pbNodeProperties));
        }

        /// <summary>
        /// Every string is null-coalesced because protobuf string setters reject null.
        /// getReregisterNodeTicket decodes the same key.
        /// </summary>
        public virtual void setReregisterNodeTicket(ReregisterNodeTicket t) {
            Com.Ralbevel.Ee.Dto.Pb.ReregisterNodeTicket pb_rrnt = new Com.Ralbevel.Ee.Dto.Pb.ReregisterNodeTicket();
            pb_rrnt.CurrentApplicationName = t.getCurrentApplicationName() ?? string.Empty;
            pb_rrnt.CurrentComponentName = t.getCurrentComponentName() ?? string.Empty;
            pb_rrnt.CurrentNodeName = t.getCurrentNodeName() ?? string.Empty;
            pb_rrnt.MoveNode = t.isMoveNode();
            pb_rrnt.NewApplicationName = t.getNewApplicationName() ?? string.Empty;
            pb_rrnt.NewComponentName = t.getNewComponentName() ?? string.Empty;
            pb_rrnt.NewNodeName = t.getNewNodeName() ?? string.Empty;
            pb_rrnt.NodeId = t.getNodeId();
            this.Payload.AddEntry("move-node-ticket", ProtobufPayload.Convert(pb_rrnt));
        }

        /// <summary>
        /// Options are added in array order; the method expects a non-null array.
        /// </summary>
        public virtual void setVmStartupOptions(String[] vmStartupOptions) {
            Com.Ralbevel.Ee.Rest.Controller.Proto.Request.StringList pb_startupOptions = new Com.Ralbevel.Ee.Rest.Controller.Proto.Request.StringList();
            foreach (string s in vmStartupOptions) {
                pb_startupOptions.StringList_.Add(s);
            }
            this.Payload.AddEntry("vm-startup-options", ProtobufPayload.Convert(pb_startupOptions));

        }
        /// <summary>Send the "VM system properties" to the controller.
        /// Description of a VM come from {@link java.lang.System}
        /// 
        /// </summary>
        /// <param name="vmSystemProperties">System properties</param>
        public virtual void setVmSystemProperties(NameValuePair[] vmSystemProperties) {
            // Null or empty input adds no entry, unlike setEnvironmentVariables, which always
            // writes one.
            if (vmSystemProperties == null || vmSystemProperties.Length == 0) {
                return;
            }
            Com.Ralbevel.Ee.Dto.Pb.NameValuePairList pb_nvpList = new Com.Ralbevel.Ee.Dto.Pb.NameValuePairList();
            ProtobufPayloadHelper.Convert((IList<Alvirel.Pb.Common.NameValuePair>)pb_nvpList.NamevaluepairList, vmSystemProperties);
            this.Payload.AddEntry("vm-system-properties", ProtobufPayload.Convert(pb_nvpList));
        }

        /// <summary>Get the max metric name length.
        /// Returns 750 by default.
        /// 
        /// </summary>
        /// <returns>Metric Name length</returns>
        public int getMaxMetricNameLength() {
            // A missing entry or any zero or negative value falls back to the fixed limit; for
            // example, 0 gives 750, while 1000 is returned unchanged.
            var val = this.Payload.GetFirstValueByKeyInt("max-metric-name-length");
            if (val <= 0) {
                // Put an artificial limit here, because the FSM currently says we should never enounter a metric name longer than this.
                // Eventually, we will want the FSM to send us back this value rather than hard-code it here.
                return 750;
            }
            return val;
        }

        /// <summary>
        /// getServiceEndPointConfigurationsTimeStamp reads the same key back.
        /// </summary>
        public void setServiceEndPointConfigurationsTimeStamp(long timeStamp) {
            this.Payload.AddEntry("service-end-points-timestamp", timeStamp);
        }

        /// <summary>
        /// The result array is sized to the full list, and each slot gets a new definition at the
        /// top of the loop. A skipped definition keeps that slot with whatever fields were set
        /// before the skip, so the array length always equals the number of definitions sent.
        /// </summary>
        public com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition[] getServiceEndPointDefinitions() {
            Com.Ralbevel.Ee.Dto.Pb.ServiceEndpointDefinitionList pb_SEDS = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.ServiceEndpointDefinitionList.Parser, this.Payload.GetFirstValueByKey("service-end-points"));
            if (pb_SEDS == null) {
                return null;
            }
            //Warning: This might include SEP's that the specific .NET agent cannot resolve.  The parsing of the match point will fail.
            //For now, we log and report this.  At some point, we might want to send ourselves an event and fail silently.
            //Otherwise, we could explicitly filter for good SEPs.
            com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition[] serviceEndPointDefinitions = new com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition[pb_SEDS.ServiceendpointdefinitionList.Count];
            for (int i = 0; i < pb_SEDS.ServiceendpointdefinitionList.Count; i++) {
                serviceEndPointDefinitions[i] = new com.alvirel.ee.controller.api.dto.serviceendpoint.ServiceEndpointDefinition();
                Com.Ralbevel.Ee.Dto.Pb.ServiceEndpointDefinition pb_SED = pb_SEDS.ServiceendpointdefinitionList[i];
                if (pb_SED.DefinitionName != string.Empty) {
                    serviceEndPointDefinitions[i].setDefinitionName(pb_SED.DefinitionName);
                }
                //We need to set this Endpoint Type so that we can resolve match the right match point configuration element.
                TransactionEntryPointType? serviceEndPointTypeEnum = null;
                // The DTO derives the entry point type from the string. An empty string leaves the
                // type null, which skips the rest of this definition.
                if (pb_SED.EntryPointTypeString != string.Empty) {
                    serviceEndPointDefinitions[i].setEntryPointTypeString(pb_SED.EntryPointTypeString);
                    serviceEndPointTypeEnum = serviceEndPointDefinitions[i].getEntryPointType();
                }

                if (serviceEndPointTypeEnum == null) {
                    if (!_isLogged) {
                        Log.Warn("Service endpoint type not recognized for .net, ignoring");
                    }
                    _isLogged = true;
                    continue;
                }

                if (pb_SED.MatchPointRuleXml != string.Empty) {
                    // The rule XML is parsed into a DOM element and handed to the parser that
                    // matches the endpoint's entry point type.
                    var element = new com.alvirel.org.w3c.dom.Element(XMLParseUtility.getXmlDocumentFromString(pb_SED.MatchPointRuleXml).getBaseDoc().DocumentElement);
                    IMatchPointRule matchPointRule = null;
                    if (serviceEndPointTypeEnum != null) {
                        switch ((TransactionEntryPointType)serviceEndPointTypeEnum) {
                            case TransactionEntryPointType.ASP_DOTNET:
                                matchPointRule = new ASPDotNetMatchRuleParser().parseMatchRule(element);
                                break;
                            case TransactionEntryPointType.POCO:
                                matchPointRule = new POCOMatchRuleParser().parseMatchRule(element);
                                break;
                            case TransactionEntryPointType.DOTNET_REMOTING:
                                matchPointRule = new DotNetRemotingMatchRuleParser().parseMatchRule(element);
                                break;
                            case TransactionEntryPointType.WCF:
                                matchPointRule = new WCFMatchRuleParser().parseMatchRule(element);
                                break;
                            case TransactionEntryPointType.WEB_SERVICE:
                                matchPointRule = new WebServiceMatchRuleParser().parseMatchRule(element);
                                break;
                            case TransactionEntryPointType.ASP_DOTNET_WEB_SERVICE:
                                matchPointRule = new ASPDotNetWebserviceMatchRuleParser().parseMatchRule(element);
                                break;
                            case TransactionEntryPointType.DOTNET_JMS:
                                matchPointRule = new DotNetMessageMatchRuleParser().parseMatchRule(element);
                                break;
                            default:
                                //This will come if the agent cannot resolve this Service Endpoint type
                                //Like DOTNET_WORKERPROCESS for LEGACY or CORECLR
                                //Log and ignore.
                                break;
                        }
                    }
                    // A type with no parser, or a parser that returns null, skips the remaining
                    // fields of this definition.
                    if (matchPointRule != null) {
                        serviceEndPointDefinitions[i].setMatchPointRule(matchPointRule);
                    } else {
                        if (!_isLogged) {
                            Log.Warn("Match Point Not recognized for .net, ignoring");
                        }
                        _isLogged = true;
                        continue;
                    }
                }

                // Name, agent type, attached entity, id and version come from successive Parent
                // levels. Empty strings and zero ids are treated as unset.
                if (pb_SED.Parent.Name != string.Empty) {
                    serviceEndPointDefinitions[i].setName(pb_SED.Parent.Name);
                }
                if (pb_SED.Parent.Parent.AgentType != string.Empty) {
                    // The agent type is parsed by enum name and throws on unknown text, which
                    // aborts the whole array.
                    AgentType agentType = (AgentType)Enum.Parse(typeof(AgentType), pb_SED.Parent.Parent.AgentType);
                    serviceEndPointDefinitions[i].setAgentType(agentType);
                }
                // Uses the EntityDefinition overload, so an absent attached entity becomes null.
                serviceEndPointDefinitions[i].setAttachedEntity(Convert(pb_SED.Parent.Parent.AttachedEntity));
                if (pb_SED.Parent.Parent.Parent.Id != 0) {
                    serviceEndPointDefinitions[i].setId(pb_SED.Parent.Parent.Parent.Id);
                }
                if (pb_SED.Parent.Parent.Parent.Version != 0) {
                    serviceEndPointDefinitions[i].setVersion(pb_SED.Parent.Parent.Parent.Version);
                }
            }
            return serviceEndPointDefinitions;

        }

        /// <summary>
        /// Returns null on every call; match configs are not decoded by this class.
        /// </summary>
        public ServiceEndpointMatchConfig[] getServiceEndpointMatchConfigs() {
            return null;
        }


        public long getServiceEndPointConfigurationsTimeStamp() {
            // Reads back the key that setServiceEndPointConfigurationsTimeStamp writes.
            return this.Payload.GetFirstValueByKeyLong("service-end-points-timestamp");
        }

        public string getAccountGUID() {
            // Response-only string, read on each call.
            return this.Payload.GetFirstValueByKeyString("account-guid");
        }

        public string getControllerGUID() {
            // Response-only string, read on each call.
            return this.Payload.GetFirstValueByKeyString("controller-guid");
        }

        /// <summary>
        /// The analytics config members return fixed values and discard what they are given;
        /// nothing is read from or written to the payload.
        /// </summary>
        public AnalyticsConfig getAnalyticsConfig() {
            return null;
        }

        public void setAnalyticsConfig(AnalyticsConfig config) { }

        public long getAnalyticsConfigTimestamp() {
            return 0;
        }

        public void setAnalyticsConfigTimestamp(long timestamp) { }

        public FederationFriendsConfig getFederationConfig() {
            //In earlier iterations of communication, we had the controller send list of federation friends and config every 15 minutes
            //Hence we had the agents post an event every 15 minutes
            //To eliminate that, we decided to have this direct marker post the event only when federated business transactions are detected.
            //This also allows `listen only` eventing support.
            if (this._federationFriendsConfig != null) {
                return null; //Hence, we will end-up posting event only once.
            }
            // Reached only while no configuration has been handed out by this instance; it decodes
            // the federation-config entry.
            Com.Ralbevel.Ee.Dto.Pb.FederationFriendsConfig pbConfig = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.FederationFriendsConfig.Parser, this.Payload.GetFirstValueByKey("federation-config"));
            if (pbConfig == null) {
                return null;
            }
            FederationFriendsConfig ffc = new FederationFriendsConfig();
            ffc.setTimestamp(pbConfig.Timestamp);
            // The friend account keys are copied into a set.
            ffc.setFederatedFriendAccountKeys(new ADHashSet<String>(pbConfig.FederatedFriendAccountKeys));
            this._federationFriendsConfig = ffc;
            return this._federationFriendsConfig;
        }

        /// <summary>
        /// Discards the configuration. Only the timestamp setter below writes anything to the
        /// payload.
        /// </summary>
        public void setFederationConfig(FederationFriendsConfig config) { }

        public long getFederationConfigTimestamp() {
            // Returns a fixed maximum value independent of the payload, while
            // setFederationConfigTimestamp still sends the caller's timestamp.
            return long.MaxValue;
        }

        public void setFederationConfigTimestamp(long timestamp) {
            this.Payload.AddEntry("federation-config-timestamp", timestamp);
        }

        /// <summary>
        /// Discards its argument. doesFederationConfigExists reads the flag only from the response.
        /// </summary>
        public void setFederationConfigExists(bool federationConfigExists) { }

        public bool doesFederationConfigExists() {
            // Response-only flag; the setter above writes nothing.
            return this.Payload.GetFirstValueByKeyBool("federation-config-exists");
        }

        public AnalyticsDynamicServiceConfig getAnalyticsDynamicServiceConfig() {
            // Not cached: each call decodes the entry again and converts it through the static
            // overload, which keeps empty strings out of the DTO.
            return Convert(ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.AnalyticsDynamicServiceConfig.Parser, this.Payload.GetFirstValueByKey("analytics-dynamic-service-config")));
        }

        /// <summary>
        /// Discards the configuration; only the timestamp below is sent.
        /// </summary>
        public void setAnalyticsDynamicServiceConfig(AnalyticsDynamicServiceConfig config) { }

        public long getAnalyticsDynamicServiceConfigTimestamp() {
            // Reads the same key that setAnalyticsDynamicServiceConfigTimestamp writes.
            return this.Payload.GetFirstValueByKeyLong("analytics-dynamic-service-config-timestamp");
        }

        public void setAnalyticsDynamicServiceConfigTimestamp(long timestamp) {
            this.Payload.AddEntry("analytics-dynamic-service-config-timestamp", timestamp);
        }

        public AnalyticsBTTypeConversionConfigs getAnalyticsBTTypeConversionConfig() {
            // Returns the cached configs; only a successful full decode populates the cache.
            if (this._analyticsBtTypeConversionConfigs != null) {
                return this._analyticsBtTypeConversionConfigs;
            }
            Com.Ralbevel.Ee.Dto.Pb.AnalyticsBTTypeConversionConfigs pbConfigs = ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.AnalyticsBTTypeConversionConfigs.Parser, this.Payload.GetFirstValueByKey("analytics-bt-type-conversion-config"));

            if (pbConfigs == null) {
                return null;
            }

            AnalyticsBTTypeConversionConfigs analyticsBtTypeConversionConfigs = new AnalyticsBTTypeConversionConfigs();
            analyticsBtTypeConversionConfigs.setAnalyticsTypeConversionConfigTimestamp(pbConfigs.AnalyticsTypeConversionConfigTimestamp);
            // The array is sized from the protobuf count and filled by index, keeping order.
            AnalyticsBTTypeConversionConfig[] configs = new AnalyticsBTTypeConversionConfig[pbConfigs.AnalyticsTypeConfigs.Count];
            for (int i = 0; i < configs.Length; i++) {
                AnalyticsBTTypeConversionConfig config = new AnalyticsBTTypeConversionConfig();
                Com.Ralbevel.Ee.Dto.Pb.AnalyticsBTTypeConversionConfig pbConfig = pbConfigs.AnalyticsTypeConfigs[i];
                config.setConfigType(pbConfig.ConfigType);
                config.setFieldName(pbConfig.FieldName);
                config.setFieldType(pbConfig.FieldType);
                configs[i] = config;
            }
            analyticsBtTypeConversionConfigs.setAnalyticsTypeConfigs(configs);

            this._analyticsBtTypeConversionConfigs = analyticsBtTypeConversionConfigs;

            return analyticsBtTypeConversionConfigs;
        }

        /// <summary>
        /// Discards its argument; the configs only come from the response.
        /// </summary>
        public void setAnalyticsBTTypeConversionConfig(AnalyticsBTTypeConversionConfigs config) { }

        public long getAnalyticsBTTypeConversionConfigTimestamp() {
            // Reads the same key that setAnalyticsBTTypeConversionConfigTimestamp writes.
            return this.Payload.GetFirstValueByKeyLong("analytics-bt-type-conversion-config-timestamp");
        }

        public void setAnalyticsBTTypeConversionConfigTimestamp(long timestamp) {
            this.Payload.AddEntry("analytics-bt-type-conversion-config-timestamp", timestamp);
        }

        /// <summary>
        /// The process snapshot and hotspot members return fixed values and discard their
        /// arguments; none of them touches the payload.
        /// </summary>
        public ProcessSnapshotNodeRequest[] getProcessSnapshotRequests() {
            return null;
        }

        public long getProcessSnapshotRequestsTimeStamp() {
            // A fixed maximum value, regardless of the payload.
            return long.MaxValue;
        }

        public void setProcessSnapshotRequestsTimeStamp(long timeStamp) { }

        public void setHotspotConfiguration(string hotspotConfig) { }

        public string getHotspotConfiguration() {
            return null;
        }

        public void setHotspotConfigurationTimeStamp(long timestamp) { }

        public long getHotspotConfigurationTimeStamp() {
            // A fixed maximum value, regardless of the payload or any earlier setter call.
            return long.MaxValue;
        }

        public void setHotspotCount(long hotspotCount) { }

        public long getHotspotCount() {
            // Always zero, since setHotspotCount stores nothing.
            return 0;
        }

        public LatestConfigChangeInfo<ADHashSet<long?>> getAnalyticsEnabledBTs() {
            // Shares the set decoder with getBackgroundTransactions, pairing the set with the
            // analytics timestamp read from the same response.
            return getLatestConfigChangeInfo("analytics-enabled-transactions", getAnalyticsEnabledBTsTimestamp());
        }

        public LatestConfigChangeInfo<ADHashSet<long?>> getLogGuidInjectionEnabledBTs() {
            // Returns null on every call; the matching setter and timestamp members below also do
            // nothing.
            return null;
        }

        public void setLogGuidInjectionEnabledBTs(LatestConfigChangeInfo<ADHashSet<long?>> logGuidInjectionEnabledAnalyticsBTs) { }

        public long getAnalyticsEnabledBTsTimestamp() {
            // Reads the key that setAnalyticsEnabledBTsTimestamp writes.
            return this.Payload.GetFirstValueByKeyLong("analytics-enabled-transactions-timestamp");
        }

        public long getLogGuidInjectionEnabledBTsTimestamp() {
            // Always zero, independent of the payload.
            return 0;
        }

        public void setAnalyticsEnabledBTsTimestamp(long timestamp) {
            // Stored under analytics-enabled-transactions-timestamp, which
            // getAnalyticsEnabledBTsTimestamp reads.
            this.Payload.AddEntry("analytics-enabled-transactions-timestamp", timestamp);
        }

        public void setLogGuidInjectionTimestamp(long timestamp) { }

        public void setAnalyticsDataGathererConfigTimestamp(long timestamp) {
            // Its response section is decoded by getAnalyticsDataGathererConfigurations.
            this.Payload.AddEntry("analytics-data-gatherer-config-timestamp", timestamp);
        }

        public DataGathererConfigs getAnalyticsDataGathererConfigurations() {
            // Uses the shared keyed decoder but, unlike getDataGathererConfigurations, caches
            // nothing, so each call decodes again.
            return getDataGathererConfigurations("analytics-data-gatherer-config");
        }

        public void setBusinessTransactionsTimestamp(long timestamp) {
            // getBusinessTransactionsTimestamp reads the same key back.
            this.Payload.AddEntry("business-transactions-timestamp", timestamp);
        }

        public long getBusinessTransactionsTimestamp() {
            // Read as a long, with the helper's default for a missing entry.
            return this.Payload.GetFirstValueByKeyLong("business-transactions-timestamp");
        }

        public int getDiscoveredBTLimit() {
            // Read as an int with no fallback, unlike getMaxMetricNameLength, which replaces
            // non-positive values.
            return this.Payload.GetFirstValueByKeyInt("discovered-bt-limit");
        }

        /// <summary>
        /// Retrieve whether the controller has disabled the agent
        /// </summary>
        /// <returns>true if the agent is disabled</returns>
        public bool isAgentDisabled() {
            // Response-only flag; nothing in this class writes agent-disabled.
            return this.Payload.GetFirstValueByKeyBool("agent-disabled");
        }

        public AsyncTransactionConfigs getAsyncTransactionConfigs() {
            // Decoded and converted on every call through MultiAppWideConfigurationRequest, with
            // no cache.
            return MultiAppWideConfigurationRequest.Convert(ProtobufPayload.Convert(Com.Ralbevel.Ee.Dto.Pb.AsyncTransactionConfigs.Parser, this.Payload.GetFirstValueByKey("async-transaction-configs")));
        }

        public void setAsyncTransactionConfigChangeTimeStamp(long asyncTransactionConfigChangeTimeStamp) {
            // Sent as a long under the async-transaction-configs change timestamp key.
            this.Payload.AddEntry("async-transaction-configs-change-timestamp", asyncTransactionConfigChangeTimeStamp);
        }

        /// <summary>
        /// Mark that everything was completed normally.
        /// </summary>
        public void markComplete() {

        }

        /// <summary>
        /// Get agent Supported features.
        /// </summary>
        /// <returns> map. Return empty map in case of error</returns>
        public AgentSupportedFeatures getAgentSupportedFeatures() {
            // A missing section yields a default features object rather than null, so callers can
            // always query it.
            Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries entries = ProtobufPayload.Convert(Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Parser, Payload.GetFirstValueByKey("agent-supported-features"));
            if (entries == null) {
                return new AgentSupportedFeatures();
            }
            Dictionary<string, bool> supportedFeatures = new Dictionary<string, bool>();
            foreach (Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry entry in entries.Entry) {
                string key = System.Convert.ToString(entry.Key);
                // A value that fails to decode counts as false. Dictionary.Add throws on a
                // repeated key, so each feature name must appear only once in the response.
                bool value = ProtobufPayload.SafeConvertEntryValue(Com.Ralbevel.Ee.Rest.Controller.Proto.Request.BooleanPB.Parser, entry)?.Entry ?? false;
                supportedFeatures.Add(key, value);
            }
            return new AgentSupportedFeatures(supportedFeatures);
        }

        /// <summary>
        /// Requests addition or update of support.
        /// It will overwrite value for already added key.
        /// One MUST call it for Agent to make condition depend function.
        /// </summary>
        /// <param name="agentSupportedFeatures">Map: feature name vs supported or not</param>
        public void addOrUpdateSupportedFeatures(ADMap<string, bool?> agentSupportedFeatures) {
            // Builds the same Entries shape that getAgentSupportedFeatures decodes. Casting each
            // nullable value to bool throws InvalidOperationException on null, so every feature
            // must map to true or false.
            Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries entries = new Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries();
            foreach (string key in agentSupportedFeatures.Keys) {
                byte[] boolValue = ProtobufPayload.Convert((bool)agentSupportedFeatures.get(key));
                // A null feature name is sent as empty text, because the protobuf key cannot hold
                // null.
                Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry entry = new Com.Ralbevel.Ee.Rest.Controller.Proto.Request.Entries.Types.Entry() { Key = key ?? string.Empty, Value = ByteString.CopyFrom(boolValue) };
                entries.Entry.Add(entry);
            }
            // All features go into one serialized entry under agent-supported-features.
            this.Payload.AddEntry("agent-supported-features", ProtobufPayload.Convert(entries));
        }

        protected override bool isRequestOverConnectionLimit(int errorCount) {
            // Delegates to the static helper shared by all instances of this request type.
            return BackOffHelper.isRequestOverConnectionLimit(errorCount);
        }

        public void markEphemeral() {
            // Always writes true; isEphemeral reads the same key.
            this.Payload.AddEntry("ephemeral-node", true);
        }

        public bool isEphemeral() {
            // Reads the key that markEphemeral writes, as a bool.
            return this.Payload.GetFirstValueByKeyBool("ephemeral-node");
        }

        /// <summary>
        /// Accepts the tag set and discards it; no tag entry is written.
        /// </summary>
        public void setTags(TagInfoSet tagInfoSet) { }
    }
}
