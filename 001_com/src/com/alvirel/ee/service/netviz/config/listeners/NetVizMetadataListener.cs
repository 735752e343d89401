/*
 * Adds IP metadata and call chain segment data to each periodic configuration request sent to the
 * controller. When the controller version is supported and there is an IP filter or a pending
 * metadata configuration, it calls the network agent with the stored last-modified timestamp. It
 * then attaches the returned IP metadata, with DNS names filled in, registers the returned
 * segments for known flow groups and stores the new timestamp. Filter entries the agent left
 * unanswered are still sent when a DNS name is cached for them. processConfigResponse resets the
 * timestamp to 0 on registration or agent info requests.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using AlviRel.Log;

using com.alvirel.ee.rest.controller.request.spi.controller;
using com.alvirel.ee.service.netviz.config.channel;
using com.alvirel.ee.service.netviz.constants;
using com.alvirel.ee.service.netviz.logging;
using com.alvirel.ee.service.netviz.metadata;
using com.alvirel.ee.service.netviz.service;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.system;
using com.alvirel.netviz.api.dto.metadata;
using com.alvirel.ee.service.netviz.dto;
using System.Linq;

namespace com.alvirel.ee.service.netviz.config.listeners
{

    public class NetVizMetadataListener : INetVizConfigRefreshListener
    {
        private static readonly ILogger log = new LazyLogger(LogUtils.LOG_CONTEXT + nameof(NetVizMetadataListener));
        private INetVizCollectorService netVizService;
        private readonly String appNodePid = SystemUtils.getVMPID(log);
        /// <summary>
        /// Sent with each metadata call. It is replaced from each response and reset to 0 by
        /// processConfigResponse.
        /// </summary>
        private long ipMetadataLastModifiedDate = 0;
        private INetVizFlowGroupRegistry flowGroupRegistry;
        /// <summary>
        /// 0 means the id has not been read yet, as used by getComponentId and getAppId.
        /// </summary>
        private long componentId = 0;
        private long appId = 0;

        public NetVizMetadataListener(INetVizCollectorService netVizService)
        {
            this.netVizService = netVizService;
            this.flowGroupRegistry = netVizService.getFlowGroupRegistry();
        }
        /// <summary>
        /// Update the registration request with metadata items. This method is called every Config refresh interval
        /// </summary>
        /// <param name="netVizRequest"></param>
        public virtual void updateConfigRequest(INetVizControllerConfigurationRequest netVizRequest)
        {
            if (!netVizService.supportsControllerVersion(flowGroupRegistry.getSupportedControllerVersion()))
            {
                log.Debug("NetViz: Sending ip metadata is not supported with current controller version");
                return;
            }
            ADConcurrentHashSet<NetVizIPMetadata> ipMetadataFilter = flowGroupRegistry.getIPMetadataFilter();
            NetVizMetadataConfiguration configuration = flowGroupRegistry.getMetadataConfiguration();
            // Either a non-empty filter or a pending configuration is enough to call the agent,
            // and with neither the request is left unchanged.
            if ((ipMetadataFilter is object && ipMetadataFilter.Count > 0) || configuration is object)
            {
                NetVizMetadataResponse response = netVizService.getAsyncNetworkAgentRequest().configureMetadata(ipMetadataLastModifiedDate, appNodePid, configuration, ipMetadataFilter, getComponentId(), getAppId());
                // Cleared as soon as the call returns, whether or not a response came back, so the
                // same configuration is not sent on the next refresh unless it is set again.
                flowGroupRegistry.cleanMetadataConfiguration();
                if (response is object)
                {
                    ADConcurrentHashSet<NetVizIPMetadata> ipMetadataCollection = response.getIpMetadataCollection();
                    if (ipMetadataCollection is object && ipMetadataCollection.Count > 0)
                    {
                        // Each answered entry gets a DNS name when the registry knows one and is
                        // removed from the filter, which leaves only unanswered entries for the
                        // fallback step below.
                        netVizRequest.setIPMetadataRegistrationRequests(ipMetadataCollection);
                        foreach (NetVizIPMetadata netVizIPMetadata in ipMetadataCollection)
                        {
                            String dnsName = flowGroupRegistry.getDNSName(netVizIPMetadata.getIp());
                            if (dnsName is object)
                            {
                                netVizIPMetadata.setFqdn(dnsName);
                            }
                            ipMetadataFilter.remove(netVizIPMetadata);
                        }
                        if (log.IsDebugEnabled)
                            log.Debug($"NetViz: sending IP Metadata [{response.ToString()}] to controller");
                    }

                    ICollection<FlowGroup> currentFlowGroupSet = flowGroupRegistry.getTotalFlowGroupsReceived();
                    ADMap<FlowGroup, ADConcurrentHashSet<CallChainSegment>> callchainSegmentsByFlowGroup = response.getCallchainSegmentsByFlowGroup();
                    if (callchainSegmentsByFlowGroup is object && callchainSegmentsByFlowGroup.Count > 0)
                    {
                        foreach (FlowGroup flowGroup in callchainSegmentsByFlowGroup.Keys)
                        {
                            // Segments for flow groups that are not in the registry's received set
                            // are skipped, not registered.
                            if (GenericsExtensionMethods.contains(currentFlowGroupSet, flowGroup))
                            {
                                foreach (CallChainSegment callChainSegment in callchainSegmentsByFlowGroup.get(flowGroup))
                                {
                                    flowGroupRegistry.register(flowGroup, callChainSegment);
                                }
                            }
                        }
                        if (log.IsDebugEnabled)
                            log.Debug($"NetViz: Processing DPI response [{response.ToString()}]");
                    }
                    // Updated only when a response arrives, so a null response keeps the old
                    // timestamp for the next call.
                    ipMetadataLastModifiedDate = response.getMetadataModifiedDate();
                }
                //Add filters that didn't get any responses in this round. This is to avoid unnecessary metadata request in the next interval
                if (ipMetadataFilter is object && ipMetadataFilter.Count > 0)
                {
                    ADConcurrentHashSet<NetVizIPMetadata> collection = new ADConcurrentHashSet<NetVizIPMetadata>();
                    // Only entries with a cached DNS name are added, each as a new object that
                    // carries that name as its fqdn, and entries without one are not sent.
                    foreach (NetVizIPMetadata metadata in ipMetadataFilter)
                    {
                        String cachedDns = flowGroupRegistry.getDNSNameFromCache(metadata.getIp());
                        if (cachedDns is object)
                        {
                            collection.add(new NetVizIPMetadata(metadata.getId(), metadata.getIp(), cachedDns, metadata.getProperties(), metadata.getEntity(), metadata.getCreatedOn(), metadata.getModifiedOn(), metadata.getApplicationId()));
                        }
                    }
                    ICollection<NetVizIPMetadata> currentCollection = netVizRequest.getIPMetadataRegistrationRequests();
                    // If the request has no list yet, the new set is attached only when it has
                    // entries. Otherwise the two are merged into the new set, so 2 entries from
                    // the response plus 1 cached entry give up to 3.
                    if (currentCollection is null)
                    {
                        if (collection.Count > 0)
                        {
                            netVizRequest.setIPMetadataRegistrationRequests(collection);
                        }
                    }
                    else
                    {
                        collection.addAll(currentCollection);
                        netVizRequest.setIPMetadataRegistrationRequests(collection);
                    }
                }
            }
        }

        /// <summary>
        /// Process the network agent registration response and update the local state.
        /// </summary>
        /// <param name="response"></param>
        public virtual void processConfigResponse(INetVizControllerConfigurationRequest response)
        {
            // Reset lastmodified timestamp for metadata so that we can start sending them over until we succeed
            if (response.isRegistrationRequired() || response.isAgentInfoRequest())
            {
                ipMetadataLastModifiedDate = 0;
            }

        }

        private long getComponentId()
        {
            // Cached after the first non-zero read, so a channel that still returns 0 is queried
            // again on the next call.
            if (componentId == 0)
            {
                componentId = netVizService.getTxMonitor().getConfigChannel().getComponentID();
            }
            return componentId;
        }

        private long getAppId()
        {
            String id = netVizService.getTxMonitor().getConfigChannel().getApplicationID();
            // The id string is fetched on every call but parsed only while appId is 0. A
            // FormatException is logged and leaves appId at 0, so parsing is tried again the next
            // time.
            if (appId == 0 && id is object && id.Length > 0)
            {
                try
                {
                    appId = Convert.ToInt64(id);
                }
                catch (System.FormatException e)
                {
                    log.Warn(e, "NetViz: Failed to get application Id from configuration channel");
                }
            }
            return appId;
        }
    }
}
