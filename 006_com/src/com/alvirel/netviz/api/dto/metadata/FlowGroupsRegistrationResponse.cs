/*
 * Returns the outcome of a flow-group registration as five collections: network links per flow
 * group, the call chain segments involved, segments per flow group, and deleted flow-group-to-link
 * and flow-group-to-segment mappings. No field is checked for null, so any of them may be absent
 * after the empty constructor or a null argument. Equals and GetHashCode defer to each
 * collection's own Equals and GetHashCode and treat two null fields as equal. ToString joins each
 * collection's own text.
 */
using System;
using System.Collections.Generic;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.netviz.api.dto.metadata
{
    public class FlowGroupsRegistrationResponse : RalbevelSerializable, Serializable

    {
        private const long serialVersionUID = 1L;
        /// <summary>
        /// Keys are FlowGroup objects, whose Equals and GetHashCode ignore id and timestamps; each
        /// key maps to a collection of nullable longs.
        /// </summary>
        private ADMap<FlowGroup, ICollection<long?>> networkLinksByFlowGroup;
        /// <summary>
        /// The elements compare by interconnect, direction, application id and unmapped flag, not
        /// by id.
        /// </summary>
        private ICollection<CallChainSegment> callChainSegments;
        private ADMap<FlowGroup, ICollection<CallChainSegment>> callChainSegmentsByFlowGroup;
        /// <summary>
        /// Same key and value types as networkLinksByFlowGroup; kept as a separate field and
        /// compared on its own in Equals.
        /// </summary>
        private ADMap<FlowGroup, ICollection<long?>> deletedFlowGroupNetworkLinkMappings;
        /// <summary>
        /// Same types as callChainSegmentsByFlowGroup, again kept and compared separately.
        /// </summary>
        private ADMap<FlowGroup, ICollection<CallChainSegment>> deletedFlowGroupCallChainSegmentMappings;

        public FlowGroupsRegistrationResponse()
        {
        }

        /// <summary>
        /// Stores the five references as given, with no checks and no copies, so later changes the
        /// caller makes to these collections show through the getters.
        /// </summary>
        public FlowGroupsRegistrationResponse(ADMap<FlowGroup, ICollection<long?>> networkLinksByFlowGroup, ICollection<CallChainSegment> callChainSegments, ADMap<FlowGroup, ICollection<CallChainSegment>> callChainSegmentsByFlowGroup, ADMap<FlowGroup, ICollection<long?>> deletedFlowGroupNetworkLinkMappings, ADMap<FlowGroup, ICollection<CallChainSegment>> deletedFlowGroupCallChainSegmentMappings)
        {
            this.networkLinksByFlowGroup = networkLinksByFlowGroup;
            this.callChainSegments = callChainSegments;
            this.callChainSegmentsByFlowGroup = callChainSegmentsByFlowGroup;
            this.deletedFlowGroupNetworkLinkMappings = deletedFlowGroupNetworkLinkMappings;
            this.deletedFlowGroupCallChainSegmentMappings = deletedFlowGroupCallChainSegmentMappings;
        }

        public virtual ADMap<FlowGroup, ICollection<long?>> getNetworkLinksByFlowGroup()
        {
            return this.networkLinksByFlowGroup;
        }

        public virtual ICollection<CallChainSegment> getCallChainSegments()
        {
            return this.callChainSegments;
        }

        public virtual ADMap<FlowGroup, ICollection<CallChainSegment>> getCallChainSegmentsByFlowGroup()
        {
            return this.callChainSegmentsByFlowGroup;
        }

        public virtual ADMap<FlowGroup, ICollection<long?>> getDeletedFlowGroupNetworkLinkMappings()
        {
            return this.deletedFlowGroupNetworkLinkMappings;
        }

        public virtual ADMap<FlowGroup, ICollection<CallChainSegment>> getDeletedFlowGroupCallChainSegmentMappings()
        {
            return this.deletedFlowGroupCallChainSegmentMappings;
        }

        /// <summary>
        /// Each setter replaces the reference outright and accepts null.
        /// </summary>
        public virtual void setNetworkLinksByFlowGroup(ADMap<FlowGroup, ICollection<long?>> networkLinksByFlowGroup)
        {
            this.networkLinksByFlowGroup = networkLinksByFlowGroup;
        }

        public virtual void setCallChainSegments(ICollection<CallChainSegment> callChainSegments)
        {
            this.callChainSegments = callChainSegments;
        }

        public virtual void setCallChainSegmentsByFlowGroup(ADMap<FlowGroup, ICollection<CallChainSegment>> callChainSegmentsByFlowGroup)
        {
            this.callChainSegmentsByFlowGroup = callChainSegmentsByFlowGroup;
        }

        public virtual void setDeletedFlowGroupNetworkLinkMappings(ADMap<FlowGroup, ICollection<long?>> deletedFlowGroupNetworkLinkMappings)
        {
            this.deletedFlowGroupNetworkLinkMappings = deletedFlowGroupNetworkLinkMappings;
        }

        public virtual void setDeletedFlowGroupCallChainSegmentMappings(ADMap<FlowGroup, ICollection<CallChainSegment>> deletedFlowGroupCallChainSegmentMappings)
        {
            this.deletedFlowGroupCallChainSegmentMappings = deletedFlowGroupCallChainSegmentMappings;
        }

        /// <summary>
        /// Compares the five fields in declaration order and returns false at the first mismatch.
        /// Whether two collections with the same entries are equal depends on their own Equals.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o == this) return true;
            if (!(o is FlowGroupsRegistrationResponse)) return false;
            FlowGroupsRegistrationResponse other = (FlowGroupsRegistrationResponse)o;
            // Lets the other object refuse this one, keeping Equals symmetric when a subclass
            // narrows canEqual.
            if (!other.canEqual(this)) return false;
            object thisNetworkLinksByFlowGroup = this.getNetworkLinksByFlowGroup();
            object otherNetworkLinksByFlowGroup = other.getNetworkLinksByFlowGroup();
            if (thisNetworkLinksByFlowGroup == null ? otherNetworkLinksByFlowGroup != null : !thisNetworkLinksByFlowGroup.Equals(otherNetworkLinksByFlowGroup)) return false;
            object thisCallChainSegments = this.getCallChainSegments();
            object otherCallChainSegments = other.getCallChainSegments();
            if (thisCallChainSegments == null ? otherCallChainSegments != null : !thisCallChainSegments.Equals(otherCallChainSegments)) return false;
            object thisCallChainSegmentsByFlowGroup = this.getCallChainSegmentsByFlowGroup();
            object otherCallChainSegmentsByFlowGroup = other.getCallChainSegmentsByFlowGroup();
            if (thisCallChainSegmentsByFlowGroup == null ? otherCallChainSegmentsByFlowGroup != null : !thisCallChainSegmentsByFlowGroup.Equals(otherCallChainSegmentsByFlowGroup)) return false;
            object thisDeletedFlowGroupNetworkLinkMappings = this.getDeletedFlowGroupNetworkLinkMappings();
            object otherDeletedFlowGroupNetworkLinkMappings = other.getDeletedFlowGroupNetworkLinkMappings();
            if (thisDeletedFlowGroupNetworkLinkMappings == null ? otherDeletedFlowGroupNetworkLinkMappings != null : !thisDeletedFlowGroupNetworkLinkMappings.Equals(otherDeletedFlowGroupNetworkLinkMappings)) return false;
            object thisDeletedFlowGroupCallChainSegmentMappings = this.getDeletedFlowGroupCallChainSegmentMappings();
            object otherDeletedFlowGroupCallChainSegmentMappings = other.getDeletedFlowGroupCallChainSegmentMappings();
            if (thisDeletedFlowGroupCallChainSegmentMappings == null ? otherDeletedFlowGroupCallChainSegmentMappings != null : !thisDeletedFlowGroupCallChainSegmentMappings.Equals(otherDeletedFlowGroupCallChainSegmentMappings)) return false;
            return true;
        }

        protected internal virtual bool canEqual(object other)
        {
            return other is FlowGroupsRegistrationResponse;
        }

        /// <summary>
        /// Each field adds its own hash, or 0 when null, after the running result is multiplied by
        /// 59. With all five fields null the result is 59 to the fifth power, 714924299.
        /// </summary>
        public override int GetHashCode()
        {
            int PRIME = 59;
            int result = 1;
            object networkLinksByFlowGroupValue = this.getNetworkLinksByFlowGroup();
            result = result * PRIME + (networkLinksByFlowGroupValue == null ? 0 : networkLinksByFlowGroupValue.GetHashCode());
            object callChainSegmentsValue = this.getCallChainSegments();
            result = result * PRIME + (callChainSegmentsValue == null ? 0 : callChainSegmentsValue.GetHashCode());
            object callChainSegmentsByFlowGroupValue = this.getCallChainSegmentsByFlowGroup();
            result = result * PRIME + (callChainSegmentsByFlowGroupValue == null ? 0 : callChainSegmentsByFlowGroupValue.GetHashCode());
            object deletedFlowGroupNetworkLinkMappingsValue = this.getDeletedFlowGroupNetworkLinkMappings();
            result = result * PRIME + (deletedFlowGroupNetworkLinkMappingsValue == null ? 0 : deletedFlowGroupNetworkLinkMappingsValue.GetHashCode());
            object deletedFlowGroupCallChainSegmentMappingsValue = this.getDeletedFlowGroupCallChainSegmentMappings();
            result = result * PRIME + (deletedFlowGroupCallChainSegmentMappingsValue == null ? 0 : deletedFlowGroupCallChainSegmentMappingsValue.GetHashCode());
            return result;
        }

        /// <summary>
        /// Prints each collection through its own ToString; a null field shows as empty text,
        /// because string concatenation treats null as an empty string.
        /// </summary>
        public override string ToString()
        {
            return "FlowGroupsRegistrationResponse(networkLinksByFlowGroup=" + this.getNetworkLinksByFlowGroup() + ", callChainSegments=" + this.getCallChainSegments() + ", callChainSegmentsByFlowGroup=" + this.getCallChainSegmentsByFlowGroup() + ", deletedFlowGroupNetworkLinkMappings=" + this.getDeletedFlowGroupNetworkLinkMappings() + ", deletedFlowGroupCallChainSegmentMappings=" + this.getDeletedFlowGroupCallChainSegmentMappings() + ")";
        }
    }
}
