using AlviRel.Agent.java.util;
using AlviRel.Log;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.service.netviz.config.properties;
using com.alvirel.ee.service.netviz.constants;
using com.alvirel.ee.service.netviz.dto;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.service.netviz.util;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.version;
using com.alvirel.netviz.api.dto.metadata;
using com.alvirel.netviz.api.dto.metadata.types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace com.alvirel.ee.service.netviz.metadata
{
    /// <summary>
    /// <p>Repository that maps FlowGroups to FlowGroupIds and NetworkLinkIds.</p>
    /// Processing logic:
    /// <list type="number">
    /// <item>NetViz Collector service component sends the FlowGroups either classified as Unmapped or
    /// Previously combined mapped flowgroups to NetViz Metadata component. The input to NetViz are in the form of Callchain Segments and FlowGroups.
    /// The method register() is called to populate the relevant caches within the FlowGroup registry.</item>

    /// <item>NetViz Metadata registration component retrieves the Unmapped FlowGroups and registers with Alvirel
    /// controller through REST endpoint. Also NetViz metadata registration component drains the new and retry Registration Requests
    /// of FlowGroups along with the Callchainsegment as the key to the registration pending response cache.
    /// The pending registration requests are sent to Controller along with the urls of managed proxy, entry and exit points.</item>

    /// <item>NetViz Metadata registration component receives the response from NetViz metadata component with the Flowgroup Ids, NetworkLinkids and map of which callchainsegment belongs
    /// to which FlowGroup and vice versa. These objects along with the pending request object is consumed to populate the pending response cache to remove the existing FG and CS objects.</item>

    /// <item>Additionally NetViz collector service gets the required objects from FlowGroupRegistry to issue the HTTP Requests.
    /// The method getActiveFlowGroups(), getCallchainSegments(), getFlowgroupIdByFlowGroup() and getRegisteredNetworkLinkIds() are used for
    /// obtaining pending and registered callchains or flow groups</item>

    /// </list>
    /// </summary>
    public class NetVizFlowGroupRegistry : INetVizFlowGroupRegistry, INetVizServiceLifeCycleListener
    {
        /// <summary>
        /// The logger name is built from a constant declared below it. This is fine because C#
        /// const values are resolved at compile time, not in declaration order.
        /// </summary>
        private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + netVizFlowGroupRegistryString);
        private const string netVizFlowGroupRegistryString = "NetVizFlowGroupRegistry";
        private const string iNetVizFlowGroupRegistryString = "INetVizFlowGroupRegistry";
        private int maxFlowGroupCount;
        /// <summary>
        /// This is used only when PROP_MAX_FLOWGROUP is absent or unparsable. It also sets the DNS
        /// bound, because maxDNSCount is twice this value, 200 by default.
        /// </summary>
        public static int DEFAULT_MAX_FLOWGROUP = 100;
        protected internal ControllerVersion supportedControllerVersion;
        private long staleFlowGroupEvictionTime;
        private long configRefreshInterval;
        public const long MIN_IN_MS = 1000 * 60;
        public const int DEFAULT_MAX_CALL_CHAIN_SEGMENT = 100;
        public const int DEFAULT_LINK_IDS = 200;
        public const String PROP_MAX_FLOWGROUP = "netviz.max.flowgroup";
        public const String PROP_MAX_CALL_CHAIN_SEGMENTS = "netviz.max.callchainsegment";
        public const String PROP_MAX_LINK_IDS = "netviz.max.linkids";
        public const String PROP_DPI_IPMETADATA_MIN_SUPPORTED_CONTROLLER_VERSION = "netviz.dpi.ipmetadata.min.controller.version";
        private const String PROP_ACTIVE_FLOWGROUP_REFRESH_INTERVAL = "netviz.active.flowgroup.refresh.interval.seconds";
        private int maxDNSCount;
        private int maxCallChainSegmentCount;
        private int maxLinkIdsCount;
        protected internal long nodeId;
        /// <summary>
        /// 1000 * 60 * 3 = 180000 ms. A request waiting for a controller answer is resent once its
        /// call chain segment's modified time is more than this old.
        /// </summary>
        private const long MIN_RETRY_REGISTRATION_TIME = 1000 * 60 * 3;
        /// <summary>
        /// 1000 * 60 * 10 = 600000 ms, measured from the segment's created time. A pending request
        /// older than this is dropped instead of retried.
        /// </summary>
        private const long MAX_RETRY_REGISTRATION_TIME = 1000 * 60 * 10;
        private BoundedConcurrentHashMap<FlowGroup, CallChainSegment> unmappedCallChainSegmentsByFlowGroup;
        private BoundedConcurrentHashMap<FlowGroup, ADConcurrentHashSet<CallChainSegment>> mappedCallChainSegmentsByFlowGroup;
        private BoundedConcurrentHashMap<CallChainSegment, ADConcurrentHashSet<FlowGroupsRegistrationRequest>> requestPendingResponse;
        private BoundedConcurrentHashMap<CallChainSegment, FlowGroupsRegistrationRequest> requestsPendingRegistration;
        private BoundedConcurrentHashMap<FlowGroup, ADConcurrentHashSet<long?>> registeredNetworkLinksByFlowGroup;
        private BoundedConcurrentHashMap<FlowGroup, ADLong> flowGroupIdByFlowGroup;
        //Key- Ip, Value - Set<Flowgroup
        private BoundedConcurrentHashMap<NetVizIPMetadata, ADConcurrentHashSet<FlowGroup>> flowGroupByNetVizIpMetadata;
        private ADConcurrentHashSet<NetVizIPMetadata> ipMetadataFilters;
        //Network MetaData Configuration
        private NetVizMetadataConfiguration metadataConfiguration;
        /// <summary>
        /// 24 * 60 * 60 = 86400. It is the fallback when the refresh interval property is missing
        /// or does not parse, and it is passed as the eviction time of the active flow group cache.
        /// </summary>
        private const long DEFAULT_STALE_FLOWGROUP_EVICTION_TIME = 24 * 60 * 60;
        //Key - FlowGroupId, Value - FlowGroupId
        private CacheWrapper<long?, long?> activeFlowGroups;
        //Key - IpAddress, Value -dnsname
        private CacheWrapper<string, string> ipToDNSMapping;
        private ADMap<string, string> knownIPtoDNSMapping;

        //Backref to NetViz service. Note: Since the FlowGroupRegistry is created by NetViz service any interaction with the
        //NetViz service during boot up needs to happen post the registry is completely set up. We achieve this by forcing
        //Any dependencies in the NetViz service on the Registry to go via method calls directly on the registry.
        //The registry will not re-encounter the NetViz service while it is booting.
        //After booting is complete atleast a request will need to come from the NetViz Service to the registry. By then
        //it is safe for the registry to invoke methods on NetViz Service

        protected internal readonly INetVizCollectorService netVizService;
        private NetVizPropertyReader propertyReader;
        /// <summary>
        /// Invoked Once during the Bootup.
        /// </summary>
        /// <param name="netVizService"></param>
        /// <param name="serviceProperties"></param>
        public NetVizFlowGroupRegistry(INetVizCollectorService netVizService, ADMap<string, string> serviceProperties)
        {
            this.netVizService = netVizService;
            propertyReader = netVizService.getNetVizPropertyReader();
            this.nodeId = netVizService.getTxMonitor().getNodeID();
            log.Info("NetViz: Initialized flow group registry");
            initProperties(serviceProperties);
        }

        /// <summary>
        /// This constructor takes nodeId directly instead of reading it from the transaction
        /// monitor, and it uses only property reader values and defaults.
        /// </summary>
        public NetVizFlowGroupRegistry(INetVizCollectorService netVizService, long nodeId)
        {
            this.netVizService = netVizService;
            propertyReader = netVizService.getNetVizPropertyReader();
            this.nodeId = nodeId;
            initProperties(CollectionHelper.emptySerializableMap<string, string>());
        }

        /// <summary>
        /// Only the maps that start rebuilds are cleared here. The DNS caches, the active id cache
        /// and the pending DPI configuration are left as they are.
        /// </summary>
        public virtual void stop()
        {
            unmappedCallChainSegmentsByFlowGroup.clear();
            mappedCallChainSegmentsByFlowGroup.clear();
            requestPendingResponse.clear();
            requestsPendingRegistration.clear();
            registeredNetworkLinksByFlowGroup.clear();
            flowGroupIdByFlowGroup.clear();
            ipMetadataFilters.clear();
            log.Info("NetViz: Stopped flow group registry");
        }

        public virtual void start(ADMap<string, string> serviceProperties)
        {
            nodeId = netVizService.getTxMonitor().getNodeID();
            initProperties(serviceProperties);
        }

        public virtual void restart(ADMap<string, string> serviceProperties)
        {
            stop();
            start(serviceProperties);
        }

        /// <summary>
        /// The cache is created on first call, using the size and eviction time in effect at that
        /// moment. stop and initProperties do not recreate it, so later property changes do not
        /// resize it.
        /// </summary>
        public virtual CacheWrapper<long?, long?> getActiveFlowGroupIdsCache()
        {
            if (activeFlowGroups != null)
            {
                return activeFlowGroups;
            }
            activeFlowGroups = new CacheWrapper<long?, long?>(maxFlowGroupCount, staleFlowGroupEvictionTime);
            return activeFlowGroups;
        }

        /// <summary>
        /// This list is obtained when FG-Metadata request is being constructed. Periodically FlowGroup config requests
        /// are sent to ensure both the Agent and Controller maintain the FlowGroup registry cache. The Flowgroup config,
        /// in turn, is used to configure the DPI Agent to collect the appropriate metadata -- IP metadata as well
        /// as app metadata. 
        /// </summary>
        /// <returns></returns>
        public virtual ICollection<long?> getActiveFlowGroups()
        {
            return getActiveFlowGroupIdsCache().getMapKeySet();
        }

        /// <summary>
        /// Only used for debugging.
        /// </summary>
        /// <param name="flowGroup"></param>
        /// <returns></returns>
        public virtual ICollection<CallChainSegment> getCallChainSegments(FlowGroup flowGroup)
        {
            ADConcurrentHashSet<CallChainSegment> callChainSegments = new ADConcurrentHashSet<CallChainSegment>();
            //First check if it is an Unmapped FlowGroup
            CallChainSegment callChainSegment = unmappedCallChainSegmentsByFlowGroup.get(flowGroup);
            if (callChainSegment != null)
            {
                callChainSegments.add(callChainSegment);
            }
            else
            {
                callChainSegments = mappedCallChainSegmentsByFlowGroup.get(flowGroup);
            }
            return callChainSegments;
        }
        public virtual ADConcurrentHashSet<long?> getRegisteredNetworkLinkIds(FlowGroup flowGroup)
        {
            return registeredNetworkLinksByFlowGroup.get(flowGroup);
        }

        /// <summary>
        /// This returns null when the controller has not yet assigned an id to the flow group.
        /// </summary>
        public virtual long? getflowGroupIdByFlowGroup(FlowGroup flowGroup)
        {
            ADLong flowGroupId = flowGroupIdByFlowGroup.get(flowGroup);
            return flowGroupId == null ? null : flowGroupId.get();
        }

        /// <summary>
        /// Retrieve and update the IP to DNS mapping. Return false if mapping doesnt exist
        /// and has hit the max dns size.
        /// </summary>
        public virtual bool? updateIPToDNSMapping(String ip, String dnsName)
        {
            String cachedDNSName = knownIPtoDNSMapping.get(ip);
            if (cachedDNSName == null && knownIPtoDNSMapping.Count == maxDNSCount)
            {
                return false;
            }
            if (!dnsName.Equals(cachedDNSName))
            {
                // Both maps are written. ipToDNSMapping is the cache that expires after
                // configRefreshInterval, while knownIPtoDNSMapping holds the name until the IP's
                // filter is removed.
                ipToDNSMapping.put(ip, dnsName);
                knownIPtoDNSMapping.put(ip, dnsName);
                if (log.IsDebugEnabled)
                {
                    log.Debug($"Adding IP to FQDN Mapping Based on Socket Event {ip}:{dnsName}");
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// This reads the expiring cache, so it can return null for an IP that getDNSName still
        /// resolves.
        /// </summary>
        public virtual string getDNSNameFromCache(string ip)
        {
            return ipToDNSMapping.get(ip);
        }

        public virtual string getDNSName(string ip)
        {
            return knownIPtoDNSMapping.get(ip);
        }

        /// <summary>
        /// Only the expiring cache entry is invalidated. The known mapping is kept, so the same
        /// name will not be re-added as a change.
        /// </summary>
        public virtual void removeDNSFromCache(string ip)
        {
            ipToDNSMapping.invalidate(ip);
        }

        public virtual int getMaxFlowGroupCount()
        {
            return maxFlowGroupCount;
        }

        /// <summary>
        /// This entry point takes one observed flow group and the segment it was seen on. It
        /// records the pair, queues or extends a registration request, and adds IP metadata filters
        /// for backend or cross-app endpoints. Any exception, including a bounded map overflow, is
        /// logged and swallowed, so the caller never sees a failure.
        /// </summary>
        public virtual void register(FlowGroup flowGroupTuple, CallChainSegment callChainSegment)
        {
            //Check if the mapped callchainsegment exports the flowgroup
            //If the Unmapped flowgroup now has a mapped callchain segment, then invalidate the pending registration request
            //If flow group is new then put the flowgroup, callchain segment as entry in pending registration request or
            //else add flowgroup to the existing request.
            ADConcurrentHashSet<CallChainSegment> existingMappedCallChains = mappedCallChainSegmentsByFlowGroup.get(flowGroupTuple);
            CallChainSegment existingUnmappedCallChain = unmappedCallChainSegmentsByFlowGroup.get(flowGroupTuple);
            bool newFlowGroupToCallChainSegment = false;
            try
            {
                EntityDefinition sourceEntity = callChainSegment.getInterconnect().getCallChain().getSourceEntity();
                EntityDefinition destEntity = callChainSegment.getInterconnect().getCallChain().getDestEntity();
                if (callChainSegment.isUnmapped())
                {
                    //flowgroup is already mapped to a callchainsegment
                    //in case of unknown flow group received from DPI drop it
                    if (existingMappedCallChains != null && existingMappedCallChains.Count != 0)
                    {
                        return;
                    }
                    //Drop the unmapped callchainsegments if already present.
                    if (existingUnmappedCallChain == null)
                    {
                        unmappedCallChainSegmentsByFlowGroup.put(flowGroupTuple, callChainSegment);
                        // DPI collection is switched on only when an unmapped flow group is first
                        // seen.
                        updateFlowGroupDPIRequest(flowGroupTuple, true);
                        newFlowGroupToCallChainSegment = true;
                    }
                }
                else
                {
                    //FlowGroup is mapped now as there is a new mapped callchain segment
                    //This Callchain segment is an already known mapped callchainsegment
                    if (existingMappedCallChains == null)
                    {
                        existingMappedCallChains = new BoundedConcurrentHashSet<CallChainSegment>(maxCallChainSegmentCount, BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED,
                            netVizFlowGroupRegistryString, "mapped-callchainsegments-limit");
                        mappedCallChainSegmentsByFlowGroup.put(flowGroupTuple, existingMappedCallChains);
                    }
                    // add returns false for a segment already in the set. A repeated mapped pair
                    // therefore skips the request and filter updates and goes to the active-id
                    // branch instead.
                    newFlowGroupToCallChainSegment = existingMappedCallChains.add(callChainSegment);
                    // A flow group that gains a mapped segment loses any unmapped entry and its
                    // queued unmapped request. This keeps a flow group from being unmapped and
                    // mapped at the same time.
                    deletePendingUnmappedRegistrationRequest(flowGroupTuple);
                }
                if (newFlowGroupToCallChainSegment)
                {
                    //If its a new callchain segment then update the pending registration request.
                    updatePendingRegistrationRequest(flowGroupTuple, callChainSegment);
                    // Only the first matching case applies. A backend source wins over a backend
                    // destination, and the cross-app cases are reached only when neither side is a
                    // backend.
                    if (sourceEntity.getEntityType().Equals(EntityType.BACKEND))
                    {
                        updateIPMetadataFilters(flowGroupTuple.getSrcIP(), sourceEntity, flowGroupTuple.getApplicationId(), flowGroupTuple);
                    }
                    else if (destEntity.getEntityType().Equals(EntityType.BACKEND))
                    {
                        updateIPMetadataFilters(flowGroupTuple.getDestIP(), destEntity, flowGroupTuple.getApplicationId(), flowGroupTuple);
                    }
                    else if (sourceEntity.getEntityType().Equals(EntityType.UNMAPPED_FLOWGROUP))
                    {
                        //This is a workaround as DPI does not handle the case when the Cross-App
                        //flowgroup contains a mapped callchainsegment
                        updateIPMetadataFilters(flowGroupTuple.getSrcIP(), destEntity, flowGroupTuple.getApplicationId(), flowGroupTuple);
                        updateIPMetadataFilters(flowGroupTuple.getDestIP(), destEntity, flowGroupTuple.getApplicationId(), flowGroupTuple);
                    }
                    else if (destEntity.getEntityType().Equals(EntityType.UNMAPPED_FLOWGROUP))
                    {
                        //This is a workaround as DPI does not handle the case when the Cross-App
                        //flowgroup contains a mapped callchainsegment
                        updateIPMetadataFilters(flowGroupTuple.getDestIP(), sourceEntity, flowGroupTuple.getApplicationId(), flowGroupTuple);
                        updateIPMetadataFilters(flowGroupTuple.getSrcIP(), sourceEntity, flowGroupTuple.getApplicationId(), flowGroupTuple);
                    }
                }
                else
                {
                    //Fixes Only one flowgroup-id from controller get synced to agents
                    ADLong flowgroupId = flowGroupIdByFlowGroup.get(flowGroupTuple);
                    if (flowgroupId != null)
                    {
                        getActiveFlowGroupIdsCache().put(flowgroupId.get(), flowgroupId.get());
                    }
                    else if (log.IsDebugEnabled)
                    {
                        log.Debug($"FlowGroup {flowGroupTuple.ToString()} does not have an entry in the flowGroupIdByFlowGroup map," +
                                          $" hence not adding it to the list of active FlowGroups.");
                    }
                }
                if (log.IsDebugEnabled)
                {
                    log.Debug($"NetViz Pending Registration request: {requestsPendingRegistration}");
                }
            }
            catch (Exception e)
            {
                log.Warn($"Failed to register flowgroup={flowGroupTuple.ToString()} and callchainsegment={callChainSegment.ToString()} with error message={e.Message}");
            }
        }

        /// <summary>
        /// The DPI request map is created lazily and lives until cleanMetadataConfiguration sets it
        /// to null. A later put for the same flow group overwrites the earlier true/false. Nothing
        /// is recorded when DPI is disabled.
        /// </summary>
        private void updateFlowGroupDPIRequest(FlowGroup flowGroupTuple, bool? enable)
        {
            if (netVizService.isDPIEnabled())
            {
                //If DPI is enabled, construct the DPI Request.
                if (metadataConfiguration == null)
                {
                    metadataConfiguration = new NetVizMetadataConfiguration();
                    ADMap<FlowGroup, bool?> fgDPIRequest = new ADHashMap<FlowGroup, bool?>();
                    metadataConfiguration.setDpiConfigRequest(fgDPIRequest);
                }
                metadataConfiguration.getDpiConfigRequest().put(flowGroupTuple, enable);
            }
        }

        /// <summary>
        /// This does nothing unless the controller meets supportedControllerVersion. Each call
        /// builds a new NetVizIPMetadata, so the filter set and flowGroupByNetVizIpMetadata
        /// deduplicate only as far as that type's equality allows.
        /// </summary>
        private void updateIPMetadataFilters(String ip, EntityDefinition entity, long appId, FlowGroup fg)
        {
            //If controller DTO does not have the capabilities to support controller then return
            if (!netVizService.supportsControllerVersion(supportedControllerVersion))
            {
                return;
            }

            //Construct IP and corresponding entities for IP Metadata requests
            NetVizIPMetadata ipMetadata = new NetVizIPMetadata();
            ipMetadata.setIp(ip);
            ipMetadata.setEntity(entity);
            ipMetadata.setApplicationId(appId);
            ipMetadataFilters.add(ipMetadata);
            //Update Flow Groups by IP MetaData
            addFlowGroupToIPMetaDataFilter(ipMetadata, fg);
        }
        // Helper Methods

        /// <summary>
        /// 1. Synchronize the callchainsegments per flowgroup and store it under Registered callchainsegments per Flowgroup.
        /// 2. Resynch the Unmapped Callchainsegment registry to Ensure the Unmapped FGs are also synchronized. This will
        /// trigger the MetaData Config Coordinator to create new requests.
        /// </summary>
        /// <param name="registrationResponse"></param>
        public virtual void processRegistrationResponse(FlowGroupsRegistrationResponse registrationResponse)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug($"NetViz-Metrics-003 : Processing Registration Response={registrationResponse}");
            }
            handleDeletes(registrationResponse);
            handleUpdates(registrationResponse);
        }

        /// <summary>
        /// Null or empty input is a no-op. Flow groups without a known id cannot be resolved, so
        /// nothing is removed for them. The unmapped map and pending requests are left as they are.
        /// </summary>
        public virtual void processDeletedFlowGroupIds(ICollection<long?> deletedFlowGroupIds)
        {
            if (deletedFlowGroupIds == null || deletedFlowGroupIds.Count == 0)
            {
                return;
            }

            var flowgroups = getFlowGroupsFromIds(deletedFlowGroupIds);

            foreach (FlowGroup flowGroup in flowgroups)
            {
                mappedCallChainSegmentsByFlowGroup.remove(flowGroup);
                registeredNetworkLinksByFlowGroup.remove(flowGroup);
                flowGroupIdByFlowGroup.remove(flowGroup);
                removeIPMetadataFilter(flowGroup);
                //Remove deleted flowgroups from the active flowgroups
                getActiveFlowGroupIdsCache().invalidate(flowGroup.getId());
            }
        }

        /// <summary>
        /// Matches are collected and removed after the loop instead of while walking
        /// ipMetadataFilters. An entry is also dropped when its flow group set is already empty or
        /// missing. That drops the IP's known DNS name too, so updateIPToDNSMapping treats the IP
        /// as new afterwards.
        /// </summary>
        private void removeIPMetadataFilter(FlowGroup fg)
        {
            ADConcurrentHashSet<NetVizIPMetadata> entitiesToBeDeleted = new ADConcurrentHashSet<NetVizIPMetadata>();


            foreach (NetVizIPMetadata entity in ipMetadataFilters)
            {
                ADConcurrentHashSet<FlowGroup> setOfFlowGroups = flowGroupByNetVizIpMetadata.get(entity);
                //Remove the FG with the given Id.
                if (setOfFlowGroups != null && setOfFlowGroups.Count > 0)
                {
                    setOfFlowGroups.remove(fg);
                }

                //If no flowgroup exist for the IP/Entity mapping in flowGroupByNetVizIpMetadata
                //then delete it from the active set of IPs/Entities i.e. ipMetadataFilters.
                if (setOfFlowGroups == null || setOfFlowGroups.Count == 0)
                {
                    entitiesToBeDeleted.add(entity);
                    flowGroupByNetVizIpMetadata.remove(entity);
                    knownIPtoDNSMapping.remove(entity.getIp());
                }
            }
            ipMetadataFilters.removeAll(entitiesToBeDeleted);
        }

        /// <summary>
        /// The per-IP flow group set is created on first use. It is an unbounded set. Only the
        /// outer map is bounded, and at that level it warns rather than throws.
        /// </summary>
        private void addFlowGroupToIPMetaDataFilter(NetVizIPMetadata ipMetadata, FlowGroup fg)
        {
            ADConcurrentHashSet<FlowGroup> setOfFlowGroups = flowGroupByNetVizIpMetadata.get(ipMetadata);
            if (setOfFlowGroups == null)
            {
                setOfFlowGroups = new ADConcurrentHashSet<FlowGroup>();
                flowGroupByNetVizIpMetadata.put(ipMetadata, setOfFlowGroups);
            }
            setOfFlowGroups.add(fg);
        }

        /// <summary>
        /// This is a linear scan over all known flow groups. It stops early once as many matches
        /// are found as ids were asked for. If ids repeat or are unknown, that count is never
        /// reached and the scan runs to the end.
        /// </summary>
        private IList<FlowGroup> getFlowGroupsFromIds(ICollection<long?> flowGroupIds)
        {
            //brute force is the optimal solution to resolve flowGroupIds to FlowGroup objects
            var result = new List<FlowGroup>(flowGroupIds.Count);
            foreach (FlowGroup flowGroup in flowGroupIdByFlowGroup.Keys)
            {
                ADLong flowId = flowGroupIdByFlowGroup.get(flowGroup);
                if (flowId != null)
                {
                    if (flowGroupIds.contains(flowId.get()))
                    {
                        result.Add(flowGroup);
                    }
                    if (result.Count == flowGroupIds.Count)
                    {
                        break;
                    }
                }
            }
            return result;
        }
        private void handleDeletes(FlowGroupsRegistrationResponse registrationResponse)
        {
            deleteFlowGroupNetworkLinkMappings(registrationResponse.getDeletedFlowGroupNetworkLinkMappings());
            deleteCallChainSegmentByFlowGroupMappings(registrationResponse.getDeletedFlowGroupCallChainSegmentMappings());
        }

        /// <summary>
        /// Pending-response cleanup runs only when the response carries both the link map and the
        /// segment list. If either is null, the requests stay pending and age out through the retry
        /// path.
        /// </summary>
        private void handleUpdates(FlowGroupsRegistrationResponse registrationResponse)
        {
            ADMap<FlowGroup, ICollection<long?>> networkLinkIdsByFlowGroup = registrationResponse.getNetworkLinksByFlowGroup();
            updateNetworkLinkByFlowGroupMappings(networkLinkIdsByFlowGroup);
            updateCallChainSegmentByFlowGroupMappings(registrationResponse.getCallChainSegmentsByFlowGroup());

            ICollection<CallChainSegment> callchainSegments = registrationResponse.getCallChainSegments();
            if (networkLinkIdsByFlowGroup != null && callchainSegments != null)
            {
                ADConcurrentHashSet<FlowGroup> flowGroups = new ADConcurrentHashSet<FlowGroup>(networkLinkIdsByFlowGroup.Keys);
                removeUnregisteredFlowGroup(flowGroups, callchainSegments);
            }

        }

        /// <summary>
        /// If sending of request fails try the registration by resending the failed requests.
        /// </summary>
        /// <returns></returns>
        public virtual ADConcurrentHashSet<FlowGroupsRegistrationRequest> drainPendingRegistrationRequests()
        {
            // Retries are collected before new requests are moved. A request that
            // moveRegistrationRequests has just placed into the pending-response map therefore
            // cannot also be picked up as a retry in the same drain.
            ICollection<FlowGroupsRegistrationRequest> requestsForRetry = getPendingRegistrationRequestForRetry();
            ADConcurrentHashSet<FlowGroupsRegistrationRequest> requests = moveRegistrationRequests();
            //Add timed out registration requests, so those can be retried.
            requests.addAll(requestsForRetry);
            if (log.IsDebugEnabled)
            {
                log.Debug($"NetViz-Metrics-008 : Registration Request drained = {requests}");
            }
            return requests;
        }
        /// <summary>
        /// Registered link ids are checked first. An empty link set, which
        /// deleteFlowGroupNetworkLinkMappings can leave behind, still counts as mapped when mapped
        /// segments remain.
        /// </summary>
        public virtual bool isFlowgroupMapped(FlowGroup flowGroup)
        {
            //Single Node Flow group is mapped if there are associated networklinkids with the flowgroup.
            ADConcurrentHashSet<long?> linkids = registeredNetworkLinksByFlowGroup.get(flowGroup);
            if (linkids != null && linkids.Count != 0)
            {
                return true;
            }
            ADConcurrentHashSet<CallChainSegment> callChainSegments = mappedCallChainSegmentsByFlowGroup.get(flowGroup);

            //If the flowgroup has no networklinkids associated then check for callchainsegments.
            if (callChainSegments != null && callChainSegments.Count != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This differs from isFlowgroupMapped in that a flow group with only an unmapped segment
        /// also counts.
        /// </summary>
        public virtual bool isAppFlowGroup(FlowGroup flowGroup)
        {
            if (unmappedCallChainSegmentsByFlowGroup.get(flowGroup) != null)
            {
                return true;
            }
            ADConcurrentHashSet<CallChainSegment> callChainSegments = mappedCallChainSegmentsByFlowGroup.get(flowGroup);

            if (callChainSegments != null && callChainSegments.Count != 0)
            {
                return true;
            }
            ADConcurrentHashSet<long?> linkids = registeredNetworkLinksByFlowGroup.get(flowGroup);
            if (linkids != null && linkids.Count != 0)
            {
                return true;
            }
            return false;
        }
        public virtual ADConcurrentHashSet<NetVizIPMetadata> getIPMetadataFilter()
        {
            return ipMetadataFilters;
        }

        public virtual NetVizMetadataConfiguration getMetadataConfiguration()
        {
            return metadataConfiguration;
        }
        public virtual void cleanMetadataConfiguration()
        {
            metadataConfiguration = null;
        }
        public virtual ICollection<FlowGroup> getTotalFlowGroupsReceived()
        {
            ADConcurrentHashSet<FlowGroup> flowGroups = new ADConcurrentHashSet<FlowGroup>();
            flowGroups.addAll(mappedCallChainSegmentsByFlowGroup.Keys);
            flowGroups.addAll(unmappedCallChainSegmentsByFlowGroup.Keys);
            return flowGroups;
        }

        /// <summary>
        /// Only the unmapped side is removed, along with any request still waiting to be sent.
        /// Requests already awaiting a response stay until answered or aged out.
        /// </summary>
        public virtual void cleanCrossAppFlowGroup(FlowGroup flowGroup)
        {
            CallChainSegment callChainSegment = unmappedCallChainSegmentsByFlowGroup.remove(flowGroup);
            if (callChainSegment != null)
            {
                this.requestsPendingRegistration.remove(callChainSegment);
            }
        }

        /// <summary>
        /// The flow group is removed from its unmapped segment's queued request. DPI is switched
        /// off for it only when that leaves the request empty, and the whole request is then
        /// dropped. If other flow groups share the request, DPI stays on.
        /// </summary>
        private void deletePendingUnmappedRegistrationRequest(FlowGroup flowGroupTuple)
        {
            CallChainSegment storedUnmappedCallChain = unmappedCallChainSegmentsByFlowGroup.remove(flowGroupTuple);
            //Remove the flowgroup of the unmapped callchainsegment from the pending registration request
            //in case there are no other flowgroup present delete the request completely
            if (storedUnmappedCallChain != null)
            {
                FlowGroupsRegistrationRequest existingRequest = requestsPendingRegistration.get(storedUnmappedCallChain);
                if (existingRequest != null)
                {
                    existingRequest.getFlowGroups().remove(flowGroupTuple);
                    //If there are no other unmappedCS then remove the request.
                    if (existingRequest.getFlowGroups().isEmpty())
                    {
                        requestsPendingRegistration.remove(storedUnmappedCallChain);
                        updateFlowGroupDPIRequest(flowGroupTuple, false);
                    }
                }
            }

        }

        /// <summary>
        /// Requests are keyed by segment, so flow groups seen on the same segment share one
        /// request. A put rejected by the bound is logged and the flow group is not queued. Its
        /// registry entry from register stays in place.
        /// </summary>
        private void updatePendingRegistrationRequest(FlowGroup flowGroupTuple, CallChainSegment callChainSegment)
        {
            FlowGroupsRegistrationRequest existingRequest = requestsPendingRegistration.get(callChainSegment);
            if (existingRequest != null)
            {
                //Add FlowGroup to the existing request
                log.Debug("NetViz-Metrics-001 : Given Call Chain Exist, Adding flowGroup to Registration Request");
                existingRequest.getFlowGroups().add(flowGroupTuple);
            }
            else
            {
                //Create a new request with the current flowgroup and callchainsegment and add to the pending registration request
                FlowGroupsRegistrationRequest registrationRequest = new FlowGroupsRegistrationRequest(callChainSegment,
                    new ADConcurrentHashSet<FlowGroup>(), nodeId);
                registrationRequest.getFlowGroups().add(flowGroupTuple);

                try
                {
                    requestsPendingRegistration.put(callChainSegment, registrationRequest);
                    if (log.IsDebugEnabled)
                    {
                        log.Debug($"NetViz-Metrics-002 : Creating new Registration Request, Adding flowGroup={flowGroupTuple} and CallChainSegment={callChainSegment}");
                    }
                }
                catch (Exception e)
                {
                    log.Warn($"Failed to create new registration request for flowGroup={flowGroupTuple.ToString()} and callchainsegment={callChainSegment.ToString()} with error message={e.Message}");
                }
            }
        }
        /// <summary>
        /// A pending request is settled only when every one of its flow groups appears among the
        /// response's link-map keys. A partly answered request stays pending and can still be
        /// retried.
        /// </summary>
        private void removeUnregisteredFlowGroup(ADConcurrentHashSet<FlowGroup> flowGroupTuples, ICollection<CallChainSegment> callChainSegments)
        {
            log.Debug("NetViz-Metrics-009 : Remove Unregistered FlowGroups");
            foreach (CallChainSegment callChainSegment in callChainSegments)
            {
                ADConcurrentHashSet<FlowGroupsRegistrationRequest> pendingRequest = this.requestPendingResponse.get(callChainSegment);
                if (pendingRequest != null)
                {
                    ADConcurrentHashSet<FlowGroupsRegistrationRequest> deletedRequests = new ADConcurrentHashSet<FlowGroupsRegistrationRequest>();
                    foreach (var request in pendingRequest)
                    {
                        ADConcurrentHashSet<FlowGroup> flowGroupTupleSet = request.getFlowGroups();
                        if (flowGroupTuples.containsAll(flowGroupTupleSet))
                        {
                            deletedRequests.add(request);
                            if (log.IsDebugEnabled)
                            {
                                log.Debug($"NetViz-Metrics-010 : FlowGroups={flowGroupTupleSet} Removed with CallChainSegment={callChainSegment} as key in requestPendingResponse");
                            }
                        }
                    }
                    pendingRequest.removeAll(deletedRequests);
                    //If the pending request object is empty because all flow groups are reported, remove the CS from the requestPendingResponse
                    if (pendingRequest.Count == 0)
                    {
                        this.requestPendingResponse.remove(callChainSegment);
                        if (log.IsDebugEnabled)
                        {
                            log.Debug($"NetViz-Metrics-011 : CallChainSegment={callChainSegment} removed from requestPendingResponse");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For exponential back off added a max retry limit attempt of 10 mins for a failed registration request
        /// </summary>
        /// <returns></returns>
        private ICollection<FlowGroupsRegistrationRequest> getPendingRegistrationRequestForRetry()
        {
            long currentTime = ClockUtils.getCurrentTime();
            ADConcurrentHashSet<FlowGroupsRegistrationRequest> registrationRequests = new ADConcurrentHashSet<FlowGroupsRegistrationRequest>();
            ADConcurrentHashMap<CallChainSegment, ADConcurrentHashSet<FlowGroupsRegistrationRequest>> cleanUpRequests = new ADConcurrentHashMap<CallChainSegment, ADConcurrentHashSet<FlowGroupsRegistrationRequest>>();
            foreach (CallChainSegment callChainSegment in requestPendingResponse.Keys)
            {
                ADConcurrentHashSet<FlowGroupsRegistrationRequest> registrationRequestsPR = requestPendingResponse.get(callChainSegment);
                foreach (FlowGroupsRegistrationRequest registrationRequest in registrationRequestsPR)
                {
                    CallChainSegment callChain = registrationRequest.getCallChainSegment();
                    //Max Retry after 10 minutes
                    if (currentTime - callChain.getCreatedOn() > MAX_RETRY_REGISTRATION_TIME)
                    {
                        ADConcurrentHashSet<FlowGroupsRegistrationRequest> requests = cleanUpRequests.get(callChain);
                        if (requests == null)
                        {
                            requests = new ADConcurrentHashSet<FlowGroupsRegistrationRequest>();
                            cleanUpRequests.put(callChain, requests);
                        }
                        requests.add(registrationRequest);
                    }
                    //Retry max upto 10 mins after evey 3 minutes
                    else if (currentTime - callChain.getModifiedOn() > MIN_RETRY_REGISTRATION_TIME)
                    {
                        registrationRequests.add(registrationRequest);
                        // Stamping the modified time makes the next resend wait another full three
                        // minutes rather than firing on every drain.
                        callChain.setModifiedOn(currentTime);
                    }
                }
            }
            //Clean up the requests to be deleted so as not to break the iterator contract
            foreach (CallChainSegment callChain in cleanUpRequests.Keys)
            {
                ADConcurrentHashSet<FlowGroupsRegistrationRequest> existingRequests = requestPendingResponse.get(callChain);
                log.Warn("NetViz: FG-Registry - Failed to register FlowGroupsRegistrationRequests : " + cleanUpRequests.get(callChain));
                existingRequests.removeAll(cleanUpRequests.get(callChain));
                // The segment key is dropped once none of its requests remain, so the
                // pending-response map does not keep empty entries against its bound.
                if (existingRequests.isEmpty())
                {
                    requestPendingResponse.remove(callChain);
                }
            }
            if (registrationRequests.Count > 0 && log.IsDebugEnabled)
            {
                log.Debug("NetViz: FG-Registry - Retry Registration Request : " + registrationRequests);
            }
            return registrationRequests;
        }

        /// <summary>
        /// Ensures pending registrations are not indefinitely waiting and being pushed over to the requestpending response cache for a FlowGroup.
        /// Filtering of 1-minute old requests ensures DPI has ample time to send metadata for the endpoints based on a DPI cycle time of 10s.
        /// Instead of dropping requests longer than 1-minute the requests chances are increased based on FIFO order.
        /// </summary>
        /// <returns></returns>
        private ADConcurrentHashSet<FlowGroupsRegistrationRequest> moveRegistrationRequests()
        {
            long currentTime = ClockUtils.getCurrentTime();
            ADConcurrentHashSet<FlowGroupsRegistrationRequest> registrationRequests = new ADConcurrentHashSet<FlowGroupsRegistrationRequest>();
            //Move the registration requests from pending registration to pending response and make a request
            foreach (CallChainSegment callChainSegment in requestsPendingRegistration.Keys)
            {
                //If the Crosss App FG Map has a callchainsegment (that is unmapped) and has been trapped for just 1-minute no need to send it yet.
                if (!callChainSegment.isUnmapped() || (currentTime - callChainSegment.getModifiedOn()) >= MIN_IN_MS)
                {
                    // The request leaves the pending-registration map before it is added to the
                    // pending-response set. If the add below throws, the request is no longer in
                    // either place.
                    FlowGroupsRegistrationRequest registrationRequest = requestsPendingRegistration.remove(callChainSegment);
                    ADConcurrentHashSet<FlowGroupsRegistrationRequest> requests = requestPendingResponse.get(callChainSegment);

                    try
                    {
                        //There is no existing pending response with the same callchainSegment, create a new one
                        if (requests == null)
                        {
                            // Each segment key gets its own bounded set, created on first use. If
                            // more than maxCallChainSegmentCount requests build up under one
                            // segment, the add throws and is logged in the catch below.
                            requests = new BoundedConcurrentHashSet<FlowGroupsRegistrationRequest>(maxCallChainSegmentCount,
                            BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED, iNetVizFlowGroupRegistryString, "max-flowgroup-registration-requests-limit");
                            requestPendingResponse.put(callChainSegment, requests);
                            if (log.IsDebugEnabled)
                            {
                                log.Debug($"NetViz-Metrics-013 : Add Registration Request={callChainSegment} to requestPendingResponse");
                            }
                        }
                        //Add the new registration Request
                        requests.add(registrationRequest);
                        registrationRequests.add(registrationRequest);
                        if (log.IsDebugEnabled)
                        {
                            log.Debug($"NetViz-Metrics-012 : Add new CallChainSegment={callChainSegment} and Registration Request={requests} to requestPendingResponse");
                        }
                    }
                    catch (Exception e)
                    {
                        log.Warn($"Failed to add CallChainSegment={callChainSegment.ToString()} and Registration Requests={requests.ToString()} to requestPendingResponse with error message={e.Message}");
                    }
                }
            }
            log.Debug("NetViz-Metrics-014 : Clean up the requestsPendingRegistration cache");
            return registrationRequests;
        }

        /// <summary>
        /// A version below 4.4.0 falls back to VERSION_4_5_0. supportedControllerVersion decides
        /// whether updateIPMetadataFilters records anything.
        /// </summary>
        public virtual void setSupportedControllerVersion(String supportedVersion)
        {
            ControllerVersion controllerVersion = netVizService.getConfigChannel().getControllerVersion();
            supportedControllerVersion = new ControllerVersion(supportedVersion, null);
            if (!supportedControllerVersion.isGreaterThanEquals(NetVizVersionConstants.GA_VERSION_4_4_0))
            {
                supportedControllerVersion = NetVizVersionConstants.VERSION_4_5_0;
                log.Warn($"NetViz: Incorrect supported controller version={supportedVersion}. Version should be in format 'd-d-d' and set to correct value. Using default version={supportedControllerVersion.ToString()}");
            }
            log.Info($"NetViz: IPMetadata enabled state={netVizService.supportsControllerVersion(supportedControllerVersion)} with current controller version={controllerVersion.ToString()}");
        }

        public virtual ControllerVersion getSupportedControllerVersion()
        {
            return supportedControllerVersion;
        }

        private void initProperties(ADMap<string, string> serviceProperties)
        {
            Properties netVizRegistryProperties = new Properties();
            maxFlowGroupCount = StringOperations.safeParseInteger(propertyReader.readProperty(PROP_MAX_FLOWGROUP,
                serviceProperties), DEFAULT_MAX_FLOWGROUP);
            //Track twice the flow groups as DNS Names
            maxDNSCount = maxFlowGroupCount * 2;
            netVizRegistryProperties.setProperty(PROP_MAX_FLOWGROUP, Convert.ToString(maxFlowGroupCount));

            maxCallChainSegmentCount = StringOperations.safeParseInteger(propertyReader.readProperty(
                    PROP_MAX_CALL_CHAIN_SEGMENTS, serviceProperties), DEFAULT_MAX_CALL_CHAIN_SEGMENT);
            netVizRegistryProperties.setProperty(PROP_MAX_CALL_CHAIN_SEGMENTS, Convert.ToString(maxCallChainSegmentCount));

            maxLinkIdsCount = StringOperations.safeParseInteger(propertyReader.readProperty(
                    PROP_MAX_LINK_IDS, serviceProperties), DEFAULT_LINK_IDS);
            netVizRegistryProperties.setProperty(PROP_MAX_LINK_IDS, Convert.ToString(maxLinkIdsCount));
            // This is parsed as an integer with a default of 60. The value is used as the expiry
            // of ipToDNSMapping.
            configRefreshInterval = StringOperations.safeParseInteger(propertyReader.readProperty(
          "netviz.config.refresh.interval.millis", serviceProperties), 60);

            staleFlowGroupEvictionTime = StringOperations.safeParseLong(propertyReader.readProperty(PROP_ACTIVE_FLOWGROUP_REFRESH_INTERVAL, serviceProperties),
                DEFAULT_STALE_FLOWGROUP_EVICTION_TIME);
            netVizRegistryProperties.setProperty(PROP_ACTIVE_FLOWGROUP_REFRESH_INTERVAL, Convert.ToString(staleFlowGroupEvictionTime));

            setSupportedControllerVersion(propertyReader.readProperty(PROP_DPI_IPMETADATA_MIN_SUPPORTED_CONTROLLER_VERSION, serviceProperties));
            log.Debug($"NetViz-Metrics-015 : NetViz Flowgroup Registry Properties={netVizRegistryProperties.ToString()}");

            // Every map is recreated here, so start and restart begin with empty registry state.
            // The active flow group cache and metadataConfiguration are not reset here.
            unmappedCallChainSegmentsByFlowGroup = new BoundedConcurrentHashMap<FlowGroup, CallChainSegment>(
                maxFlowGroupCount, BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED, netVizFlowGroupRegistryString,
                "unmapped-callchainsegments-by-flowgroup-limit");
            mappedCallChainSegmentsByFlowGroup = new BoundedConcurrentHashMap<FlowGroup, ADConcurrentHashSet<CallChainSegment>>(
                maxFlowGroupCount, BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED, netVizFlowGroupRegistryString,
                "mapped-callchainsegments-by-flowgroup-limit");
            requestPendingResponse = new BoundedConcurrentHashMap<CallChainSegment, ADConcurrentHashSet<FlowGroupsRegistrationRequest>>(
                maxCallChainSegmentCount, BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED, netVizFlowGroupRegistryString,
                "callchainsegments-pending-response-limit");
            requestsPendingRegistration = new BoundedConcurrentHashMap<CallChainSegment, FlowGroupsRegistrationRequest>(
               maxCallChainSegmentCount, BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED, netVizFlowGroupRegistryString,
               "callchainsegments-pending-registration-limit");
            registeredNetworkLinksByFlowGroup = new BoundedConcurrentHashMap<FlowGroup, ADConcurrentHashSet<long?>>(
                maxFlowGroupCount, BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED, netVizFlowGroupRegistryString, 
                "registered-networklinks-by-flowgroup-limit");
            flowGroupIdByFlowGroup = new BoundedConcurrentHashMap<FlowGroup, ADLong>(maxFlowGroupCount,
                BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED, netVizFlowGroupRegistryString,
                "max-registered-flowgroups-limit");
            // The IP metadata and known DNS maps only warn when over their bound. The flow group
            // and segment maps throw, and the register and update paths log that as a failed
            // registration.
            flowGroupByNetVizIpMetadata = new BoundedConcurrentHashMap<NetVizIPMetadata, ADConcurrentHashSet<FlowGroup>>(
                maxDNSCount, BoundsPolicy.WARN_IF_BOUND_EXCEEDED, netVizFlowGroupRegistryString, "max-dns-limit");
            ipMetadataFilters = new ADConcurrentHashSet<NetVizIPMetadata>();
            ipToDNSMapping = new CacheWrapper<string, string>(maxDNSCount, configRefreshInterval);
            knownIPtoDNSMapping = new BoundedConcurrentHashMap<string, string>(maxDNSCount, BoundsPolicy.WARN_IF_BOUND_EXCEEDED, netVizFlowGroupRegistryString,
                                        "max-dns-limit");

        }

        public virtual BoundedConcurrentHashMap<CallChainSegment, FlowGroupsRegistrationRequest> getRequestPendingRegistration()
        {
            return requestsPendingRegistration;
        }

        public virtual BoundedConcurrentHashMap<CallChainSegment, ADConcurrentHashSet<FlowGroupsRegistrationRequest>> getRequestPendingResponse()
        {
            return requestPendingResponse;
        }

        /// <summary>
        /// For each flow group in the response, its active id is invalidated even when links
        /// remain. The next register or link update puts it back.
        /// </summary>
        private void deleteFlowGroupNetworkLinkMappings(ADMap<FlowGroup, ICollection<long?>> linkIdsByFlowGroup)
        {
            if (linkIdsByFlowGroup != null)
            {
                foreach (var flowGroup in linkIdsByFlowGroup.Keys)
                {
                    ICollection<long?> deletedNetworkLinkIds = linkIdsByFlowGroup.get(flowGroup);
                    ADLong flowGroupId = flowGroupIdByFlowGroup.get(flowGroup);
                    if (flowGroupId != null)
                    {
                        getActiveFlowGroupIdsCache().invalidate(flowGroupId.get());
                    }
                    ADConcurrentHashSet<long?> flowGroupRegisteredLinks = getRegisteredNetworkLinkIds(flowGroup);
                    if (flowGroupRegisteredLinks != null)
                    {
                        //When networkLinkIds for a FlowGroup are deleted, the FlowGroup 
                        //entry must not be removed from the registry as the FlowGroup
                        //may still be active. An empty set of Registered NetworkLinkIds
                        //indicates to the component that maps the registered FlowGroups to
                        //active processes (the NetVizMetadataComponent), that the FlowGroup is mapped to one
                        //or more associated CallChainSegments and should be registered
                        //with the AlviRel Controller for DPI Agents to be able to 
                        //report IPMetadata.

                        foreach (long? deletedLinkId in deletedNetworkLinkIds)
                        {
                            flowGroupRegisteredLinks.remove(deletedLinkId);
                        }
                        if (log.IsDebugEnabled)
                        {
                            log.Debug($"deleteFlowGroupNetworkLinkMappings: Links: {deletedNetworkLinkIds.ToString()} " +
                                      $"deleted for flow group: {flowGroup.ToString()}. Remaining associated links: {flowGroupRegisteredLinks.ToString()}");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The flow group id stored here comes from the response's own flow group key. Link sets
        /// are bounded by maxLinkIdsCount and throw on overflow, which skips that flow group. If
        /// the overflow comes from adding to an existing set, any links added before the exception
        /// stay in the set.
        /// </summary>
        private void updateNetworkLinkByFlowGroupMappings(ADMap<FlowGroup, ICollection<long?>> flowGroupsByNetworkLinkId)
        {
            if (flowGroupsByNetworkLinkId != null)
            {
                foreach (var flowGroup in flowGroupsByNetworkLinkId.Keys)
                {
                    //Fetch existing networklink ids associated with the flow group
                    ADConcurrentHashSet<long?> existingLinkids = getRegisteredNetworkLinkIds(flowGroup);
                    try
                    {
                        //Initialize and create new networklink ids associated for the flow group
                        if (existingLinkids == null)
                        {
                            existingLinkids = new BoundedConcurrentHashSet<long?>(maxLinkIdsCount, BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED,
                                                iNetVizFlowGroupRegistryString, "max-registered-networklinks-limit");
                            registeredNetworkLinksByFlowGroup.put(flowGroup, existingLinkids);
                        }
                        existingLinkids.addAll(flowGroupsByNetworkLinkId.get(flowGroup));
                        if (log.IsDebugEnabled)
                        {
                            log.Debug($"NetViz-Metrics-004 : FlowGroup={flowGroup} Exists in registeredNetworkLinksByFlowGroup map, so Add linkIds={existingLinkids}");
                        }
                        flowGroupIdByFlowGroup.put(flowGroup, new ADLong(flowGroup.getId()));
                        getActiveFlowGroupIdsCache().put(flowGroup.getId(), flowGroup.getId());
                    }
                    catch (Exception e)
                    {
                        log.Warn($"Failed to add registered flowgroup={flowGroup.ToString()} and networkLinkIds={existingLinkids.ToString()} to registry with error message={e.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// Only the listed segments are removed from the mapped set. An emptied set is kept, so the
        /// flow group stays a key of the mapped map.
        /// </summary>
        private void deleteCallChainSegmentByFlowGroupMappings(ADMap<FlowGroup, ICollection<CallChainSegment>> deletedCallChainSegmentsByFlowGroup)
        {
            if (deletedCallChainSegmentsByFlowGroup != null)
            {
                foreach (var flowGroup in deletedCallChainSegmentsByFlowGroup.Keys)
                {
                    if (flowGroupIdByFlowGroup.get(flowGroup) != null)
                    {
                        getActiveFlowGroupIdsCache().invalidate(
                                flowGroupIdByFlowGroup.get(flowGroup).get());
                    }
                    ICollection<CallChainSegment> deletedCallChainSegments = deletedCallChainSegmentsByFlowGroup.get(flowGroup);
                    ADConcurrentHashSet<CallChainSegment> callChainSegments = mappedCallChainSegmentsByFlowGroup.get(flowGroup);
                    if (callChainSegments != null)
                    {
                        callChainSegments.removeAll(deletedCallChainSegments);
                    }
                }
            }
        }

        /// <summary>
        /// Each flow group's segments are copied into a bounded set first. More than
        /// maxCallChainSegmentCount segments throws, and that flow group is skipped whole through
        /// the catch.
        /// </summary>
        private void updateCallChainSegmentByFlowGroupMappings(ADMap<FlowGroup, ICollection<CallChainSegment>> callChainSegmentByFlowGroup)
        {
            if (callChainSegmentByFlowGroup != null)
            {
                foreach (var flowGroup in callChainSegmentByFlowGroup.Keys)
                {
                    try
                    {
                        BoundedConcurrentHashSet<CallChainSegment> processedCallChainSegments = new BoundedConcurrentHashSet<CallChainSegment>(
                                maxCallChainSegmentCount, BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED, iNetVizFlowGroupRegistryString, "processed-callchainsegments-limit");
                        processedCallChainSegments.addAll(callChainSegmentByFlowGroup.get(flowGroup));
                        foreach (CallChainSegment cs in processedCallChainSegments)
                        {
                            //If it is unmapped insert it into unmapped callchain list
                            //and remove the original mapped callchain.
                            if (cs.isUnmapped())
                            {
                                ADConcurrentHashSet<CallChainSegment> existingMappedCS = mappedCallChainSegmentsByFlowGroup.get(flowGroup);
                                //If there are no mapped callchainsegments then the FlowGroup is unmapped.
                                if (existingMappedCS == null || existingMappedCS.isEmpty())
                                {
                                    unmappedCallChainSegmentsByFlowGroup.remove(flowGroup);
                                    unmappedCallChainSegmentsByFlowGroup.put(flowGroup, cs);

                                    //As the callchain segment becomes unmapped from mapped the stale link id registration
                                    //should be cleaned up to confirm the flowgroup to unmapped state based on configuration rules of NVI
                                    ADConcurrentHashSet<long?> linkIds = registeredNetworkLinksByFlowGroup.get(flowGroup);
                                    if (linkIds != null)
                                    {
                                        linkIds.clear();
                                    }
                                }
                            }
                            else
                            {
                                unmappedCallChainSegmentsByFlowGroup.remove(flowGroup);
                                // The mapped set is read in place and put back after the add, so
                                // the stored set is the one that includes cs.
                                ADConcurrentHashSet<CallChainSegment> callchainSegments = mappedCallChainSegmentsByFlowGroup.get(flowGroup);
                                if (callchainSegments == null)
                                {
                                    callchainSegments = new BoundedConcurrentHashSet<CallChainSegment>(maxCallChainSegmentCount,
                                        BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED, iNetVizFlowGroupRegistryString, "mapped-callchainsegments-limit");
                                }
                                callchainSegments.add(cs);
                                this.mappedCallChainSegmentsByFlowGroup.put(flowGroup, callchainSegments);
                                CallChainInterconnect callChainInterconnect = cs.getInterconnect();
                                if (callChainInterconnect.getType().Equals(CallChainInterconnectType.PROXY))
                                {
                                    //Generically extract EntityDefinitions from the CallChainSegment
                                    EntityDefinition srcAppEntity = callChainInterconnect.getCallChain().getSourceEntity();
                                    EntityDefinition destAppEntity = callChainInterconnect.getCallChain().getDestEntity();

                                    //Proxy points always need ipts in the ip-metadata registered with dpi.
                                    //Flowgroup id and app-id for the ip metadata entities can be resolved at the dpi level.

                                    //If the proxy callchainsegment is exit callchainsegment send destip over to the DPI
                                    if (cs.getDirection().Equals(CallChainDirection.EXIT))
                                    {
                                        updateIPMetadataFilters(flowGroup.getDestIP(), srcAppEntity,
                                            flowGroup.getApplicationId(), flowGroup);
                                    }
                                    else
                                    {
                                        //Handle standard proxy config for managed components
                                        updateIPMetadataFilters(flowGroup.getSrcIP(), destAppEntity,
                                            flowGroup.getApplicationId(), flowGroup);

                                    }
                                }
                            }
                        }
                        if (log.IsDebugEnabled)
                        {
                            log.Debug($"NetViz-Metrics-006 : Update callChainSegmentsByFlowGroup with FlowGroup Id={flowGroup.getId()}");
                        }
                    }
                    catch (Exception e)
                    {
                        log.Warn($"Failed to update callChainSegmentsByFlowGroup for flowGroupId={flowGroup.getId()} with error message={e.Message}");
                    }
                }
            }
        }


        /// <summary>
        /// Debugger API that used to print the NetViz domain model.
        /// </summary>
        /// <returns></returns>
        public virtual StringBuilder getDebugInfo()
        {
            StringBuilder stateDump = new StringBuilder(Utilities.lineSeparator).Append("Class Name : ").Append(netVizFlowGroupRegistryString);
            stateDump.Append(Utilities.lineSeparator).Append("nodeId : ").Append(nodeId);
            stateDump.Append(Utilities.lineSeparator).Append("unmappedCallChainSegmentsByFlowGroup : ").Append(unmappedCallChainSegmentsByFlowGroup);
            stateDump.Append(Utilities.lineSeparator).Append("mappedCallChainSegmentsByFlowGroup. : ").Append(mappedCallChainSegmentsByFlowGroup);
            stateDump.Append(Utilities.lineSeparator).Append("requestPendingResponse : ").Append(requestPendingResponse);
            stateDump.Append(Utilities.lineSeparator).Append("requestsPendingRegistration : ").Append(requestsPendingRegistration);
            stateDump.Append(Utilities.lineSeparator).Append("registeredNetworkLinksByFlowGroup : ").Append(registeredNetworkLinksByFlowGroup);
            stateDump.Append(Utilities.lineSeparator).Append("flowGroupIdByFlowGroup : ").Append(flowGroupIdByFlowGroup);
            stateDump.Append(Utilities.lineSeparator).Append("ipMetadataFilters: ").Append(ipMetadataFilters);
            // Reading the active cache here creates it if it does not exist yet.
            stateDump.Append(Utilities.lineSeparator).Append("activeFlowGroups :  ").Append(getActiveFlowGroupIdsCache().ToString()).Append("at time : ").Append(ClockUtils.getCurrentTime());
            stateDump.Append(Utilities.lineSeparator).Append("Ending State Dump for ").Append(netVizFlowGroupRegistryString);
            return stateDump;
        }

        /// <summary>
        /// For Unit Testing purposes
        /// </summary>
        /// <returns></returns>
        public virtual BoundedConcurrentHashMap<FlowGroup, ADConcurrentHashSet<long?>> getRegisteredNetworkLinksByFlowGroup()
        {
            return registeredNetworkLinksByFlowGroup;
        }
    }
}
