/*
 * Carries a node id together with an array of name-value pairs as a serializable value. Equality
 * and hashing both work on a set built from the array rather than on the array itself, and a null
 * array is treated the same as an empty one.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.controller.api.dto
{
    internal class NodeMetaInfo : Serializable
    {
        private const long serialVersionUID = 1L;

        private long nodeId;
        /// <summary>
        /// May be null or empty; Equals and GetHashCode handle both the same way, and the getter
        /// hands back this same array instance.
        /// </summary>
        private NameValuePair[] metaInfo;

        public NodeMetaInfo()
        { 
        
        }
        
        public NodeMetaInfo(long nodeId, NameValuePair[] metaInfo)
        {
            this.nodeId = nodeId;
            this.metaInfo = metaInfo;
        }

        public virtual long getNodeId()
        {
            return this.nodeId;
        }

        public virtual void setNodeId(long nodeId)
        {
            this.nodeId = nodeId;
        }

        public virtual NameValuePair[] getMetaInfo()
        {
            return this.metaInfo;
        }

        public virtual void setMetaInfo(NameValuePair[] metaInfo)
        {
            this.metaInfo = metaInfo;
        }

        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }
            if (obj is NodeMetaInfo)
            {
                NodeMetaInfo other = (NodeMetaInfo)obj;
                if (this.getNodeId() == other.getNodeId())
                {
                    NameValuePair[] nvPairs = this.getMetaInfo();
                    // A null array and a zero-length array count as the same empty state, so one
                    // side null and the other empty still compare equal.
                    if (nvPairs == null || nvPairs.Length == 0)
                    {
                        return other.getMetaInfo() == null || other.getMetaInfo().Length == 0;
                    }
                    else if (other.getMetaInfo() != null)
                    {
                        NameValuePair[] otherNvPairs = other.getMetaInfo();
                        // Arrays of different lengths are rejected before any sets are built;
                        // same-length arrays are compared as sets, so element order does not
                        // matter.
                        if (nvPairs.Length == otherNvPairs.Length)
                        {
                            return EqualsUtil.safeCompareCollections<NameValuePair>(
                                new ADHashSet<NameValuePair>(CollectionHelper.asList<NameValuePair>(nvPairs)),
                                new ADHashSet<NameValuePair>(CollectionHelper.asList<NameValuePair>(otherNvPairs)));
                        }
                    }
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            int result = 17;
            // Folds the 64-bit id into 32 bits by XORing its high half into its low half before
            // the cast truncates; for example 0x100000002 becomes 0x100000003 and then 3.
            result = 37 * result + (int)(nodeId ^ (nodeId >> 32));
            // Null or empty pairs add 0, mirroring Equals; otherwise the pairs are hashed through
            // a set built from them, the same form Equals compares.
            result = 37 * result + ((metaInfo == null || metaInfo.Length == 0) ? 0 : 
                CollectionHelper.getJavaAlgorithmCollectionHashCode<NameValuePair>(new ADHashSet<NameValuePair>(CollectionHelper.asList<NameValuePair>(metaInfo))));
            return result;
        }
    }
}
