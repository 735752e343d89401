/*
 * Groups the metadata in one response: a concurrent set of IP metadata entries, call chain
 * segments grouped per FlowGroup, and a modification timestamp. Each getter returns the stored
 * collection itself, so a caller that adds to it changes this response in place.
 */
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.netviz.api.dto.metadata;

namespace com.alvirel.ee.service.netviz.dto

{

	public class NetVizMetadataResponse
	{
		private ADConcurrentHashSet<NetVizIPMetadata> ipMetadataCollection;
		private ADMap<FlowGroup, ADConcurrentHashSet<CallChainSegment>> callchainSegmentsByFlowGroup;
		/// <summary>
		/// Stays 0 until setMetadataModifiedDate is called.
		/// </summary>
		private long metadataModifiedDate;

		public virtual ADConcurrentHashSet<NetVizIPMetadata> getIpMetadataCollection()
		{
			return ipMetadataCollection;
		}

		public virtual void setIpMetadataCollection(ADConcurrentHashSet<NetVizIPMetadata> ipMetadataCollection)
		{
			this.ipMetadataCollection = ipMetadataCollection;
		}

		public virtual ADMap<FlowGroup, ADConcurrentHashSet<CallChainSegment>> getCallchainSegmentsByFlowGroup()
		{
			return callchainSegmentsByFlowGroup;
		}

		public virtual void setCallchainSegmentsByFlowGroup(ADMap<FlowGroup, ADConcurrentHashSet<CallChainSegment>> callchainSegmentsByFlowGroup)
		{
			this.callchainSegmentsByFlowGroup = callchainSegmentsByFlowGroup;
		}

		public virtual long getMetadataModifiedDate()
		{
			return metadataModifiedDate;
		}

		public virtual void setMetadataModifiedDate(long metadataModifiedDate)
		{
			this.metadataModifiedDate = metadataModifiedDate;
		}


	}
}
