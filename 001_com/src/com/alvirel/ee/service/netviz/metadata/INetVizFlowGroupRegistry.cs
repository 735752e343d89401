using System.Collections.Generic;
using com.alvirel.ee.service.netviz.dto;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.version;
using com.alvirel.netviz.api.dto.metadata;

namespace com.alvirel.ee.service.netviz.metadata
{
    public interface INetVizFlowGroupRegistry
    {

        /// <summary>
        /// Call chain segments recorded for the flow group.
        /// </summary>
        ICollection<CallChainSegment> getCallChainSegments(FlowGroup flowGroup);

        /// <summary>
        /// Thread-safe set of network link ids registered for the flow group.
        /// </summary>
        ADConcurrentHashSet<long?> getRegisteredNetworkLinkIds(FlowGroup flowGroup);

        /// <summary>
        /// Nullable, so a null result is possible for an unregistered flow group.
        /// </summary>
        long? getflowGroupIdByFlowGroup(FlowGroup flowGroup);

        /// <summary>
        /// Upper limit on the number of flow groups kept.
        /// </summary>
        int getMaxFlowGroupCount();

        void register(FlowGroup flowGroupTuple, CallChainSegment callChainSegment);

        /// <summary>
        /// Nullable bool, so the result may be true, false or null.
        /// </summary>
        bool? updateIPToDNSMapping(string ip, string DNSName);

        /// <summary>
        /// getDNSName and getDNSNameFromCache are separate lookups by IP; the second reads only the
        /// cache.
        /// </summary>
        string getDNSName(string ip);

        string getDNSNameFromCache(string ip);

        void removeDNSFromCache(string ip);

        /// <summary>
        /// Removes state for a flow group that crosses applications.
        /// </summary>
        void cleanCrossAppFlowGroup(FlowGroup flowGroup);

        /// <summary>
        /// Applies the controller's reply to pending registrations.
        /// </summary>
        void processRegistrationResponse(FlowGroupsRegistrationResponse registrationResponse);

        void processDeletedFlowGroupIds(ICollection<long?> deletedFlowGroupIds);

        /// <summary>
        /// Flow group ids currently active.
        /// </summary>
        ICollection<long?> getActiveFlowGroups();

        /// <summary>
        /// When called, it will empty completely the pendingRegistrationRequests collection and return a copy of it.
        /// </summary>
        ADConcurrentHashSet<FlowGroupsRegistrationRequest> drainPendingRegistrationRequests();

        /// <summary>
        /// isFlowgroupMapped and isAppFlowGroup are separate checks on a flow group.
        /// </summary>
        bool isFlowgroupMapped(FlowGroup flowGroup);

        bool isAppFlowGroup(FlowGroup flowGroup);

        /// <summary>
        /// Thread-safe set of IP metadata used as a filter.
        /// </summary>
        ADConcurrentHashSet<NetVizIPMetadata> getIPMetadataFilter();

        NetVizMetadataConfiguration getMetadataConfiguration();

        void cleanMetadataConfiguration();

        /// <summary>
        /// All flow groups received so far.
        /// </summary>
        ICollection<FlowGroup> getTotalFlowGroupsReceived();

        /// <param name="controllerVersion"> the controller version supported by netviz for core features </param>
        void setSupportedControllerVersion(string controllerVersion);

        /// <returns> the controller version supported by netviz for core features </returns>
        ControllerVersion getSupportedControllerVersion();
    }
}
