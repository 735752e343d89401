/*
 * Builds IAgentCallable tasks that each wrap one call on a shared NetVizAgentRequest, so callers
 * can hand them to an executor and get the agent's reply from call(). Every getType overload
 * checks the given type string against one name field. It then either builds the matching nested
 * task or returns null, and which overload runs depends on the argument types, not on the string.
 * Each task captures the request object the factory holds when the task is created and keeps its
 * other arguments until call() runs, logging through the factory's static logger before
 * forwarding.
 */
using System;
using System.Collections.Generic;

namespace com.alvirel.ee.service.netviz.rest.agent
{

	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using com.alvirel.ee.util.csspecific.collections;

	using IAgentCallable = com.alvirel.ee.util.csspecific.threads.IAgentCallable;


	public class AgentCallableFactory
	{
		/// <summary>
		/// The type names are readonly instance fields, not constants, so callers reach them
		/// through a factory instance; getType matches them with string.Equals, which is ordinal
		/// and case-sensitive.
		/// </summary>
		public readonly string FLOWGROUP_METRICS = "FlowgroupMetrics";
		public readonly string FLOWGROUP_METRICSV2 = "FlowgroupMetricsV2";
		public readonly string NETVIZ_EVENTS = "NetVizEvents";

		public virtual FlowGroupMetricsRequestTask getType(string agentCallableType, string appNodePid, long applicationId, long nodeId)
		{
			// Equals is called on agentCallableType, so a null type throws NullReferenceException
			// instead of returning null; any other name, including one meant for a different
			// overload, yields null.
			if (agentCallableType.Equals(FLOWGROUP_METRICS))
			{
				return new FlowGroupMetricsRequestTask(netvizAgentRequest, appNodePid, applicationId, nodeId);
			}

			return null;
		}

		/// <summary>
		/// Same arguments as the overload above plus isAppContext; passing the V2 name to the
		/// four-argument overload, or the V1 name here, returns null.
		/// </summary>
		public virtual FlowGroupMetricsRequestTaskV2 getType(string agentCallableType, string appNodePid, long applicationId, long nodeId, bool isAppContext)
		{
			if (agentCallableType.Equals(FLOWGROUP_METRICSV2))
			{
				return new FlowGroupMetricsRequestTaskV2(netvizAgentRequest, appNodePid, applicationId, nodeId, isAppContext);
			}
			return null;
		}

		public readonly string HOST_METRICS = "HostMetrics";

		public virtual NodeMetricsRequestCallable getType(string agentCallableType)
		{
			if (agentCallableType.Equals(HOST_METRICS))
			{
				return new NodeMetricsRequestCallable(netvizAgentRequest);
			}

			return null;
		}

		public readonly string NETVIZ_AGENT = "NetVizAgent";

		/// <summary>
		/// The timestamp may be null and is forwarded unchanged to getAgentInfo when the task runs.
		/// </summary>
		public virtual NetvizAgentInfoRequestCallable getType(string agentCallableType, long? timestamp)
		{
			if (agentCallableType.Equals(NETVIZ_AGENT))
			{
				return new NetvizAgentInfoRequestCallable(netvizAgentRequest, timestamp);
			}

			return null;
		}

		public readonly string NETVIZ_AGENT_CONFIG_ACTION_STATUS = "NetVizAgentConfigActionStatus";

		public virtual NetVizConfigRequestCallable getType(string agentCallableType, com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigAction agentConfigAction, string appNodePid)
		{
			if (agentCallableType.Equals(NETVIZ_AGENT_CONFIG_ACTION_STATUS))
			{
				return new NetVizConfigRequestCallable(netvizAgentRequest, agentConfigAction, appNodePid);
			}
			return null;
		}

		/// <summary>
		/// The timestamp arrives as text and is converted here, before the task exists, so a bad
		/// value fails inside getType rather than later in call().
		/// </summary>
		public virtual EventsCallable getType(string agentCallableType, string appNodePid, string eventTimestampInSecs)
		{
			if (agentCallableType.Equals(NETVIZ_EVENTS))
			{
				// Convert.ToInt64 returns 0 for a null string, throws FormatException for
				// non-numeric text and OverflowException past the long range; "120" becomes 120.
				long parsedTimestampInSecs = Convert.ToInt64(eventTimestampInSecs);
				return new EventsCallable(netvizAgentRequest, appNodePid, parsedTimestampInSecs);
			}

			return null;
		}

		public readonly string NETVIZ_CONFIG_STATUS = "NetVizConfigStatus";

		public virtual ConfigStatusCallable getType(string agentCallableType, ADConcurrentSet<long?> inProgressConfigActionIds)
		{
			if (agentCallableType.Equals(NETVIZ_CONFIG_STATUS))
			{
				return new ConfigStatusCallable(netvizAgentRequest, inProgressConfigActionIds);
			}
			return null;
		}

