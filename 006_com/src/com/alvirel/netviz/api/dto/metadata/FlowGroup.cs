/*
 * Describes a group of network flows by source address, destination address, destination port and
 * protocol string, tied to an application id, with an optional type, an id defaulting to -1 and
 * creation and modification stamps. The three-string and full constructors reject null addresses
 * or protocol; the five-argument and empty ones do no checks. displayString builds a compact
 * label. Equals and GetHashCode treat two groups as the same when addresses, port, protocol, type
 * and application id match, whatever their id or timestamps.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.netviz.api.dto.metadata
{
    public class FlowGroup : com.alvirel.ee.controller.api.dto.RalbevelSerializable, Serializable
    {
        private const long serialVersionUID = 1L;
        private long id = -1;
        private string srcIP;
        private string destIP;
        private long destPort;
        private string protocol;
        /// <summary>
        /// Nullable, so "no type set" is its own value and differs from every FlowGroupType in
        /// Equals and GetHashCode.
        /// </summary>
        private System.Nullable<FlowGroupType> flowGroupType;
        private long createdOn;
        private long modifiedOn;
        private long applicationId;

        /// <summary>
        /// Stores the values as given with no null checks; id stays -1 and flowGroupType stays
        /// unset.
        /// </summary>
        public FlowGroup(string srcIP, string destIP, long destPort, string protocol, long applicationId)
        {
            this.srcIP = srcIP;
            this.destIP = destIP;
            this.destPort = destPort;
            this.protocol = protocol;
            this.applicationId = applicationId;
        }

        /// <summary>
        /// Only the protocol string "6" is shown as "TCP"; any other protocol text prints
        /// unchanged. For example, srcIP "a", destIP "b", port 443 and protocol "6" give
        /// "src-a;dst-b;dport-443;proto-TCP".
        /// </summary>
        public virtual string displayString()
        {
            string protoStr = this.getProtocol();
            // Calls Equals on the protocol string, so protocol must be set before this runs.
            if (protoStr.Equals("6")) protoStr = "TCP";
            return System.String.Format("src-{0};dst-{1};dport-{2};proto-{3}", new object[] { this.getSrcIP(), this.getDestIP(), Convert.ToString(this.getDestPort()), protoStr });
        }

        public virtual long getId()
        {
            return this.id;
        }

        public virtual string getSrcIP()
        {
            return this.srcIP;
        }

        public virtual string getDestIP()
        {
            return this.destIP;
        }

        public virtual long getDestPort()
        {
            return this.destPort;
        }

        public virtual string getProtocol()
        {
            return this.protocol;
        }

        public virtual System.Nullable<FlowGroupType> getFlowGroupType()
        {
            return this.flowGroupType;
        }

        public virtual long getCreatedOn()
        {
            return this.createdOn;
        }

        public virtual long getModifiedOn()
        {
            return this.modifiedOn;
        }

        public virtual long getApplicationId()
        {
            return this.applicationId;
        }

        public virtual void setId(long id)
        {
            this.id = id;
        }

        /// <summary>
        /// The three string setters reject null with NullReferenceException; port, type, timestamps
        /// and application id accept any value.
        /// </summary>
        public virtual void setSrcIP(string srcIP)
        {
            if (srcIP == null)
                throw new System.NullReferenceException("srcIP");
            this.srcIP = srcIP;
        }

        public virtual void setDestIP(string destIP)
        {
            if (destIP == null)
                throw new System.NullReferenceException("destIP");
            this.destIP = destIP;
        }

        public virtual void setDestPort(long destPort)
        {
            this.destPort = destPort;
        }

        public virtual void setProtocol(string protocol)
        {
            if (protocol == null)
                throw new System.NullReferenceException("protocol");
            this.protocol = protocol;
        }

        public virtual void setFlowGroupType(System.Nullable<FlowGroupType> flowGroupType)
        {
            this.flowGroupType = flowGroupType;
        }

        public virtual void setCreatedOn(long createdOn)
        {
            this.createdOn = createdOn;
        }

        public virtual void setModifiedOn(long modifiedOn)
        {
            this.modifiedOn = modifiedOn;
        }

        public virtual void setApplicationId(long applicationId)
        {
            this.applicationId = applicationId;
        }

        /// <summary>
        /// Compares srcIP, destIP, destPort, protocol, flowGroupType and applicationId and leaves
        /// out id, createdOn and modifiedOn. A stored group and a new one built from the same flow
        /// values are therefore equal.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o == this) return true;
            if (!(o is FlowGroup)) return false;
            FlowGroup other = (FlowGroup)o;
            // Lets the other object refuse this one, keeping Equals symmetric when a subclass
            // narrows canEqual.
            if (!other.canEqual(this)) return false;
            object thisSrcIP = this.getSrcIP();
            object otherSrcIP = other.getSrcIP();
            if (thisSrcIP == null ? otherSrcIP != null : !thisSrcIP.Equals(otherSrcIP)) return false;
            object thisDestIP = this.getDestIP();
            object otherDestIP = other.getDestIP();
            if (thisDestIP == null ? otherDestIP != null : !thisDestIP.Equals(otherDestIP)) return false;
            if (this.getDestPort() != other.getDestPort()) return false;
            object thisProtocol = this.getProtocol();
            object otherProtocol = other.getProtocol();
            if (thisProtocol == null ? otherProtocol != null : !thisProtocol.Equals(otherProtocol)) return false;
            // Assigning the nullable to object boxes it to null when no type is set, so the null
            // branch below covers an unset type.
            object thisFlowGroupType = this.getFlowGroupType();
            object otherFlowGroupType = other.getFlowGroupType();
            if (thisFlowGroupType == null ? otherFlowGroupType != null : !thisFlowGroupType.Equals(otherFlowGroupType)) return false;
            if (this.getApplicationId() != other.getApplicationId()) return false;
            return true;
        }

        protected internal virtual bool canEqual(object other)
        {
            return other is FlowGroup;
        }

        /// <summary>
        /// Uses the same six fields as Equals with multiplier 59, so equal groups hash the same.
        /// Calling any of these setters changes the hash of an instance already held in a hashed
        /// collection.
        /// </summary>
        public override int GetHashCode()
        {
            int PRIME = 59;
            int result = 1;
            object srcIPValue = this.getSrcIP();
            result = result * PRIME + (srcIPValue == null ? 0 : srcIPValue.GetHashCode());
            object destIPValue = this.getDestIP();
            result = result * PRIME + (destIPValue == null ? 0 : destIPValue.GetHashCode());
            long destPortValue = this.getDestPort();
            // Folds the 64-bit port into 32 bits by XOR of its halves; port 443 has a zero high
            // half and adds 443 unchanged.
            result = result * PRIME + (int)((long)((ulong)destPortValue >> 32) ^ destPortValue);
            object protocolValue = this.getProtocol();
            result = result * PRIME + (protocolValue == null ? 0 : protocolValue.GetHashCode());
            object flowGroupTypeValue = this.getFlowGroupType();
            result = result * PRIME + (flowGroupTypeValue == null ? 0 : flowGroupTypeValue.GetHashCode());
            long applicationIdValue = this.getApplicationId();
            result = result * PRIME + (int)((long)((ulong)applicationIdValue >> 32) ^ applicationIdValue);
            return result;
        }

        /// <summary>
        /// Leaves every string null, id -1 and the numbers 0; fill them in through the setters.
        /// </summary>
        public FlowGroup()
        {
        }

        /// <summary>
        /// Port and application id stay 0 and the type stays unset with this constructor.
        /// </summary>
        public FlowGroup(string srcIP, string destIP, string protocol)
        {
            if (srcIP == null)
                throw new System.NullReferenceException("srcIP");
            if (destIP == null)
                throw new System.NullReferenceException("destIP");
            if (protocol == null)
                throw new System.NullReferenceException("protocol");
            this.srcIP = srcIP;
            this.destIP = destIP;
            this.protocol = protocol;
        }

        /// <summary>
        /// Full constructor for a group that already has an id; only the three strings are checked.
        /// </summary>
        public FlowGroup(long id, string srcIP, string destIP, long destPort, string protocol, System.Nullable<FlowGroupType> flowGroupType, long createdOn, long modifiedOn, long applicationId)
        {
            if (srcIP == null)
                throw new System.NullReferenceException("srcIP");
            if (destIP == null)
                throw new System.NullReferenceException("destIP");
            if (protocol == null)
                throw new System.NullReferenceException("protocol");
            this.id = id;
            this.srcIP = srcIP;
            this.destIP = destIP;
            this.destPort = destPort;
            this.protocol = protocol;
            this.flowGroupType = flowGroupType;
            this.createdOn = createdOn;
            this.modifiedOn = modifiedOn;
            this.applicationId = applicationId;
        }

        /// <summary>
        /// An unset flowGroupType prints as an empty string, because Nullable's ToString returns
        /// that when no value is held.
        /// </summary>
        public override string ToString()
        {
            return "FlowGroup(id=" + this.getId() + ", srcIP=" + this.getSrcIP() + ", destIP=" + this.getDestIP() + ", destPort=" + this.getDestPort() + ", protocol=" + this.getProtocol() + ", flowGroupType=" + this.getFlowGroupType().ToString() + ", applicationId=" + this.getApplicationId() + ")";
        }
    }
}
