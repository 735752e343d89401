/*
 * Acts as the controller-side client of a network-visibility agent. It builds HTTP URLs under the
 * connector's base address, sends GET or POST requests whose bodies are protobuf messages, merges
 * each reply into a fresh protobuf object, and converts it into controller DTOs. Most entry points
 * follow the same three steps: build the URL or request payload, run one of the
 * executeRequestForProtobuf overloads, then pass the result to a process* converter. Flow groups
 * and call-chain segments created here get their timestamps shifted through the controller
 * time-skew handler. Some URLs are built once and cached, several of them in static fields shared
 * by every instance.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.commonservices;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.service.netviz.dto;
using com.alvirel.ee.service.netviz.dto.metrics;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using com.alvirel.netviz.api.dto.agentconfig;
using com.alvirel.netviz.api.dto.metadata;
using com.alvirel.netviz.api.dto.metadata.types;
using com.ralbevel.ee.rest.controller.request.spi;
using Google.Protobuf;
using Google.Protobuf.Collections;
using netvizagent.api.configuration.NetVizAgentCommunication;
using EntityType = com.alvirel.ee.controller.api.constants.EntityType;
using FlowGroupMetrics = com.alvirel.ee.service.netviz.dto.metrics.FlowGroupMetrics;
using HostMetrics = com.alvirel.ee.service.netviz.dto.metrics.HostMetrics;
using Events = com.alvirel.ee.service.netviz.dto.metrics.Events;
using AgentState = com.alvirel.netviz.api.dto.agentconfig.AgentState;

namespace com.alvirel.ee.service.netviz.rest.agent
{
	// NetViz-Rest : Agent to Agent communication
	public class NetVizAgentRequest
	{
		private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger(LogUtils.LOG_CONTEXT + "NetVizAgentRequest");
		/// <summary>
		/// Field initializers run before the constructor body, so this is already set when the
		/// constructor calls getAppAgentVersion.
		/// </summary>
		private AgentProperties agentProperties = AgentProperties.getInstance();
		private readonly NetVizAgentConnector agentConnector;
		/// <summary>
		/// These three instance URLs are built on first use from the appNodePid and nodeId passed
		/// to that first call, and are then reused unchanged.
		/// </summary>
		private string allFlowGroupsAllMetricsUrl;
		private string appContextFlowGroupMetricsUrl;
		private string nonAppContextFlowGroupMetricsUrl;
		/// <summary>
		/// Static, so the host-metrics URL built by the first instance is returned by every later
		/// instance too, whatever connector it holds. The agent-info, metadata, events and
		/// config-status fields below are rewritten on every call and only hold the latest URL.
		/// </summary>
		private static string hostMetricsUrl;
		private static string agentInfoUrl;
		private static string metadataUrl;
		private static string eventsUrl;
		/// <summary>
		/// Holds the configuration-action URL. It is cached statically with the appNodePid of the
		/// first call, so later calls with another pid reuse that first URL.
		/// </summary>
		private static string pcapUrl;
		private static string configStatusURL;
		/// <summary>
		/// Query-string fragments joined by the URL builders. The ones with a leading '?' open a
		/// query; the others follow AMPERSAND or an explicit '?'.
		/// </summary>
		private static string APP_NODE_PID_PARAM = "?appNodePid=";
		private static string APP_NODE_ID_PARAM = "nodeId=";
		private static string TIMESTAMP_PARAM = "?timestamp=";
		private static string APPCONTEXT_PARAM = "isApp=";
		private static string EVENT_TIMESTAMP_PARAM = "timestamp=";
		private static string AMPERSAND = "&";
		private static string QUESTION_MARK = "?";
		private static string CONFIG_STATUS_PARAM = "id=";
		private IControllerTimeSkewHandler timeSkewHandler;
		private INetVizCollectorService netVizCollectorService;
		private static string AGENT_VERSION = "agentVersion=";
		private static string AGENT_TYPE = "agentType=";
		/// <summary>
		/// Needs three dot-separated numbers followed by whitespace, GA and whitespace. Groups 2 to
		/// 4 become the three version numbers in getAppAgentVersion.
		/// </summary>
		private static string VERSION_PATTERN_REGEX = "(.*?)([0-9]+)\\.([0-9]+)\\.([0-9]+)(\\sGA\\s)(.*)";
		/// <summary>
		/// Both values are computed once in the constructor and appended to every agent-info URL.
		/// </summary>
		private string appAgentVersion;
		private AgentType? agentType;

		/// <summary>
		/// The skew handler must be set before createFlowGroup or createCallChainSegment runs.
		/// getAppAgentVersion is virtual, so an override is called here before any derived
		/// constructor body has run.
		/// </summary>
		public NetVizAgentRequest(NetVizAgentConnector agentConnector, INetVizCollectorService netVizCollectorService)
		{
			this.agentConnector = agentConnector;
			timeSkewHandler = netVizCollectorService.getConfigChannel().getSkewHandler();
			this.netVizCollectorService = netVizCollectorService;
			appAgentVersion = getAppAgentVersion();
			agentType = agentProperties.getAgentType();
		}

		/// <summary>
		/// V1 path: fetches all flow-group metrics for the node and tags each converted entry with
		/// applicationId. Transport and status failures surface as NetVizAgentException.
		/// </summary>
		protected internal virtual ICollection<FlowGroupMetrics> getFlowGroupMetrics(string appNodePid, long applicationId, long nodeId)
		{
			FlowGroupMetricsList flowGroupMetricsPayload = getFlowGroupMetricsPayload(appNodePid, nodeId);
			return processFlowGroupMetricsPayload(flowGroupMetricsPayload, applicationId);
		}

		/// <summary>
		/// Same as getFlowGroupMetrics, but it uses the /v2 endpoint with isApp=1 or isApp=0. Each
		/// variant is cached in its own URL field.
		/// </summary>
		protected internal virtual ICollection<FlowGroupMetrics> getFlowGroupMetricsV2(string appNodePid, long applicationId, long nodeId, bool isAppContext)
		{
			FlowGroupMetricsList flowGroupMetricsPayload = getFlowGroupMetricsPayloadV2(appNodePid, nodeId, isAppContext);
			return processFlowGroupMetricsPayload(flowGroupMetricsPayload, applicationId);
		}

		protected internal virtual HostMetrics getHostMetrics()
		{
			HostMetricsList hostNetworkMetricsPayload = getHostNetworkMetricsInternal();
			return processHostNetworkMetricsPayload(hostNetworkMetricsPayload);
		}

		/// <summary>
		/// Returns null when the reply has no AgentInfo or its unique host id is unset.
		/// </summary>
		protected internal virtual NetVizAgentInfoResponse getAgentInfo(long? timestamp)
		{
			AgentInfoWrapper agentInfoWrapperPayload = getAgentInfoInternal(timestamp);
			return processAgentInfoPayload(agentInfoWrapperPayload);
		}

		/// <summary>
		/// POSTs the DPI flow-group settings to the agent's metadata endpoint. The reply becomes IP
		/// metadata limited to ipMetadataFilterSet, plus the call-chain segments that start or end
		/// at componentId.
		/// </summary>
		protected internal virtual NetVizMetadataResponse configureMetadata(long lastModifiedTimestamp, string appNodePid, NetVizMetadataConfiguration metadataConfiguration, ICollection<NetVizIPMetadata> ipMetadataFilterSet, long componentId, long appId)
		{
			MetadataConfiguration mdRequest = createNetVizMetadataPayload(metadataConfiguration);
			Metadata metadataResponse = configureMetadataRequest(lastModifiedTimestamp, appNodePid, mdRequest);
			return processMetadataPayload(metadataResponse, ipMetadataFilterSet, componentId, appId);
		}

		/// <summary>
		/// Protobuf leaves unset sub-messages null. processIPMetadataPayload and processDPIResponse
		/// both accept null and return empty collections, and an unset modified date reads as 0.
		/// </summary>
		private NetVizMetadataResponse processMetadataPayload(Metadata metadata, ICollection<NetVizIPMetadata> ipMetadataFilterSet, long componentId, long appId)
		{
			NetVizMetadataResponse netVizMetadataResponse = new NetVizMetadataResponse();

			if (metadata != null)
			{
				IPMetadataList ipMetadataPayload = metadata.IpMetadataList;

				netVizMetadataResponse.setIpMetadataCollection(processIPMetadataPayload(ipMetadataPayload, ipMetadataFilterSet));
				netVizMetadataResponse.setCallchainSegmentsByFlowGroup(processDPIResponse(metadata.FlowGroupMetadataList, componentId, appId));
				netVizMetadataResponse.setMetadataModifiedDate((long)metadata.MetadataModifiedDate);
			}

			return netVizMetadataResponse;
		}

		/// <summary>
		/// Builds, for each agent flow group, the set of call-chain segments that touch
		/// componentId. Groups with no such segment are left out, and the map is empty when DPI is
		/// disabled in the collector service. The FlowGroup key takes its application id from the
		/// first segment of the set.
		/// </summary>
		private ADMap<FlowGroup, ADConcurrentHashSet<CallChainSegment>> processDPIResponse(FlowGroupMetadataList fgMetadataList, long componentId, long appId)
		{
			ADMap<FlowGroup, ADConcurrentHashSet<CallChainSegment>> fgMap = new ADHashMap<FlowGroup, ADConcurrentHashSet<CallChainSegment>>();

			if (netVizCollectorService.isDPIEnabled() && fgMetadataList != null)
			{
				foreach (FlowGroupMetadata fgMetaData in fgMetadataList.FlowGroupMetadata)
				{
					NetvizFlowGroup netvizFlowGroup = fgMetaData.FlowGroup;
					ADConcurrentHashSet<CallChainSegment> callChainSegments = new ADConcurrentHashSet<CallChainSegment>();

					foreach (netvizagent.api.configuration.NetVizAgentCommunication.CallChain callChain in fgMetaData.CallChain)
					{
						if (isSupportedCallChain(callChain, componentId, appId))
						{
							CallChainSegment callChainSegment = createCallChainSegment(callChain, componentId, appId);
							callChainSegments.add(callChainSegment);
						}
					}

					if (!callChainSegments.isEmpty())
					{
						FlowGroup flowGroup = createFlowGroup(netvizFlowGroup, callChainSegments.getFirstElement().getApplicationId());
						fgMap.put(flowGroup, callChainSegments);
					}
				}
			}

			return fgMap;
		}

		/// <summary>
		/// Converts the numeric protocol to decimal text (6 becomes "6"). Created and modified get
		/// the same skew-adjusted current time, so the two match.
		/// </summary>
		private FlowGroup createFlowGroup(NetvizFlowGroup flowGroup, long applicationId)
		{
			long currentTimestamp = ClockUtils.getCurrentTime();
			string protocol = Convert.ToString(flowGroup.Protocol);
			FlowGroup newflowGroup = new FlowGroup(flowGroup.SrcAddr, flowGroup.DestAddr, protocol);
			newflowGroup.setDestPort(flowGroup.DestPort);
			newflowGroup.setApplicationId(applicationId);
			long adjustedTimestamp = timeSkewHandler.adjustWithSkew(currentTimestamp);
			newflowGroup.setCreatedOn(adjustedTimestamp);
			newflowGroup.setModifiedOn(adjustedTimestamp);

			return newflowGroup;
		}

		/// <summary>
		/// Direction is decided from this component's side. A chain whose from-entity is
		/// componentId becomes EXIT; any other chain becomes ENTRY, which after
		/// isSupportedCallChain means the to-entity is componentId. An EXIT whose target is an
		/// application is also marked CROSS_APP. The interconnect carries the agent-reported Appid,
		/// while the chain and the segment carry the caller's appId.
		/// </summary>
		private CallChainSegment createCallChainSegment(netvizagent.api.configuration.NetVizAgentCommunication.CallChain callchain, long componentId, long appId)
		{
			long currentTimestamp = ClockUtils.getCurrentTime();
			EntityDef fromEntity = callchain.FromEntity;
			EntityDef toEntity = callchain.ToEntity;
			netvizagent.api.configuration.NetVizAgentCommunication.EntityType fromEntityType = fromEntity.Type;
			netvizagent.api.configuration.NetVizAgentCommunication.EntityType toEntityType = toEntity.Type;
			long from = fromEntity.Id;
			long to = toEntity.Id;
			com.alvirel.netviz.api.dto.metadata.CallChainDirection callChainDirection;
			bool isCrossAppEntry = false;
			com.alvirel.netviz.api.dto.metadata.CallChain callchainNode;

			if (fromEntityType.Equals(netvizagent.api.configuration.NetVizAgentCommunication.EntityType.EtComponent) && from == componentId)
			{
				callchainNode = new com.alvirel.netviz.api.dto.metadata.CallChain(new EntityDefinition(getEntityType(fromEntityType), from), new EntityDefinition(getEntityType(toEntityType), to), appId);
				callChainDirection = com.alvirel.netviz.api.dto.metadata.CallChainDirection.EXIT;
				if (toEntityType.Equals(netvizagent.api.configuration.NetVizAgentCommunication.EntityType.EtApplication))
				{
					isCrossAppEntry = true;
				}
			} else
			{
				callchainNode = new com.alvirel.netviz.api.dto.metadata.CallChain(new EntityDefinition(getEntityType(fromEntityType), from), new EntityDefinition(getEntityType(toEntityType), to), appId);
				callChainDirection = com.alvirel.netviz.api.dto.metadata.CallChainDirection.ENTRY;
			}

			com.alvirel.netviz.api.dto.metadata.CallChainInterconnect interconnect = new com.alvirel.netviz.api.dto.metadata.CallChainInterconnect(callchainNode, (long)callchain.Appid);
			if (isCrossAppEntry)
			{
				interconnect.setType(com.alvirel.netviz.api.dto.metadata.types.CallChainInterconnectType.CROSS_APP);
			}
			CallChainSegment callChainSegment = new CallChainSegment(interconnect, callChainDirection, appId);
			callChainSegment.setUnmapped(false);
			long adjustedTimestamp = timeSkewHandler.adjustWithSkew(currentTimestamp);
			callChainSegment.setCreatedOn(adjustedTimestamp);
			callChainSegment.setModifiedOn(adjustedTimestamp);

			return callChainSegment;
		}

		/// <summary>
		/// Maps the agent's entity kinds to controller kinds, with unresolved endpoints becoming
		/// BACKEND. Any other value is logged and returns null, and that null is passed on into
		/// EntityDefinition.
		/// </summary>
		private EntityType? getEntityType(netvizagent.api.configuration.NetVizAgentCommunication.EntityType type)
		{
			switch (type)
			{
				case netvizagent.api.configuration.NetVizAgentCommunication.EntityType.EtApplication:
					return EntityType.APPLICATION;
				case netvizagent.api.configuration.NetVizAgentCommunication.EntityType.EtComponent:
					return EntityType.APPLICATION_COMPONENT;
				case netvizagent.api.configuration.NetVizAgentCommunication.EntityType.EtUnresolved:
					return EntityType.BACKEND;
				default:
					logger.Error($"NetViz: Invalid Entity Type provided by NetViz Agent {type}");
					return null;
			}
		}

		/// <summary>
		/// Returns only IPs that appear both in ipMetadataFilterSet and in the agent reply.
		/// Identity fields come from the filter entry, while the fqdn and the flag come from the
		/// agent. If either input is null, the result is an empty set.
		/// </summary>
		private ADConcurrentHashSet<NetVizIPMetadata> processIPMetadataPayload(IPMetadataList ipMetadataList, ICollection<NetVizIPMetadata> ipMetadataFilterSet)
		{
			ADConcurrentHashSet<NetVizIPMetadata> netVizIPMetadata = new ADConcurrentHashSet<NetVizIPMetadata>();

			if (ipMetadataList != null && ipMetadataFilterSet != null)
			{
				ADMap<string, IPMetadata> ipMetadataMap = createMetadataByIPMap(ipMetadataList.IpMetadata);
				foreach (NetVizIPMetadata ipMetadataFilter in ipMetadataFilterSet)
				{
					IPMetadata ipMetadata = ipMetadataMap.get(ipMetadataFilter.getIp());
					if (ipMetadata != null)
					{
						NetVizIPMetadataProperties netVizIPMetadataProperties = new NetVizIPMetadataProperties();
						// Any non-zero Flags value, e.g. 4, sets the flag to true; 0 sets it to
						// false.
						netVizIPMetadataProperties.setFlag(ipMetadata.Flags != 0);
						NetVizIPMetadata netVizIPMetadataPayload = new NetVizIPMetadata();
						netVizIPMetadataPayload.setId(ipMetadataFilter.getId());
						netVizIPMetadataPayload.setApplicationId(ipMetadataFilter.getApplicationId());
						netVizIPMetadataPayload.setEntity(ipMetadataFilter.getEntity());
						netVizIPMetadataPayload.setProperties(netVizIPMetadataProperties);
						netVizIPMetadataPayload.setIp(ipMetadataFilter.getIp());
						netVizIPMetadataPayload.setFqdn(ipMetadata.Fqdn);
						netVizIPMetadata.Add(netVizIPMetadataPayload);
					}
				}
			}

			return netVizIPMetadata;
		}

		/// <summary>
		/// Indexes the agent's IP entries by their Ip string for the lookups in
		/// processIPMetadataPayload.
		/// </summary>
		private ADMap<string, IPMetadata> createMetadataByIPMap(IList<IPMetadata> netVizMetadata)
		{
			ADMap<string, IPMetadata> ipMetadataMap = new ADHashMap<string, IPMetadata>();
			if (netVizMetadata != null)
			{
				foreach (IPMetadata ipMetadata in netVizMetadata)
				{
					ipMetadataMap.put(ipMetadata.Ip, ipMetadata);
				}
			}
			return ipMetadataMap;
		}

		/// <summary>
		/// Builds the protobuf configuration request, POSTs it to the cached configuration URL and
		/// maps the status reply. An unsupported action type throws NetVizAgentException before any
		/// request is sent.
		/// </summary>
		protected internal virtual NetVizAgentConfigActionStatus sendNetVizConfiguration(NetVizAgentConfigAction netvizAgentConfiguration, string appNodePid)
		{
			ConfigurationRequest agentRequestConfig = createConfigPayload(netvizAgentConfiguration);
			ConfigStatusMessage configStatusMessage = configureAgent(agentRequestConfig, appNodePid);
			return processConfigStatusMessage(configStatusMessage);
		}

		/// <summary>
		/// eventTimestampInSecs goes into the query as timestamp=. One agent event can expand into
		/// several Events, one per info entry.
		/// </summary>
		protected internal virtual ICollection<Events> getNetvizEvents(string appNodePid, long eventTimestampInSecs)
		{
			EventsList eventsListPayload = getEventsPayload(appNodePid, eventTimestampInSecs);
			return processEventsPayload(eventsListPayload);
		}

		/// <summary>
		/// Asks for the status of every id in inProgressConfigActionIds in a single GET and returns
		/// the statuses keyed by config id.
		/// </summary>
		protected internal virtual ADHashMap<long?, NetVizAgentConfigActionStatus> getNetVizConfigStatus(ADConcurrentSet<long?> inProgressConfigActionIds)
		{
			ConfigStatusResponse response = configStatusAgent(inProgressConfigActionIds);
			return processConfigStatusResponse(response);
		}

		/// <summary>
		/// Shared GET path. The suppression scope is held by a using declaration, so it stays open
		/// for the whole request and closes when the method returns. HttpWebRequest.GetResponse
		/// throws WebException for error status codes, and the generic catch wraps it. The explicit
		/// OK check covers other non-error codes such as 204.
		/// </summary>
		private void executeRequestForProtobuf<T>(string url, T message, string logRequest, string logRequestError, string logResponse, string logExp) where T : IMessage
		{
			if (message == null)
			{
				throw new System.ArgumentNullException("message parameter is null");
			}
			using var suppressInstrumentation = 
					AlviRel.Controller_api.OpenTelemetry.SuppressInstrumentationScope.Begin();
	
			HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
			try
			{
				if (logger.IsTraceEnabled)
				{
					// logRequest is a format string whose {0} receives the request object.
					logger.Trace(string.Format(logRequest, request));
				}
				// The using block disposes the response, which also releases the connection for
				// reuse.
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
					if (response.StatusCode != HttpStatusCode.OK)
					{
						if (logger.IsDebugEnabled)
						{
							logger.Debug(string.Format(logRequestError, url, "Error code: " + response.StatusCode));
						}
						throw new NetVizAgentException(response.StatusCode.ToString(), new Exception("Error code: " + response.StatusCode));
					}
					// Get the stream containing content returned by the server.
					using (System.IO.Stream dataStream = response.GetResponseStream())
					{
						// MergeFrom adds the parsed fields into message, so a reused instance
						// would keep earlier values. Every caller passes a new empty object.
						message.MergeFrom(dataStream);
						if (logger.IsDebugEnabled)
						{
							logger.Debug(logResponse);
						}
					} // Close the response.
				}
			}
			catch (NetVizAgentException)
			{
				// Rethrown as is, so the status-code exception built above is not wrapped a second
				// time by the catch below.
				throw;
			}
			catch (Exception ex)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug(string.Format(logExp, ex.Message));
				}
				throw new NetVizAgentException("Connection request to agent to fetch agent metadata failed", ex);
			}
		}

		/// <summary>
		/// Convenience overload that fills in generic log templates for callers that only need a
		/// custom success message.
		/// </summary>
		private void executeRequestForProtobuf<T>(string url, T message, string logResponse) where T : IMessage
		{
			executeRequestForProtobuf(url, message, "Request sent to NetViz Agent={0}", "Error occurred trying to retrieve data using URI={0} . Exception : {1}", logResponse, "Error-{0}");
		}

		/// <summary>
		/// POST variant, where postData is the serialized protobuf request. The body is written
		/// before the try block, so a failure while opening or writing the request stream leaves
		/// this method as the original exception, not as NetVizAgentException.
		/// </summary>
		private void executeRequestForProtobuf<T>(string url, byte[] postData, T message, string logResponse) where T : IMessage
		{
			if (message == null)
			{
				throw new System.ArgumentNullException("message parameter is null");
			}
			using var suppressInstrumentation = 
					AlviRel.Controller_api.OpenTelemetry.SuppressInstrumentationScope.Begin();
			
			HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
			request.Method = "POST";
			// ContentLength must be set before GetRequestStream is called, because HttpWebRequest
			// rejects header changes once the request stream is open.
			request.ContentLength = postData.Length;
			using (System.IO.Stream dataStream = request.GetRequestStream())
			{
				dataStream.Write(postData, 0, postData.Length);
			}

			try
			{
				if (logger.IsTraceEnabled)
				{
					logger.Trace($"NetViz-Rest : Request sent to NetViz Agent= {request}");
				}
				// Get the response.
				using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				{
					if (response.StatusCode != HttpStatusCode.OK)
					{
						if (logger.IsDebugEnabled)
						{
							logger.Debug($"NetViz-Rest : Error occurred trying to retrieve data using URI : {url} Status code : {response.StatusCode}");
						}
						throw new NetVizAgentException(response.StatusCode.ToString(), new Exception("Error code: " + response.StatusCode));
					}
					// Get the stream containing content returned by the server.
					using (System.IO.Stream dataStream = response.GetResponseStream())
					{
						message.MergeFrom(dataStream);
						if (logger.IsDebugEnabled)
						{
							logger.Debug(logResponse);
						}
					} // Close the response.
				}
			}
			catch (NetVizAgentException)
			{
				throw;
			}
			catch (Exception ex)
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"NetViz-Rest exception POST : {ex.Message}");
				}
				throw new NetVizAgentException("Connection request to agent to fetch agent metadata failed", ex);
			}
		}

		/// <summary>
		/// The log templates follow the slot order of the full overload: request, request error,
		/// response, exception.
		/// </summary>
		private FlowGroupMetricsList getFlowGroupMetricsPayload(string appNodePid, long? nodeId)
		{
			string url = getAllFlowGroupsAllMetricsUrl(appNodePid, nodeId);
			FlowGroupMetricsList flowGroupMetricsPayload = new FlowGroupMetricsList();
			executeRequestForProtobuf(url, flowGroupMetricsPayload, "NetViz-Rest-003 : FlowGroupMetrics request sent to NetViz Agent={0}", "NetViz-Rest-004 : Error occurred trying to retrieve Network flows data using URI={0} . Exception : {1}", "NetViz-Rest-005 : FlowGroup Metrics received from NetViz Agent", "NetViz-Rest-006 : Error-{0}");
			return flowGroupMetricsPayload;
		}

		private FlowGroupMetricsList getFlowGroupMetricsPayloadV2(string appNodePid, long? nodeId, bool isAppContext)
		{        
			string url = getAllFlowGroupsAllMetricsUrlV2(appNodePid, nodeId, isAppContext);          
			FlowGroupMetricsList flowGroupMetricsPayload = new FlowGroupMetricsList();
			executeRequestForProtobuf(url, flowGroupMetricsPayload, "NetViz-Rest-003 : FlowGroupMetrics request sent to NetViz Agent={0}", "NetViz-Rest-004 : Error occurred trying to retrieve Network flows data using URI={0} . Exception : {1}", "NetViz-Rest-005 : FlowGroup Metrics received from NetViz Agent", "NetViz-Rest-006 : Error-{0}");
			return flowGroupMetricsPayload;
		}

		private HostMetricsList getHostNetworkMetricsInternal()
		{
			string url = getNetworkHostMetricsUrl();
			HostMetricsList hostNetworkMetricsPayload = new HostMetricsList();
			executeRequestForProtobuf(url, hostNetworkMetricsPayload, "NetViz-Rest-011 : NetworkMetrics request sent to NetViz Agent={0}", "NetViz-Rest-012 : Error occurred trying to retrieve Network metrics data using URI={0} . Exception : {1}", "NetViz-Rest-013 : Network Host Metrics received from NetViz Agent", "NetViz-Rest-014: Error-{0}");
			return hostNetworkMetricsPayload;
		}

		private AgentInfoWrapper getAgentInfoInternal(long? timestamp)
		{
			string url = getNetworkAgentInfoUrl(timestamp);
			AgentInfoWrapper hostNetworkMetricsPayload = new AgentInfoWrapper();
			executeRequestForProtobuf(url, hostNetworkMetricsPayload, "NetViz-Rest : Network Agent Info Wrapper received from NetViz Agent");
			return hostNetworkMetricsPayload;
		}

		/// <summary>
		/// The only endpoint built on getVersionedBaseUrl. The DPI configuration is sent as the
		/// POST body, and the reply is merged into a new Metadata.
		/// </summary>
		private Metadata configureMetadataRequest(long lastModifiedTimestamp, string appNodePid, MetadataConfiguration metadataRequest)
		{
			string url = getMetadataUrl(appNodePid, lastModifiedTimestamp);

			Metadata metadataResponse = new Metadata();
			executeRequestForProtobuf(url, metadataRequest.ToByteArray(), metadataResponse, "NetViz-Rest : Successfully Send Metadata Request");

			return metadataResponse;
		}

		private EventsList getEventsPayload(string appNodePid, long eventTimestampInSecs)
		{
			string url = getEventsUrl(appNodePid, eventTimestampInSecs);

			EventsList eventsListPayload = new EventsList();
			executeRequestForProtobuf(url, eventsListPayload, "NetViz-Rest : Network Events Metrics received from NetViz Agent");
			return eventsListPayload;
		}

		/// <summary>
		/// An empty reply leaves the returned message with protobuf default values, which
		/// processConfigStatusMessage still maps.
		/// </summary>
		public virtual ConfigStatusMessage configureAgent(ConfigurationRequest configurationRequest, string appNodePid)
		{
			string url = getConfigurationUrl(appNodePid);

			ConfigStatusMessage configStatusMessage = new ConfigStatusMessage();
			executeRequestForProtobuf(url, configurationRequest.ToByteArray(), configStatusMessage, "NetViz-Rest : Successfully Send Agent Action Request  ");
			return configStatusMessage;
		}

		public virtual ConfigStatusResponse configStatusAgent(ADConcurrentSet<long?> inProgressConfigActionIds)
		{
			string url = getConfigStatusURL(inProgressConfigActionIds);

			ConfigStatusResponse configStatusResponse = new ConfigStatusResponse();
			executeRequestForProtobuf(url, configStatusResponse, "NetViz-Rest : Successfully got Config Status Response.");
			logger.Debug($"Config Status Response:  {configStatusResponse}");
			return configStatusResponse;
		}

		/// <summary>
		/// Each agent flow-group metric becomes a controller FlowGroupMetrics carrying
		/// applicationId. The result is a concurrent hash set, so entries that are equal under that
		/// type's equality collapse into one.
		/// </summary>
		private ICollection<FlowGroupMetrics> processFlowGroupMetricsPayload(FlowGroupMetricsList flowGroupMetricsList, long applicationId)
		{
			ICollection<FlowGroupMetrics> flowGroupMetricsCollection = new ADConcurrentHashSet<FlowGroupMetrics>();
			foreach (netvizagent.api.configuration.NetVizAgentCommunication.FlowGroupMetrics flowGroupMetric in flowGroupMetricsList.FlowGroupMetrics)
			{
				flowGroupMetricsCollection.Add(convertFGMetricProtobufPayload(flowGroupMetric, applicationId));
			}
			if (logger.IsDebugEnabled)
			{
				logger.Debug(string.Format("NetViz-Rest-007 : Protobuf FlowGroupMetrics is converted to {0}", flowGroupMetricsCollection));
			}
			return flowGroupMetricsCollection;
		}

		/// <summary>
		/// Flattens the metrics of every host entry into one list wrapped in a single HostMetrics.
		/// An empty reply gives a HostMetrics over an empty list.
		/// </summary>
		private HostMetrics processHostNetworkMetricsPayload(HostMetricsList hostMetricsPayload)
		{
			RepeatedField<netvizagent.api.configuration.NetVizAgentCommunication.HostMetrics> HostMetricsList = hostMetricsPayload.HostMetrics;
			ICollection<NetvizMetric> ipmetrics = new List<NetvizMetric>();
			foreach (netvizagent.api.configuration.NetVizAgentCommunication.HostMetrics payload in HostMetricsList)
			{
				foreach (NetvizMetric p in payload.Metrics)
				{
					ipmetrics.Add(p);
				}
			}
			HostMetrics hostMetrics = new HostMetrics(ipmetrics);
			if (logger.IsDebugEnabled)
			{
				logger.Debug(string.Format("NetViz-Rest-010 : Protobuf HostMetrics is converted to {0}", hostMetrics));
			}
			return hostMetrics;
		}

		/// <summary>
		/// Moves a value between enum types by name, ignoring case. A name with no member in T
		/// makes Enum.Parse throw ArgumentException.
		/// </summary>
		private static T ToEnum<T>(string enumAsString)
		{
			return (T)Enum.Parse(typeof(T), enumAsString, true);
		}

		/// <summary>
		/// Numeric fields are cast from the protobuf unsigned types. When the agent sent no agent
		/// id, the id is set to -1.
		/// </summary>
		protected internal virtual NetVizAgentInfoResponse processAgentInfoPayload(AgentInfoWrapper agentInfoWrapperPayload)
		{
			NetVizAgentInfoResponse netVizAgentInfoResponse = null;
			AgentInfo agentInfo = agentInfoWrapperPayload.AgentInfo;
			if (agentInfo != null && !agentInfo.UniqueHostIdOneOfCase.Equals(AgentInfo.UniqueHostIdOneOfOneofCase.None))
			{
				netVizAgentInfoResponse = new NetVizAgentInfoResponse();
				netVizAgentInfoResponse.setLastUpdateTimestamp((long)agentInfo.Timestamp);
				netVizAgentInfoResponse.setHostName(agentInfo.Hostname);
				netVizAgentInfoResponse.setVersion(agentInfo.AgentVersion);
				netVizAgentInfoResponse.setOsName(agentInfo.OsName);
				netVizAgentInfoResponse.setOsVersion(agentInfo.OsVersion);
				netVizAgentInfoResponse.setLastStart((long)agentInfo.LastAgentRestart);
				netVizAgentInfoResponse.setInstallDir(agentInfo.InstallDir);
				netVizAgentInfoResponse.setInstallTime((long)agentInfo.InstallTime);
				netVizAgentInfoResponse.setProcessID((int)agentInfo.ProcessID);
				netVizAgentInfoResponse.setIpAddresses(new List<string>(agentInfo.IpAddresses));
				// Enums cross over by name, so the agent's DmmMode and AgentState need a
				// controller member with the same name, ignoring case.
				netVizAgentInfoResponse.setNetVizDmmMode(NetVizControllerConfigurationProtobufHelper.ToEnum<NetVizDMMMode>(agentInfo.DmmMode.ToString()));
				netVizAgentInfoResponse.setState(ToEnum<AgentState>(agentInfo.AgentState.ToString()));
				netVizAgentInfoResponse.setUniqueHostId(agentInfo.UniqueHostId);
				processExtendedProperties(agentInfo.ExtendedProperties, netVizAgentInfoResponse);
				if (!agentInfo.AgentIdOneOfCase.Equals(AgentInfo.AgentIdOneOfOneofCase.None))
				{
					netVizAgentInfoResponse.setId((long)agentInfo.AgentId);
				}
				else
				{
					netVizAgentInfoResponse.setId(-1);
				}
				if (logger.IsDebugEnabled)
				{
					logger.Debug(string.Format("NetViz-Rest-016 : Protobuf Agent Wrapper Info is converted to {0}", netVizAgentInfoResponse));
				}
			}

			return netVizAgentInfoResponse;
		}

		/// <summary>
		/// Sets netlib mode and the app-assist channel URL from their keys, then flattens all
		/// properties into one settings string with ';' between keys and ',' between values.
		/// Example: netlib=[1] and ports=[80,443] give "netlib=1;ports=80,443" and netlib mode
		/// true. Only the first value of those two keys is read; an empty value list or a
		/// non-numeric netlib value throws. With no properties the string is empty.
		/// </summary>
		private void processExtendedProperties(IList<ExtendedProperty> extendedProperties, NetVizAgentInfoResponse netVizAgentInfoResponse)
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (extendedProperties != null && extendedProperties.Count != 0)
			{
				IEnumerator<ExtendedProperty> iter = extendedProperties.GetEnumerator();
				int collectionSize = extendedProperties.Count;
				int item = 0;
				while (iter.MoveNext())
				{
					item++;
					ExtendedProperty extendedProperty = iter.Current;
					string key = extendedProperty.Key;
					if (key.Equals("netlib"))
					{
						int netlibModeValue = Convert.ToInt32(extendedProperty.Values[0]);
						netVizAgentInfoResponse.setNetlibMode(netlibModeValue == 1 ? true : false);
					}
					if (key.Equals("app_filtering_channel"))
					{
						string appAssistChannelValue = extendedProperty.Values[0];
						netVizAgentInfoResponse.setAppAssistChannelUrl(appAssistChannelValue);
					}

					// The key is appended for every property, including the two handled above, so
					// the settings string always lists them too.
					stringBuilder.Append(extendedProperty.Key).Append("=");
					IEnumerator<string> extendedPropertyIterator = extendedProperty.Values.GetEnumerator();
					int valuesSize = extendedProperty.Values.Count;
					int value = 0;
					while (extendedPropertyIterator.MoveNext())
					{
						stringBuilder.Append(extendedPropertyIterator.Current);
						value++;
						if (value < valuesSize)
						{
							stringBuilder.Append(",");
						}
					}
					if (item < collectionSize)
					{
						stringBuilder.Append(";");
					}
				}
			}
			netVizAgentInfoResponse.setConfigurationSettings(stringBuilder.ToString());
		}

		/// <summary>
		/// Builds the controller flow group from the agent's addresses, port and protocol, with the
		/// protocol as decimal text. The agent's metric list is passed to FlowGroupMetrics as is.
		/// </summary>
		private FlowGroupMetrics convertFGMetricProtobufPayload(netvizagent.api.configuration.NetVizAgentCommunication.FlowGroupMetrics flowGroupMetric, long applicationId)
		{
			NetvizFlowGroup flowGroup = flowGroupMetric.FlowGroup;
			string srcAddr = flowGroup.SrcAddr;
			string destAddr = flowGroup.DestAddr;
			ulong destPort = flowGroup.DestPort;
			uint protocol = flowGroup.Protocol;

			return new FlowGroupMetrics(new FlowGroup(srcAddr, destAddr, (long)destPort, protocol.ToString(), applicationId), flowGroupMetric.Metrics);
		}

		/// <summary>
		/// The agent's Status is matched to a NetVizAgentConfigActionState by name, and Message
		/// becomes the error message.
		/// </summary>
		private NetVizAgentConfigActionStatus processConfigStatusMessage(ConfigStatusMessage configStatusMessage)
		{
			NetVizAgentConfigActionStatus configStatus = null;
			if (configStatusMessage != null)
			{
				configStatus = new NetVizAgentConfigActionStatus();
				configStatus.setNetVizAgentConfigActionState(ToEnum<NetVizAgentConfigActionState>(configStatusMessage.Status.ToString()));
				configStatus.setErrorMessage(configStatusMessage.Message);
			}
			return configStatus;
		}

		/// <summary>
		/// Concatenates the per-info events of every agent event into one list, keeping agent
		/// order.
		/// </summary>
		private ICollection<Events> processEventsPayload(EventsList events)
		{
			List<Events> eventsCollection = new List<Events>();
			foreach (netvizagent.api.configuration.NetVizAgentCommunication.Events netvizEvent in events.Event)
			{
				eventsCollection.AddRange(processNetvizEvent(netvizEvent));
			}
			return eventsCollection;
		}

		private List<Events> processNetvizEvent(netvizagent.api.configuration.NetVizAgentCommunication.Events netvizEvent)
		{
			StringBuilder eventSummary = new StringBuilder();
			FlowInfo flowInfo = netvizEvent.Flow;
			List<Events> eventsCollection = new List<Events>();

			if (flowInfo != null && flowInfo.SrcAddr.Length > 0 && flowInfo.DestAddr.Length > 0)
			{
				eventSummary.Append("Flow");
				eventSummary.Append("-");
				eventSummary.Append(string.Format("src {0} dest {1} srcPort {2} destPort {3}", flowInfo.SrcAddr, flowInfo.DestAddr, flowInfo.SrcPort, flowInfo.DestPort));
				eventSummary.Append(" ");
				eventSummary.Append("description");
				eventSummary.Append("-");
			}
			string flowSummary = eventSummary.ToString();

			foreach (EventsInfo eventInfo in netvizEvent.Info)
			{
				ADMap<string, string> tags = new ADHashMap<string, string>();
				string description = eventInfo.Description;
				netvizagent.api.configuration.NetVizAgentCommunication.EventsSeverity severity = eventInfo.Severity;
				if (eventInfo.Data.Count > 0)
				{
					foreach (netvizagent.api.configuration.NetVizAgentCommunication.EventsData eventData in eventInfo.Data)
					{
						// Each data entry becomes a tag keyed by its Key, with the value converted
						// to text.
						tags.put(eventData.Key, Convert.ToString(eventData.Value));
					}
				}
				Events events = new Events(flowSummary + description, tags, severity);
				eventsCollection.Add(events);
			}

			return eventsCollection;
		}

		/// <summary>
		/// Keys each returned status by its config id. A message whose oneof is unset gives an
		/// empty error message.
		/// </summary>
		private ADHashMap<long?, NetVizAgentConfigActionStatus> processConfigStatusResponse(ConfigStatusResponse configStatusResponse)
		{
			ADHashMap<long?, NetVizAgentConfigActionStatus> configIDVsStatusMessage = new ADHashMap<long?, NetVizAgentConfigActionStatus>();
			foreach (ConfigStatusMessage statusMessage in configStatusResponse.ConfigStatus)
			{
				long? configID = (long)statusMessage.ConfigID;
				ConfigStatus status = statusMessage.Status;
				string message = !statusMessage.MessageOneOfCase.Equals(ConfigStatusMessage.MessageOneOfOneofCase.None) ? statusMessage.Message : "";
				NetVizAgentConfigActionStatus netVizAgentConfigActionStatus = new NetVizAgentConfigActionStatus();
				netVizAgentConfigActionStatus.setErrorMessage(message);
				netVizAgentConfigActionStatus.setNetVizAgentConfigActionState(ToEnum<NetVizAgentConfigActionState>(status.ToString()));
				configIDVsStatusMessage.put(configID, netVizAgentConfigActionStatus);
			}
			return configIDVsStatusMessage;
		}

		/// <summary>
		/// Cached after the first call, so later appNodePid and nodeId values are ignored. Example
		/// result: base + flow-group path + metrics path + "?appNodePid=1234&amp;nodeId=7".
		/// </summary>
		private string getAllFlowGroupsAllMetricsUrl(string appNodePid, long? nodeId)
		{
			if (allFlowGroupsAllMetricsUrl == null)
			{
				StringBuilder urlBuilder = new StringBuilder(agentConnector.getUrl());
				urlBuilder.Append(NetVizAgentInfo.getFlowGroupPath());
				urlBuilder.Append(NetVizAgentInfo.getMetricsPath());
				urlBuilder.Append(APP_NODE_PID_PARAM).Append(appNodePid);
				urlBuilder.Append(AMPERSAND).Append(APP_NODE_ID_PARAM).Append(nodeId);
				allFlowGroupsAllMetricsUrl = urlBuilder.ToString();
				logger.Debug(string.Format("NetViz-Rest-008 : FlowGroupMetric URL path = {0}", allFlowGroupsAllMetricsUrl));
			}
			return allFlowGroupsAllMetricsUrl;
		}

		/// <summary>
		/// Keeps two cached URLs, one per isAppContext value. Both put "/v2" between the flow-group
		/// and metrics paths and differ only in the trailing isApp=1 or isApp=0.
		/// </summary>
		private string getAllFlowGroupsAllMetricsUrlV2(string appNodePid, long? nodeId, bool isAppContext)
		{
			if (isAppContext)
			{ 
				if (appContextFlowGroupMetricsUrl == null)
				{
					StringBuilder urlBuilder = new StringBuilder(agentConnector.getUrl());
					urlBuilder.Append(NetVizAgentInfo.getFlowGroupPath());
					urlBuilder.Append("/v2");
					urlBuilder.Append(NetVizAgentInfo.getMetricsPath());
					urlBuilder.Append(APP_NODE_PID_PARAM).Append(appNodePid);
					urlBuilder.Append(AMPERSAND).Append(APP_NODE_ID_PARAM).Append(nodeId);
					urlBuilder.Append(AMPERSAND).Append(APPCONTEXT_PARAM).Append(1);
					appContextFlowGroupMetricsUrl = urlBuilder.ToString();
					logger.Debug(string.Format("NetViz-Rest-008 : FlowGroupMetric URL path = {0}", appContextFlowGroupMetricsUrl));
				}
				return appContextFlowGroupMetricsUrl;
			}
			else
			{
				if (nonAppContextFlowGroupMetricsUrl == null)
				{
					StringBuilder urlBuilder = new StringBuilder(agentConnector.getUrl());
					urlBuilder.Append(NetVizAgentInfo.getFlowGroupPath());
					urlBuilder.Append("/v2");
					urlBuilder.Append(NetVizAgentInfo.getMetricsPath());
					urlBuilder.Append(APP_NODE_PID_PARAM).Append(appNodePid);
					urlBuilder.Append(AMPERSAND).Append(APP_NODE_ID_PARAM).Append(nodeId);
					urlBuilder.Append(AMPERSAND).Append(APPCONTEXT_PARAM).Append(0);
					nonAppContextFlowGroupMetricsUrl = urlBuilder.ToString();
					logger.Debug(string.Format("NetViz-Rest-008 : FlowGroupMetric URL path = {0}", nonAppContextFlowGroupMetricsUrl));
				}
				return nonAppContextFlowGroupMetricsUrl;
			}
		}

		/// <summary>
		/// Takes no parameters and is cached in a static field, so it keeps the connector URL of
		/// whichever instance built it first.
		/// </summary>
		private string getNetworkHostMetricsUrl()
		{
			if (hostMetricsUrl == null)
			{
				StringBuilder urlBuilder = new StringBuilder(agentConnector.getUrl());
				urlBuilder.Append(NetVizAgentInfo.getHostResourcePath());
				urlBuilder.Append(NetVizAgentInfo.getMetricsPath());
				hostMetricsUrl = urlBuilder.ToString();
				logger.Debug(string.Format("NetViz-Rest-009 : Host Metrics URL path = {0}", hostMetricsUrl));
			}
			return hostMetricsUrl;
		}

		/// <summary>
		/// Rebuilt on every call. A null timestamp or agentType appends nothing after its key,
		/// giving e.g. "?timestamp=&amp;agentType=...".
		/// </summary>
		private string getNetworkAgentInfoUrl(long? timestamp)
		{
			StringBuilder urlBuilder = new StringBuilder(agentConnector.getUrl());
			urlBuilder.Append(NetVizAgentInfo.getAiResourcePath());
			urlBuilder.Append(TIMESTAMP_PARAM).Append(timestamp);
			urlBuilder.Append(AMPERSAND).Append(AGENT_TYPE).Append(agentType);
			urlBuilder.Append(AMPERSAND).Append(AGENT_VERSION).Append(appAgentVersion);
			agentInfoUrl = urlBuilder.ToString();
			logger.Debug(string.Format("NetViz-Rest-015: Agent Info URL path = {0}", agentInfoUrl));
			return agentInfoUrl;
		}

		/// <summary>
		/// Carries the metadata last-modified time as timestamp=, e.g.
		/// "?appNodePid=1234&amp;timestamp=42".
		/// </summary>
		private string getMetadataUrl(string appNodePid, long? timestamp)
		{
			StringBuilder urlBuilder = new StringBuilder(agentConnector.getVersionedBaseUrl());
			urlBuilder.Append(NetVizAgentInfo.getMetadataResourcePath());
			urlBuilder.Append(APP_NODE_PID_PARAM).Append(appNodePid);
			urlBuilder.Append(AMPERSAND);
			urlBuilder.Append(EVENT_TIMESTAMP_PARAM).Append(timestamp);

			metadataUrl = urlBuilder.ToString();
			logger.Debug($"NetViz-Rest: Metadata URL path : {metadataUrl}");
			return metadataUrl;
		}

		/// <summary>
		/// Only the timestamp goes into the query: base + events path + "?timestamp=" + seconds.
		/// </summary>
		private string getEventsUrl(string appNodePid, long eventTimestampInSecs)
		{
			StringBuilder urlBuilder = new StringBuilder(agentConnector.getUrl());
			urlBuilder.Append(NetVizAgentInfo.getEventsResourcePath());
			urlBuilder.Append("?").Append(EVENT_TIMESTAMP_PARAM).Append(eventTimestampInSecs);
			eventsUrl = urlBuilder.ToString();
			logger.Debug(string.Format("NetViz-Rest-021 : Events URL path = {0}", eventsUrl));
			return eventsUrl;
		}

		/// <summary>
		/// Cached statically with the appNodePid of the first call, and that same URL is returned
		/// on every later call.
		/// </summary>
		private string getConfigurationUrl(string appNodePid)
		{
			if (pcapUrl == null)
			{
				StringBuilder urlBuilder = new StringBuilder(agentConnector.getUrl());
				urlBuilder.Append(NetVizAgentInfo.getConfigResourcePath());
				urlBuilder.Append(APP_NODE_PID_PARAM).Append(appNodePid);
				pcapUrl = urlBuilder.ToString();
				logger.Debug($"PCAP URL path : {pcapUrl}");
			}
			return pcapUrl;
		}

		/// <summary>
		/// Rebuilt on every call, with each id as its own id= parameter. Ids 5 and 7 give
		/// "?id=5&amp;id=7"; an empty set gives the bare path with no '?'.
		/// </summary>
		private string getConfigStatusURL(ADConcurrentSet<long?> inProgressConfigActionIds)
		{
			StringBuilder urlBuilder = new StringBuilder(agentConnector.getUrl());
			urlBuilder.Append(NetVizAgentInfo.getConfigStatusResourcePath());
			if (!inProgressConfigActionIds.isEmpty())
			{
				urlBuilder.Append(QUESTION_MARK);
			}
			ADIterator<long?> inProgressConfigActionIdsIterator = inProgressConfigActionIds.itemsIterator();
			while (inProgressConfigActionIdsIterator.hasNext())
			{
				urlBuilder.Append(CONFIG_STATUS_PARAM).Append(inProgressConfigActionIdsIterator.next());
				if (inProgressConfigActionIdsIterator.hasNext())
				{
					urlBuilder.Append(AMPERSAND);
				}
			}
			configStatusURL = urlBuilder.ToString();
			logger.Debug($"Config Status URL path : {configStatusURL}");
			return configStatusURL;
		}

		/// <summary>
		/// When DPI is on, each requested flow group becomes one FlowGroupDPIConfig with its enable
		/// flag. When DPI is off or the configuration is null, an empty FlowGroupConfiguration is
		/// still sent. A null flag in the map makes .Value throw InvalidOperationException.
		/// </summary>
		private MetadataConfiguration createNetVizMetadataPayload(NetVizMetadataConfiguration netvizMetadataConfiguration)
		{
			FlowGroupConfiguration flowGroupConfiguration = new FlowGroupConfiguration();
			if (netVizCollectorService.isDPIEnabled() && netvizMetadataConfiguration != null)
			{
				ADMap<FlowGroup, bool?> dpiConfigRequest = netvizMetadataConfiguration.getDpiConfigRequest();
				foreach (FlowGroup flowGroup in dpiConfigRequest.Keys)
				{
					bool isEnabled = dpiConfigRequest.get(flowGroup).Value;
					NetvizFlowGroup netvizFlowGroup = new NetvizFlowGroup
					{
						SrcAddr = flowGroup.getSrcIP(),
						DestAddr = flowGroup.getDestIP(),
						DestPort = (uint)flowGroup.getDestPort(),
						Protocol = Convert.ToUInt32(flowGroup.getProtocol())
					};
					FlowGroupDPIConfig dpiConfig = new FlowGroupDPIConfig
					{
						FlowGroup = netvizFlowGroup,
						DpiFlag = isEnabled
					};
					flowGroupConfiguration.FlowGroupDPIConfigs.Add(dpiConfig);
				}
			}

			MetadataConfiguration metadataPayload = new MetadataConfiguration
			{
				FlowGroupConfiguration = flowGroupConfiguration
			};

			return metadataPayload;
		}

		/// <summary>
		/// Always builds a start action. The local path, prefix and disk limit are sent either way,
		/// but the remote server settings, including credentials, are attached only when remote
		/// storage is enabled. In that case getSelectedProtocol must hold a value, or .Value
		/// throws.
		/// </summary>
		private PacketCapture createPCAPPayload(com.alvirel.netviz.api.dto.pcap.PacketCaptureSettings pcapSettings)
		{
			netvizagent.api.configuration.NetVizAgentCommunication.CaptureSettings captureSettings = new netvizagent.api.configuration.NetVizAgentCommunication.CaptureSettings
			{
				Duration = (ulong)pcapSettings.getCaptureSettings().getDuration(),
				Size = (ulong)pcapSettings.getCaptureSettings().getSize()
			};

			StorageOption storageOption = pcapSettings.isRemoteStorageEnabled() ? StorageOption.Remote : StorageOption.Local;

			netvizagent.api.configuration.NetVizAgentCommunication.StorageSettings storageSettings = new netvizagent.api.configuration.NetVizAgentCommunication.StorageSettings
			{
				Path = pcapSettings.getStorageSettings().getLocalPath(),
				Prefix = pcapSettings.getFileNamePrefix(),
				MaxDiskSpace = (ulong)pcapSettings.getStorageSettings().getMaxAllocatedSpace()
			};
			if (storageOption == StorageOption.Remote)
			{
				netvizagent.api.configuration.NetVizAgentCommunication.RemoteServerSettings serverSettings = new netvizagent.api.configuration.NetVizAgentCommunication.RemoteServerSettings
				{
					Host = pcapSettings.getRemoteServerSettings().getHost(),
					Protocol = pcapSettings.getRemoteServerSettings().getSelectedProtocol().Value.ToString(),
					Port = (ulong)pcapSettings.getRemoteServerSettings().getPort(),
					Username = pcapSettings.getRemoteServerSettings().getRemoteUsername(),
					Password = pcapSettings.getRemoteServerSettings().getRemotePassword(),
					Path = pcapSettings.getRemoteServerSettings().getRemotePath()
				};
				storageSettings.RemoteServer = serverSettings;
			}

			storageSettings.StorageOption = storageOption;

			PacketCapture packetCapture = new PacketCapture
			{
				Action = CaptureAction.Start,
				CaptureInfo = captureSettings,
				StorageInfo = storageSettings,
				Pcapid = (ulong)pcapSettings.getPcapId()
			};
			return packetCapture;
		}

		/// <summary>
		/// Each action type fills a different part of Configuration and sets the matching
		/// ConfigurationType. STATECHANGE without a state leaves State at its protobuf default.
		/// REGISTRATION_RESPONSE adds mode and state only when both are present.
		/// </summary>
		private ConfigurationRequest createConfigPayload(NetVizAgentConfigAction netvizAgentConfiguration)
		{
			Configuration configurationPayload;
			ConfigurationType configurationType;
			switch (netvizAgentConfiguration.getConfigurationActionType())
			{
				case NetVizAgentConfigActionType.STATECHANGE:
					configurationPayload = new Configuration();

					if (netvizAgentConfiguration.getAgentState() != null)
						configurationPayload.State = ToEnum<netvizagent.api.configuration.NetVizAgentCommunication.AgentState>(netvizAgentConfiguration.getAgentState().ToString());

					configurationType = ConfigurationType.State;
					break;
				case NetVizAgentConfigActionType.DMMCHANGE:
					configurationPayload = new Configuration
					{
						Mode = ToEnum<DMMode>(netvizAgentConfiguration.getNetVizDmmMode().ToString())
					};
					configurationType = ConfigurationType.Dmm;
					break;
				case NetVizAgentConfigActionType.PCAP_TRIGGER:
					configurationPayload = new Configuration
					{
						PacketCapture = createPCAPPayload(netvizAgentConfiguration.getPcapSettings())
					};
					configurationType = ConfigurationType.Pcap;
					break;
				case NetVizAgentConfigActionType.REGISTRATION_RESPONSE:
					configurationPayload = new Configuration
					{
						AgentId = (ulong)netvizAgentConfiguration.getAgentId()
					};
					NetVizDMMMode? dmmMode = netvizAgentConfiguration.getNetVizDmmMode();
					AgentState? agentState = netvizAgentConfiguration.getAgentState();
					if (dmmMode != null && agentState != null)
					{
						configurationPayload.Mode = ToEnum<DMMode>(dmmMode.ToString());
						configurationPayload.State = ToEnum<netvizagent.api.configuration.NetVizAgentCommunication.AgentState>(agentState.ToString());
					}
					configurationType = ConfigurationType.Agentid;

					break;
				default:
					throw new NetVizAgentException("Config type not supported");
			}
			// The payload is cloned for the debug log, so the remote password can be masked in the
			// log while the real one is still sent.
			Configuration loggedConfiguration = configurationPayload.Clone();
			if (loggedConfiguration.PacketCapture != null && loggedConfiguration.PacketCapture.StorageInfo != null && loggedConfiguration.PacketCapture.StorageInfo.RemoteServer != null)
			{
				loggedConfiguration.PacketCapture.StorageInfo.RemoteServer.Password = "****";
			}
			logger.Debug($"Configurations {{{loggedConfiguration}}} to be send to NetViz Agent");

			ConfigurationRequest configurationRequestPayload = new ConfigurationRequest
			{
				ConfigActionId = (ulong)netvizAgentConfiguration.getConfigActionId(),
				Type = configurationType,
				Configuration = configurationPayload
			};
			return configurationRequestPayload;

		}

		/// <summary>
		/// Keeps a chain only when this component is its from-entity or its to-entity; chains
		/// between other entities are dropped before any segment is built.
		/// </summary>
		private bool isSupportedCallChain(netvizagent.api.configuration.NetVizAgentCommunication.CallChain callChain, long componentId, long appId)
		{
			EntityDef fromEntity = callChain.FromEntity;
			EntityDef toEntity = callChain.ToEntity;

			if (fromEntity.Type.Equals(netvizagent.api.configuration.NetVizAgentCommunication.EntityType.EtComponent) && fromEntity.Id == componentId)
			{
				return true;
			}
			return toEntity.Type.Equals(netvizagent.api.configuration.NetVizAgentCommunication.EntityType.EtComponent) && toEntity.Id == componentId;
		}

		/// <summary>
		/// Reduces the agent version to three numbers: "Agent 21.3.7 GA build" becomes "21.3.7". A
		/// version that does not match the pattern, such as one with no whitespace after GA,
		/// becomes "0.0.0".
		/// </summary>
		protected internal virtual string getAppAgentVersion()
		{
			int majorVersion;
			int minorVersion;
			int fixVersion;
			StringRegexOperations.Matcher matcher = StringRegexOperations.Pattern.compile(VERSION_PATTERN_REGEX).matcher(agentProperties.getVersion());
			if (matcher.matches())
			{
				majorVersion = Convert.ToInt32(matcher.group(2));
				minorVersion = Convert.ToInt32(matcher.group(3));
				fixVersion = Convert.ToInt32(matcher.group(4));
			}
			else
			{
				majorVersion = 0;
				minorVersion = 0;
				fixVersion = 0;
			}
			logger.Debug($"NetViz Java agent Version -  {{{agentProperties.getAgentVersion()}}}");

			return majorVersion.ToString() + '.' + minorVersion.ToString() + '.' + fixVersion.ToString();
		}
	}
}