		public readonly string NETVIZ_METADATA_RESPONSE = "NetVizMetadataResponse";

		public virtual MetadataCallable getType(string agentCallableType, long lastModifiedTimestamp, string appNodePid, com.alvirel.ee.service.netviz.dto.NetVizMetadataConfiguration metadataConfiguration, ICollection<com.alvirel.netviz.api.dto.metadata.NetVizIPMetadata> ipMetadataFilterSet, long componentId, long appId)
		{
			if (agentCallableType.Equals(NETVIZ_METADATA_RESPONSE))
			{
				return new MetadataCallable(netvizAgentRequest, lastModifiedTimestamp, appNodePid, metadataConfiguration, ipMetadataFilterSet, componentId, appId);
			}
			return null;
		}

		/// <summary>
		/// Affects only tasks built afterwards; tasks already created keep the request object they
		/// captured.
		/// </summary>
		public virtual void setNetvizAgentRequest(NetVizAgentRequest netvizAgentRequest)
		{
			this.netvizAgentRequest = netvizAgentRequest;
		}

		/// <summary>
		/// Logger </summary>
		public static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger(com.alvirel.ee.service.netviz.logging.LogUtils.LOG_CONTEXT + "IAgentCallableFactory");

		/// <summary>
		/// Internal and mutable; shared by every task the factory builds until
		/// setNetvizAgentRequest replaces it.
		/// </summary>
		internal NetVizAgentRequest netvizAgentRequest;

		/// <summary>
		/// A null request is accepted here and only surfaces when a task's call() dereferences it.
		/// </summary>
		public AgentCallableFactory(NetVizAgentRequest netvizAgentRequest)
		{
			this.netvizAgentRequest = netvizAgentRequest;
		}

		/// <summary>
		/// Holds the arguments for a flow group metrics query and sends it only when call() runs,
		/// so building the task sends nothing.
		/// </summary>
		public class FlowGroupMetricsRequestTask : com.alvirel.ee.util.csspecific.threads.IAgentCallable
		{

			internal NetVizAgentRequest netvizAgentRequest;
			internal string appNodePid;
			internal long applicationId;
			internal long nodeId;

			public FlowGroupMetricsRequestTask(NetVizAgentRequest netvizAgentRequest, string appNodePid, long applicationId, long nodeId) 
			{
				this.netvizAgentRequest = netvizAgentRequest;
				this.appNodePid = appNodePid;
				this.applicationId = applicationId;
				this.nodeId = nodeId;
			}

			/// <summary>
			/// Returns whatever getFlowGroupMetrics returns, typed as object, so the concrete
			/// result type is known only to whoever consumes the task.
			/// </summary>
			public virtual object call()
			{
				logger.Trace("NetViz-Rest-035 : Sending flow group metrics request to NetViz Agent");
				return netvizAgentRequest.getFlowGroupMetrics(appNodePid, applicationId, nodeId);
			}
		}

		/// <summary>
		/// Differs from the task above only by carrying isAppContext and forwarding it to
		/// getFlowGroupMetricsV2.
		/// </summary>
		public class FlowGroupMetricsRequestTaskV2 : com.alvirel.ee.util.csspecific.threads.IAgentCallable
		{

			internal NetVizAgentRequest netvizAgentRequest;
			internal string appNodePid;
			internal long applicationId;
			internal long nodeId;
			internal bool isAppContext;

			public FlowGroupMetricsRequestTaskV2(NetVizAgentRequest netvizAgentRequest, string appNodePid, long applicationId, long nodeId, bool isAppContext) 
			{
				this.netvizAgentRequest = netvizAgentRequest;
				this.appNodePid = appNodePid;
				this.applicationId = applicationId;
				this.nodeId = nodeId;
				this.isAppContext = isAppContext;
			}

			public virtual object call()
			{
				logger.Trace("NetViz-Rest-035 : Sending flow group metrics request to NetViz Agent");
				return netvizAgentRequest.getFlowGroupMetricsV2(appNodePid, applicationId, nodeId, isAppContext);
			}
		}

		/// <summary>
		/// Carries nothing but the request; each call() issues a fresh host metrics query.
		/// </summary>
		public class NodeMetricsRequestCallable : com.alvirel.ee.util.csspecific.threads.IAgentCallable
		{

			internal NetVizAgentRequest netvizAgentRequest;

			public NodeMetricsRequestCallable(NetVizAgentRequest netvizAgentRequest) 
			{
				this.netvizAgentRequest = netvizAgentRequest;
			}

			public virtual object call()
			{

				logger.Trace("NetViz-Rest-039 : Sending Host group metrics request to NetViz Agent");
				return netvizAgentRequest.getHostMetrics();
			}
		}

		public class NetvizAgentInfoRequestCallable : com.alvirel.ee.util.csspecific.threads.IAgentCallable
		{

			internal NetVizAgentRequest netvizAgentRequest;
			internal long? timestamp;

