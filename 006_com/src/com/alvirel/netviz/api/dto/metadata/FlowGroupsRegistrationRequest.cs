/*
 * Carries a request to register a set of flow groups against one call chain segment for a given
 * node id, with a flag that marks it as an unmapping request. Both argument constructors and the
 * matching setters require the segment and the set; the empty constructor leaves them null.
 * Equality and hashing cover all four fields and defer to the segment's and the set's own Equals
 * and GetHashCode.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.netviz.api.dto.metadata
{
    public class FlowGroupsRegistrationRequest : RalbevelSerializable, Serializable

    {
        private const long serialVersionUID = 1L;
        /// <summary>
        /// The fields are protected internal, so subclasses and code in the same assembly can
        /// assign them directly without the setters' null checks.
        /// </summary>
        protected internal CallChainSegment callChainSegment;
        /// <summary>
        /// Holds the caller's set itself, not a copy; adding or removing groups later changes this
        /// request, including its hash code.
        /// </summary>
        protected internal ADConcurrentHashSet<FlowGroup> flowGroups;
        protected internal long nodeId;
        protected internal bool unmappingRequest;

        /// <summary>
        /// unmappingRequest stays false with this constructor; use the four-argument one or
        /// setUnmappingRequest to mark an unmapping.
        /// </summary>
        public FlowGroupsRegistrationRequest(CallChainSegment callChainSegment, ADConcurrentHashSet<FlowGroup> flowGroups, long nodeId)
        {
            if (callChainSegment == null)
                throw new System.NullReferenceException("callChainSegment");
            if (flowGroups == null)
                throw new System.NullReferenceException("flowGroups");
            this.callChainSegment = callChainSegment;
            this.flowGroups = flowGroups;
            this.nodeId = nodeId;
        }

        public virtual CallChainSegment getCallChainSegment()
        {
            return this.callChainSegment;
        }

        public virtual ADConcurrentHashSet<FlowGroup> getFlowGroups()
        {
            return this.flowGroups;
        }

        public virtual long getNodeId()
        {
            return this.nodeId;
        }

        public virtual bool isUnmappingRequest()
        {
            return this.unmappingRequest;
        }

        /// <summary>
        /// Both reference setters throw NullReferenceException on null and keep the old value in
        /// that case.
        /// </summary>
        public virtual void setCallChainSegment(CallChainSegment callChainSegment)
        {
            if (callChainSegment == null)
                throw new System.NullReferenceException("callChainSegment");
            this.callChainSegment = callChainSegment;
        }

        public virtual void setFlowGroups(ADConcurrentHashSet<FlowGroup> flowGroups)
        {
            if (flowGroups == null)
                throw new System.NullReferenceException("flowGroups");
            this.flowGroups = flowGroups;
        }

        public virtual void setNodeId(long nodeId)
        {
            this.nodeId = nodeId;
        }

        public virtual void setUnmappingRequest(bool unmappingRequest)
        {
            this.unmappingRequest = unmappingRequest;
        }

        /// <summary>
        /// Compares segment, flow-group set, node id and the unmapping flag. The segment comparison
        /// itself ignores the segment's id and timestamps.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o == this) return true;
            if (!(o is FlowGroupsRegistrationRequest)) return false;
            FlowGroupsRegistrationRequest other = (FlowGroupsRegistrationRequest)o;
            // Lets the other object refuse this one, keeping Equals symmetric when a subclass
            // narrows canEqual.
            if (!other.canEqual(this)) return false;
            object thisCallChainSegment = this.getCallChainSegment();
            object otherCallChainSegment = other.getCallChainSegment();
            if (thisCallChainSegment == null ? otherCallChainSegment != null : !thisCallChainSegment.Equals(otherCallChainSegment)) return false;
            object thisFlowGroups = this.getFlowGroups();
            object otherFlowGroups = other.getFlowGroups();
            if (thisFlowGroups == null ? otherFlowGroups != null : !thisFlowGroups.Equals(otherFlowGroups)) return false;
            if (this.getNodeId() != other.getNodeId()) return false;
            if (this.isUnmappingRequest() != other.isUnmappingRequest()) return false;
            return true;
        }

        protected internal virtual bool canEqual(object other)
        {
            return other is FlowGroupsRegistrationRequest;
        }

        /// <summary>
        /// Hashes the same four fields as Equals with multiplier 59. The flag adds 79 when true and
        /// 97 when false, so the same request with the flag flipped hashes differently.
        /// </summary>
        public override int GetHashCode()
        {
            int PRIME = 59;
            int result = 1;
            object callChainSegmentValue = this.getCallChainSegment();
            result = result * PRIME + (callChainSegmentValue == null ? 0 : callChainSegmentValue.GetHashCode());
            object flowGroupsValue = this.getFlowGroups();
            result = result * PRIME + (flowGroupsValue == null ? 0 : flowGroupsValue.GetHashCode());
            long nodeIdValue = this.getNodeId();
            // Node id 0 adds 0 here, and so does any id whose two 32-bit halves are equal, such as
            // -1.
            result = result * PRIME + (int)((long)((ulong)nodeIdValue >> 32) ^ nodeIdValue);
            result = result * PRIME + (this.isUnmappingRequest() ? 79 : 97);
            return result;
        }

        public override string ToString()
        {
            return "FlowGroupsRegistrationRequest(callChainSegment=" + this.getCallChainSegment() + ", flowGroups=" + this.getFlowGroups() + ", nodeId=" + this.getNodeId() + ", isUnmappingRequest=" + this.isUnmappingRequest() + ")";
        }

        /// <summary>
        /// Leaves segment and set null; Equals, GetHashCode and ToString then take their null
        /// branches.
        /// </summary>
        public FlowGroupsRegistrationRequest()
        {
        }

        /// <summary>
        /// Same checks as the three-argument constructor, plus the unmapping flag.
        /// </summary>
        public FlowGroupsRegistrationRequest(CallChainSegment callChainSegment, ADConcurrentHashSet<FlowGroup> flowGroups, long nodeId, bool unmappingRequest)
        {
            if (callChainSegment == null)
                throw new System.NullReferenceException("callChainSegment");
            if (flowGroups == null)
                throw new System.NullReferenceException("flowGroups");
            this.callChainSegment = callChainSegment;
            this.flowGroups = flowGroups;
            this.nodeId = nodeId;
            this.unmappingRequest = unmappingRequest;
        }
    }
}
