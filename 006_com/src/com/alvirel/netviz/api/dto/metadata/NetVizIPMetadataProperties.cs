/*
 * Holds a single boolean flag as a serializable value that NetVizIPMetadata keeps as its
 * properties. Equals, GetHashCode and ToString all depend only on that flag.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.netviz.api.dto.metadata
{
    public class NetVizIPMetadataProperties : RalbevelSerializable, Serializable

    {
        private const long serialVersionUID = 1L;
        private bool flag;

        public NetVizIPMetadataProperties()
        {
        }

        public NetVizIPMetadataProperties(bool flag)
        {
            this.flag = flag;
        }

        public virtual bool isFlag()
        {
            return this.flag;
        }

        public virtual void setFlag(bool flag)
        {
            this.flag = flag;
        }

        public override bool Equals(object o)
        {
            if (o == this) return true;
            if (!(o is NetVizIPMetadataProperties)) return false;
            NetVizIPMetadataProperties other = (NetVizIPMetadataProperties)o;
            if (!other.canEqual(this)) return false;
            if (this.isFlag() != other.isFlag()) return false;
            return true;
        }

        protected internal virtual bool canEqual(object other)
        {
            return other is NetVizIPMetadataProperties;
        }

        /// <summary>
        /// Gives 138 when the flag is true (59 + 79) and 156 when it is false (59 + 97), so only
        /// two hash values occur.
        /// </summary>
        public override int GetHashCode()
        {
            int PRIME = 59;
            int result = 1;
            result = result * PRIME + (this.isFlag() ? 79 : 97);
            return result;
        }

        public override string ToString()
        {
            return "NetVizIPMetadataProperties(flag=" + this.isFlag() + ")";
        }
    }
}