			public NetvizAgentInfoRequestCallable(NetVizAgentRequest netvizAgentRequest, long? timestamp) 
			{
				this.netvizAgentRequest = netvizAgentRequest;
				this.timestamp = timestamp;
			}

			public virtual object call()
			{
				logger.Trace("NetViz-Rest-040 : Sending  Agent Info request to NetViz Agent");
				return netvizAgentRequest.getAgentInfo(timestamp);
			}
		}

		/// <summary>
		/// Pushes rather than reads: call() sends the config action for the given node to the agent
		/// and returns its reply.
		/// </summary>
		public class NetVizConfigRequestCallable : com.alvirel.ee.util.csspecific.threads.IAgentCallable
		{
			internal NetVizAgentRequest netvizAgentRequest;
			internal com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigAction agentConfigAction;
			internal string appNodePid;

			public NetVizConfigRequestCallable(NetVizAgentRequest netvizAgentRequest, com.alvirel.netviz.api.dto.agentconfig.NetVizAgentConfigAction agentConfigAction, string appNodePid) 
			{
				this.netvizAgentRequest = netvizAgentRequest;
				this.agentConfigAction = agentConfigAction;
				this.appNodePid = appNodePid;
			}


			public virtual object call()
			{
				logger.Trace("NetViz-Rest-042 : Sending config to netviz-agent");
				return netvizAgentRequest.sendNetVizConfiguration(agentConfigAction, appNodePid);

			}
		}

		/// <summary>
		/// The timestamp is already a long here, since the factory parsed it from text.
		/// </summary>
		public class EventsCallable : com.alvirel.ee.util.csspecific.threads.IAgentCallable
		{

			internal NetVizAgentRequest netvizAgentRequest;
			internal string appNodePid;
			internal long eventTimestampInSecs;

			public EventsCallable(NetVizAgentRequest netvizAgentRequest, string appNodePid, long eventTimestampInSecs) 
			{
				this.netvizAgentRequest = netvizAgentRequest;
				this.appNodePid = appNodePid;
				this.eventTimestampInSecs = eventTimestampInSecs;
			}

			public virtual object call()
			{
				logger.Trace("NetViz-Rest-041 : Sending  Events request to NetViz Agent");
				return netvizAgentRequest.getNetvizEvents(appNodePid, eventTimestampInSecs);
			}
		}

		/// <summary>
		/// Forwards all six stored arguments, in constructor order, to configureMetadata.
		/// </summary>
		public class MetadataCallable : com.alvirel.ee.util.csspecific.threads.IAgentCallable
		{

			internal NetVizAgentRequest netvizAgentRequest;
			internal long lastModifiedTimestamp;
			internal string appNodePid;
			internal com.alvirel.ee.service.netviz.dto.NetVizMetadataConfiguration metadataConfiguration;
			internal ICollection<com.alvirel.netviz.api.dto.metadata.NetVizIPMetadata> ipMetadataFilterSet;
			internal long componentId;
			internal long appId;

			public MetadataCallable(NetVizAgentRequest netvizAgentRequest, long lastModifiedTimestamp, string appNodePid, com.alvirel.ee.service.netviz.dto.NetVizMetadataConfiguration metadataConfiguration, ICollection<com.alvirel.netviz.api.dto.metadata.NetVizIPMetadata> ipMetadataFilterSet, long componentId, long appId) 
			{
				this.netvizAgentRequest = netvizAgentRequest;
				this.lastModifiedTimestamp = lastModifiedTimestamp;
				this.appNodePid = appNodePid;
				this.metadataConfiguration = metadataConfiguration;
				this.ipMetadataFilterSet = ipMetadataFilterSet;
				this.componentId = componentId;
				this.appId = appId;
			}

			public virtual object call()
			{
				logger.Trace("NetViz-Rest : Sending Metadata request to netviz-agent");
				return netvizAgentRequest.configureMetadata(lastModifiedTimestamp, appNodePid, metadataConfiguration, ipMetadataFilterSet, componentId, appId);
			}
		}

		/// <summary>
		/// Asks for the status of the config actions whose ids are in the set the task holds when
		/// call() runs.
		/// </summary>
		public class ConfigStatusCallable : com.alvirel.ee.util.csspecific.threads.IAgentCallable
		{

			internal NetVizAgentRequest netvizAgentRequest;
			internal ADConcurrentSet<long?> inProgressConfigActionIds;

			public ConfigStatusCallable(NetVizAgentRequest netvizAgentRequest, ADConcurrentSet<long?> inProgressConfigActionIds) 
			{
				this.netvizAgentRequest = netvizAgentRequest;

				this.inProgressConfigActionIds = inProgressConfigActionIds;
			}

			public virtual object call()
			{
				logger.Trace("NetViz-Rest-43 : Sending config status request to netviz-agent");
				return netvizAgentRequest.getNetVizConfigStatus(inProgressConfigActionIds);
			}
		}
	}

}
