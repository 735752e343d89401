/*
 * Turns NetViz socket activity into flow groups, each paired with a call chain segment, and
 * registers them with the collector's flow group registry. Entry and exit calls arrive with a
 * NetVizContext that holds socket events and component IDs. Connect and accept events arrive bare
 * and get an unmapped segment whose far end is a placeholder entity. Every path builds its tuple
 * in createFlowGroupTuple and its segment in one of the create*CallChainSegment methods, then ends
 * in registerFlowGroup, which drops tuples that the Utilities check rejects. In net lib mode,
 * server ports and active client tuples are also passed to the app assist manager.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.agent.util.collection;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.metrics;
using com.alvirel.ee.service.netviz.constants;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.metadata;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.service.netviz.util;
using com.alvirel.ee.util.clock;
using com.alvirel.netviz.api.dto.metadata;
using com.alvirel.netviz.api.dto.metadata.types;
using System;
namespace com.alvirel.ee.service.netviz.socketevents
{
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
    using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
    using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
    using com.alvirel.ee.agent.util.collection;
    using com.alvirel.ee.controller.api.constants;
    using com.alvirel.ee.controller.api.dto;
    using com.alvirel.ee.controller.api.dto.transactionmonitor;
    using com.alvirel.ee.metrics;
    using com.alvirel.ee.service.netviz.constants;
    using com.alvirel.ee.service.netviz.logging;
    using com.alvirel.ee.service.netviz.metadata;
    using com.alvirel.ee.service.netviz.service;
    using com.alvirel.ee.service.netviz.util;
    using com.alvirel.ee.util.clock;
    using com.alvirel.netviz.api.dto.metadata;
    using com.alvirel.netviz.api.dto.metadata.types;
    using System;
	/// <summary>
	/// Handles socket events and registers the resulting flow groups.
	/// </summary>
	public class NetVizSocketEventHandler : INetVizSocketEventHandler
	{
		private readonly INetVizCollectorService netVizCollectorService;
		private readonly INetVizFlowGroupRegistry flowGroupRegistry;
		private readonly ITransactionMonitor txMonitor;
		/// <summary>
		/// Taken from the config channel once, at construction, and used only to timestamp flow
		/// groups; call chain segments are stamped with the unadjusted clock.
		/// </summary>
		private IControllerTimeSkewHandler timeSkewHandler;
		private Utilities util;
		/// <summary>
		/// Zero until the first getApplicationId call caches a positive value read from the config
		/// channel.
		/// </summary>
		private long applicationId;
		protected internal readonly string TCP_PROTOCOL_VALUE = "6"; // get this value from the IP header protocol field
		public NetVizSocketEventHandler(INetVizCollectorService netVizCollectorService, ITransactionMonitor txMonitor)
		{
			this.netVizCollectorService = netVizCollectorService;
			// The registry and skew handler are resolved once here, so this handler keeps using
			// these instances for its lifetime.
			this.flowGroupRegistry = netVizCollectorService.getFlowGroupRegistry();
			this.txMonitor = txMonitor;
			this.util = new Utilities();
			this.timeSkewHandler = netVizCollectorService.getConfigChannel().getSkewHandler();
		}
		public virtual void handleEntryCall(NetVizContext netVizContext)
		{
			// Each public handler catches and logs any exception, so a registration failure does
			// not reach the socket hook that raised the event; the numbered NetViz-Socket codes
			// tell the paths apart in the log.
			try
			{
				registerEntryAppFlow(netVizContext);
			}
			catch (Exception t)
			{
				log.Error($"NetViz-Socket-021 : Error={t.Message} registering the socket event for handleEntryCall. context = {netVizContext}");
			}
		}
		public virtual void handleExitCall(NetVizContext netVizContext)
		{
			try
			{
				registerExitAppFlow(netVizContext);
			}
			catch (Exception t)
			{
				log.Error($"NetViz-Socket-024 : Error={t.Message} registering the socket event for handleExitCall. context = {netVizContext}");
			}
		}
		public virtual void handleSocketConnected(SocketEvent socketEvent)
		{
			try
			{
				// false treats the local side as the client, so the tuple uses the remote port,
				// and the tuple is recorded as an active socket tuple.
				registerUnmappedFlowGroupsIfNeeded(socketEvent, false);
			}
			catch (Exception t)
			{
				log.Error($"NetViz-Socket-026 : Error handling SocketConnected event {socketEvent}, errorMessage = {t.Message}");
			}
		}
		public virtual void handleSocketAccepted(SocketEvent socketEvent)
		{
			try
			{
				// true treats the local side as the server, so the local port becomes the tuple's
				// port and is also reported as a server port.
				registerUnmappedFlowGroupsIfNeeded(socketEvent, true);
			}
			catch (Exception t)
			{
				log.Error($"NetViz-Socket-027 : Error handling SocketConnected event {socketEvent}, errorMessage = {t.Message}");
			}
		}
		/// <summary>
		/// Closing events are accepted, but nothing is registered or removed for them.
		/// </summary>
		public virtual void handleSocketClosed(SocketEvent socketEvent)
		{
		}
		private void addServerPortInfo(int serverPort)
		{
			// Server ports are passed on only in net lib mode, and only when the version 2 flow
			// group API is off.
			if (!netVizCollectorService.isNetLibModeEnabled() || netVizCollectorService.isUseFGApiV2())
			{
				return;
			}
			netVizCollectorService.getNetVizAppAssistManager().addServerPortInfo(serverPort);
		}
		private void addActiveSocketTuples(FlowGroup flowGroup, int sourcePort)
		{
			if (netVizCollectorService.isNetLibModeEnabled())
			{
				netVizCollectorService.getNetVizAppAssistManager().addActiveSocketTuples(flowGroup, sourcePort);
			}
		}
		protected internal virtual void registerUnmappedFlowGroupsIfNeeded(SocketEvent socketEvent, bool server)
		{
			// The tuple is built before the port bookkeeping because the client branch needs it
			// for the active socket tuples.
			FlowGroup flowGroup = createFlowGroupTuple(socketEvent, server);
			if (server)
			{
				addServerPortInfo(socketEvent.getLocalPort());
			}
			else
			{
				addActiveSocketTuples(flowGroup, socketEvent.getLocalPort());
			}
			CallChainSegment callChainSegment = createUnmappedCallChainSegment(server);
			registerFlowGroup(flowGroup, callChainSegment);
		}
		protected internal virtual void registerEntryAppFlow(NetVizContext netVizContext)
		{
			CallChainSegment callChainSegment = null;
			bool flip = false;
			// Only the first socket event of the context is used for an entry call, while the exit
			// path walks all of them.
			SocketEvent firstItem = AgentCollectionHelper.getFirstItem(netVizContext.getEvents());
			addServerPortInfo(firstItem.getLocalPort());
			if (netVizContext.isCrossApp())
			{
				// Controllers older than 4.5.0 get no cross-app entry flow groups: the tuple is
				// built only so the registry can remove any stored copy, and nothing is
				// registered.
				if (!netVizCollectorService.supportsControllerVersion(NetVizVersionConstants.VERSION_4_5_0))
				{
                    FlowGroup flowGroup = createFlowGroupTuple(firstItem, true);
                    if (log.IsDebugEnabled)
                    {
                        log.Debug($"NetViz: Removing cross app ENTRY flowgroup={flowGroup} from reg request since it is not supported on current controller");
                    }
                    flowGroupRegistry.cleanCrossAppFlowGroup(flowGroup);
					return;
				}
				callChainSegment = createCrossAppEntryCallChainSegment(netVizContext);
				// For JMS or Kafka exit types this flag later builds the tuple in client
				// orientation instead of server orientation.
				flip = isMessagingServiceExitType(netVizContext.getExitType());
			}
			else if (netVizContext.getFromComponentId() != null && netVizContext.getToComponentId() != null)
			{
				callChainSegment = createEntryCallChainSegment(netVizContext);
				flip = isMessagingServiceExitType(netVizContext.getExitType());
			}
			if (callChainSegment != null)
			{
				// isLocal chooses the orientation passed to createFlowGroupTuple: it is true for
				// an ENTRY segment unless flip is set. For example, an entry whose exit type is
				// "jms" gets isLocal false, so the tuple holds local host, remote host and remote
				// port, instead of remote host, local host and local port.
				bool isLocal = callChainSegment.getDirection().Equals(CallChainDirection.ENTRY);
				if ((callChainSegment.getDirection().Equals(CallChainDirection.ENTRY)) && flip)
				{
					isLocal = false;
				}
				FlowGroup flowGroup = createFlowGroupTuple(firstItem, isLocal);
				registerFlowGroup(flowGroup, callChainSegment);
				if (log.IsDebugEnabled)
				{
					log.Debug($"NetViz-Socket-028 : AppFlow for Entry - flowGroup={flowGroup}, callChainSegment={callChainSegment}");
				}
			}
			else if (netVizCollectorService.isUnmappedEntryFlowgroupEnabled())
			{
				registerUnmappedFlowGroupsIfNeeded(firstItem, true);
			}
		}
		protected internal virtual void registerExitAppFlow(NetVizContext netVizContext)
		{
			// One segment is shared by every socket event in the context; it is null when either
			// component ID is missing.
			CallChainSegment callChainSegment = createExitCallChainSegment(netVizContext);
			foreach (SocketEvent socketEvent in netVizContext.getEvents())
			{
				FlowGroup flowGroup = createFlowGroupTuple(socketEvent, false);
				// Active tuples are recorded for each event even when no segment can be registered
				// for it.
				addActiveSocketTuples(flowGroup, socketEvent.getLocalPort());
                if (callChainSegment != null)
                {
                    // On a cross-app exit with a controller older than 4.5.0, the first event's
                    // tuple is removed from the registry and the method returns, so the remaining
                    // events are neither recorded nor registered.
                    if (netVizContext.isCrossApp() && !netVizCollectorService.supportsControllerVersion(NetVizVersionConstants.VERSION_4_5_0))
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.Debug($"NetViz: Removing cross app EXIT flowgroup={flowGroup} from reg request since it is not supported on current controller");
                        }
                        flowGroupRegistry.cleanCrossAppFlowGroup(flowGroup);
                        return;
                    }
                    if (log.IsDebugEnabled)
                    {
                        log.Debug($"NetViz-Socket-023 : Exit socket events = {flowGroup}, CTC = {callChainSegment}");
                    }
                    registerFlowGroup(flowGroup, callChainSegment);
                }
                else if (log.IsDebugEnabled)
                {
                    log.Debug($"NetViz-Socket-030 : Couldn't register AppFlow for Exit - flowGroup={flowGroup}, due to invalid appContext");
                }
			}
		}
		protected internal virtual void registerFlowGroup(FlowGroup flowGroup, CallChainSegment callChainSegment)
		{
			// Tuples rejected by Utilities.isValidFlowGroup are dropped and only noted at debug
			// level.
			if (!util.isValidFlowGroup(flowGroup))
			{
				if (log.IsDebugEnabled)
				{
					log.Debug($"NetViz: Invalid Flow Group: {flowGroup} not registered.");
				}
				return;
			}
			if (log.IsDebugEnabled)
			{
				log.Debug($"NetViz: flowgroup: {flowGroup}callChainSegment: {callChainSegment}");
			}
			flowGroupRegistry.register(flowGroup, callChainSegment);
		}
		protected internal virtual FlowGroup createFlowGroupTuple(SocketEvent socket, bool serverSocket)
		{
			FlowGroup flowGroup;
			long appID = getApplicationId();
			long sourcePort = socket.getLocalPort();
			long destPort = socket.getRemotePort();
			string destIp = socket.getRemoteHost();
			string sourceIP = socket.getLocalHost();
			int IP_INDEX = 1;
			int DNS_INDEX = 0;
			// A parseIpAddress result with more than one element is read as a DNS name at index 0
			// and an IP at index 1. The IP goes into the tuple and the pair is stored in the
			// registry's IP-to-DNS mapping; a single-element result leaves the host string as
			// given.
			string[] parsedLocalIp = this.util.parseIpAddress(socket.getLocalHost());
			if (parsedLocalIp.Length > 1)
			{
				sourceIP = parsedLocalIp[IP_INDEX];
				flowGroupRegistry.updateIPToDNSMapping(sourceIP, parsedLocalIp[DNS_INDEX]);
			}
			string[] parsedRemoteIp = this.util.parseIpAddress(socket.getRemoteHost());
			if (parsedRemoteIp.Length > 1)
			{
				destIp = parsedRemoteIp[IP_INDEX];
				flowGroupRegistry.updateIPToDNSMapping(destIp, parsedRemoteIp[DNS_INDEX]);
			}
			if (serverSocket)
			{
				flowGroup = new FlowGroup(destIp, sourceIP, sourcePort, TCP_PROTOCOL_VALUE, appID);
			}
			else
			{
				flowGroup = new FlowGroup(sourceIP, destIp, destPort, TCP_PROTOCOL_VALUE, appID);
			}
			long currentTime = ClockUtils.getCurrentTime();
			// Flow group timestamps are the current time corrected by the controller time skew
			// handler.
			long skewCorrectedTime = timeSkewHandler.adjustWithSkew(currentTime);
			flowGroup.setCreatedOn(skewCorrectedTime);
			flowGroup.setModifiedOn(skewCorrectedTime);
			return flowGroup;
		}
		protected internal virtual CallChainSegment createEntryCallChainSegment(NetVizContext netVizContext)
		{
			long currentTime = ClockUtils.getCurrentTime();
			string fromComponentID = netVizContext.getFromComponentId();
			// Both ends default to application components. An ID containing the unresolved marker
			// is reduced by UnresolvedComponentUtil.parseBackendCallID and typed as a backend.
			// Remaining IDs must parse as 64-bit integers, or Convert.ToInt64 throws and the
			// calling handler logs the error.
			EntityType? fromType = EntityType.APPLICATION_COMPONENT;
			string toComponentID = netVizContext.getToComponentId();
			EntityType? toType = EntityType.APPLICATION_COMPONENT;
			if (fromComponentID == null || toComponentID == null)
			{
				log.Warn($"NetViz-Socket-031 : Error creating AppContext for fromComponentID={fromComponentID}, toComponentID={toComponentID}");
				return null;
			}
			if (fromComponentID.Contains("{[UNRESOLVED]["))
			{
				fromComponentID = UnresolvedComponentUtil.parseBackendCallID(fromComponentID);
				fromType = EntityType.BACKEND;
			}
			if (toComponentID.Contains("{[UNRESOLVED]["))
			{
				toComponentID = UnresolvedComponentUtil.parseBackendCallID(toComponentID);
				toType = EntityType.BACKEND;
			}
			EntityDefinition fromEntityDefinition = new EntityDefinition(fromType, Convert.ToInt64(fromComponentID));
			EntityDefinition toEntityDefinition = new EntityDefinition(toType, Convert.ToInt64(toComponentID));
			long appID = getApplicationId();
			CallChainSegment callChainSegment = new CallChainSegment(new CallChainInterconnect(new CallChain(fromEntityDefinition, toEntityDefinition, appID), appID), CallChainDirection.ENTRY, appID);
			callChainSegment.setCreatedOn(currentTime);
			callChainSegment.setModifiedOn(currentTime);
			return callChainSegment;
		}
		protected internal virtual CallChainSegment createExitCallChainSegment(NetVizContext netVizContext)
		{
			long currentTime = ClockUtils.getCurrentTime();
			string fromComponentID = netVizContext.getFromComponentId();
			string toComponentID = netVizContext.getToComponentId();
			EntityType? toType = EntityType.APPLICATION_COMPONENT;
			if (fromComponentID == null || toComponentID == null)
			{
				log.Warn($"NetViz-Socket-031 : Error creating AppContext for fromComponentID={fromComponentID}, toComponentID={toComponentID}");
				return null;
			}
			// The source stays an application component; only the target can become a backend.
			if (toComponentID.Contains("{[UNRESOLVED]["))
			{
				toComponentID = UnresolvedComponentUtil.parseBackendCallID(toComponentID);
				toType = EntityType.BACKEND;
			}
			// This check runs after the unresolved check, so a cross-app target is typed
			// APPLICATION even when its ID was parsed as a backend call ID.
			if (netVizContext.isCrossApp())
			{
				toType = EntityType.APPLICATION;
			}
			EntityDefinition fromEntityDefinition = new EntityDefinition(EntityType.APPLICATION_COMPONENT, Convert.ToInt64(fromComponentID));
			EntityDefinition toEntityDefinition = new EntityDefinition(toType, Convert.ToInt64(toComponentID));
			long appID = getApplicationId();
			CallChainInterconnect callChainInterconnect = new CallChainInterconnect(new CallChain(fromEntityDefinition, toEntityDefinition, appID), appID);
			if (netVizContext.isCrossApp())
			{
				callChainInterconnect.setType(CallChainInterconnectType.CROSS_APP);
			}
			CallChainSegment callChainSegment = new CallChainSegment(callChainInterconnect, CallChainDirection.EXIT, appID);
			callChainSegment.setCreatedOn(currentTime);
			callChainSegment.setModifiedOn(currentTime);
			return callChainSegment;
		}
		private CallChainSegment createCrossAppEntryCallChainSegment(NetVizContext netVizContext)
		{
			// Both ends are application components and the unresolved marker is not checked; the
			// interconnect is typed CROSS_APP with direction ENTRY.
			long currentTime = ClockUtils.getCurrentTime();
			string fromComponentID = netVizContext.getFromComponentId();
			string toComponentID = netVizContext.getToComponentId();
			if (fromComponentID == null || toComponentID == null)
			{
				if (log.IsWarnEnabled)
				{
					log.Warn($"NetViz: Error creating AppContext for {{fromComponentID={fromComponentID}, toComponentID={toComponentID}}}");
				}
				return null;
			}
			EntityDefinition fromEntityDefinition = new EntityDefinition(EntityType.APPLICATION_COMPONENT, Convert.ToInt64(fromComponentID));
			EntityDefinition toEntityDefinition = new EntityDefinition(EntityType.APPLICATION_COMPONENT, Convert.ToInt64(toComponentID));
			long appID = getApplicationId();
			CallChainInterconnect callChainInterconnect = new CallChainInterconnect(new CallChain(fromEntityDefinition, toEntityDefinition, appID), appID);
			callChainInterconnect.setType(CallChainInterconnectType.CROSS_APP);
			CallChainSegment callChainSegment = new CallChainSegment(callChainInterconnect, CallChainDirection.ENTRY, appID);
			callChainSegment.setCreatedOn(currentTime);
			callChainSegment.setModifiedOn(currentTime);
			return callChainSegment;
		}
		protected internal virtual CallChainSegment createUnmappedCallChainSegment(bool server)
		{
			long currentTime = ClockUtils.getCurrentTime();
			// The local component ID comes from the transaction monitor's config channel, not from
			// the NetViz collector's.
			string componentID = txMonitor.getConfigChannel().getComponentIDString();
			long unmappedflowgroupID = -1; // special marker for unmapped flow group.
			EntityDefinition fromEntityDefinition, toEntityDefinition;
			CallChainDirection direction;
			// A server socket yields placeholder to local component as ENTRY; a client socket
			// yields local component to placeholder as EXIT.
			if (server)
			{
				direction = CallChainDirection.ENTRY;
				toEntityDefinition = new EntityDefinition(EntityType.APPLICATION_COMPONENT, Convert.ToInt64(componentID));
				fromEntityDefinition = new EntityDefinition(EntityType.UNMAPPED_FLOWGROUP, unmappedflowgroupID);
			}
			else
			{
				direction = CallChainDirection.EXIT;
				fromEntityDefinition = new EntityDefinition(EntityType.APPLICATION_COMPONENT, Convert.ToInt64(componentID));
				toEntityDefinition = new EntityDefinition(EntityType.UNMAPPED_FLOWGROUP, unmappedflowgroupID);
			}
			long appID = getApplicationId();
			CallChainSegment callChainSegment = new CallChainSegment(new CallChainInterconnect(new CallChain(fromEntityDefinition, toEntityDefinition, appID), appID), direction, appID);
			callChainSegment.setUnmapped(true);
			callChainSegment.setCreatedOn(currentTime);
			callChainSegment.setModifiedOn(currentTime);
			return callChainSegment;
		}
		private long getApplicationId()
		{
			// Only a positive value counts as cached, so a zero or negative application ID is read
			// again from the config channel on every call.
			if (applicationId > 0)
			{
				return applicationId;
			}
			applicationId = Convert.ToInt64(netVizCollectorService.getConfigChannel().getApplicationID());
			return applicationId;
		}
		private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + "NetVizSocketEventHandler");
		private bool isMessagingServiceExitType(string exitType)
		{
			// Compares case-insensitively against the JMS exit point name and "kafka"; exitType
			// must not be null, since ToLower is called on it.
			return TransactionExitPointType.JMS.ToString().ToLower().Equals(exitType.ToLower()) || "Kafka".ToLower().Equals(exitType.ToLower());
		}
	}
}
