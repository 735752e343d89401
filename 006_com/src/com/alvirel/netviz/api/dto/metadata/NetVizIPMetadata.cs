/*
 * Stores metadata for one IP address. The address and an entity definition are required by the
 * argument constructors and setters. It also holds an optional host name, a properties object, an
 * application id, an id defaulting to -1, and creation and modification stamps. Equals includes
 * the id, unlike the segment and flow-group objects. GetHashCode caches its result, and each
 * setter for a field that takes part in the hash sets a flag so the next call recomputes it.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.netviz.api.dto.metadata
{
    public class NetVizIPMetadata : RalbevelSerializable, Serializable

    {
        private const long serialVersionUID = 1L;
        private long id = -1;
        private string ip;
        private string fqdn;
        private NetVizIPMetadataProperties properties;
        private EntityDefinition entity;
        private long createdOn;
        private long modifiedOn;
        private long applicationId;
        /// <summary>
        /// True until GetHashCode first runs; the setters for id, ip, fqdn, properties, entity and
        /// applicationId set it back to true.
        /// </summary>
        private bool mustComputeHashCode = true;
        /// <summary>
        /// Holds the last computed hash; it is read only while mustComputeHashCode is false.
        /// </summary>
        private int hashCode;

        public NetVizIPMetadata()
        {
        }

        /// <summary>
        /// Leaves fqdn and properties null, applicationId 0 and id -1.
        /// </summary>
        public NetVizIPMetadata(string ip, EntityDefinition entity)
        {
            if (ip == null)
                throw new System.NullReferenceException("ip");
            if (entity == null)
                throw new System.NullReferenceException("entity");
            this.ip = ip;
            this.entity = entity;
        }

        /// <summary>
        /// Full constructor for a stored record; only ip and entity are checked, fqdn and
        /// properties may be null.
        /// </summary>
        public NetVizIPMetadata(long id, string ip, string fqdn, NetVizIPMetadataProperties properties, EntityDefinition entity, long createdOn, long modifiedOn, long applicationId)
        {
            if (ip == null)
                throw new System.NullReferenceException("ip");
            if (entity == null)
                throw new System.NullReferenceException("entity");
            this.id = id;
            this.ip = ip;
            this.fqdn = fqdn;
            this.properties = properties;
            this.entity = entity;
            this.createdOn = createdOn;
            this.modifiedOn = modifiedOn;
            this.applicationId = applicationId;
        }

        public virtual long getId()
        {
            return this.id;
        }

        public virtual string getIp()
        {
            return this.ip;
        }

        public virtual string getFqdn()
        {
            return this.fqdn;
        }

        public virtual NetVizIPMetadataProperties getProperties()
        {
            return this.properties;
        }

        public virtual EntityDefinition getEntity()
        {
            return this.entity;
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
            this.mustComputeHashCode = true;
        }

        public virtual void setIp(string ip)
        {
            if (ip == null)
                throw new System.NullReferenceException("ip");
            this.ip = ip;
            this.mustComputeHashCode = true;
        }

        public virtual void setFqdn(string fqdn)
        {
            this.fqdn = fqdn;
            this.mustComputeHashCode = true;
        }

        public virtual void setProperties(NetVizIPMetadataProperties properties)
        {
            this.properties = properties;
            this.mustComputeHashCode = true;
        }

        public virtual void setEntity(EntityDefinition entity)
        {
            if (entity == null)
                throw new System.NullReferenceException("entity");
            this.entity = entity;
            this.mustComputeHashCode = true;
        }

        /// <summary>
        /// Timestamps are not part of Equals or GetHashCode, so these two setters leave the cached
        /// hash in place.
        /// </summary>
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
            this.mustComputeHashCode = true;
        }

        /// <summary>
        /// Compares id, ip, fqdn, properties, entity and applicationId, so two records for the same
        /// address with different ids are not equal.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o == this) return true;
            if (!(o is NetVizIPMetadata)) return false;
            NetVizIPMetadata other = (NetVizIPMetadata)o;
            if (!other.canEqual(this)) return false;
            if (this.getId() != other.getId()) return false;
            object thisIp = this.getIp();
            object otherIp = other.getIp();
            if (thisIp == null ? otherIp != null : !thisIp.Equals(otherIp)) return false;
            object thisFqdn = this.getFqdn();
            object otherFqdn = other.getFqdn();
            if (thisFqdn == null ? otherFqdn != null : !thisFqdn.Equals(otherFqdn)) return false;
            object thisProperties = this.getProperties();
            object otherProperties = other.getProperties();
            if (thisProperties == null ? otherProperties != null : !thisProperties.Equals(otherProperties)) return false;
            object thisEntity = this.getEntity();
            object otherEntity = other.getEntity();
            if (thisEntity == null ? otherEntity != null : !thisEntity.Equals(otherEntity)) return false;
            if (this.getApplicationId() != other.getApplicationId()) return false;
            return true;
        }

        protected internal virtual bool canEqual(object other)
        {
            return other is NetVizIPMetadata;
        }

        /// <summary>
        /// Only this class's setters reset the cache. A change made inside the properties or entity
        /// object after the hash is stored is not picked up until one of those setters runs.
        /// </summary>
        public override int GetHashCode()
        {
            if (this.mustComputeHashCode)
            {
                int PRIME = 59;
                int result = 1;
                long idValue = this.getId();
                // The default id -1 adds 0: its two 32-bit halves are equal, so the low 32 bits of
                // their XOR are 0.
                result = result * PRIME + (int)((long)((ulong)idValue >> 32) ^ idValue);
                object ipValue = this.getIp();
                result = result * PRIME + (ipValue == null ? 0 : ipValue.GetHashCode());
                object fqdnValue = this.getFqdn();
                result = result * PRIME + (fqdnValue == null ? 0 : fqdnValue.GetHashCode());
                object propertiesValue = this.getProperties();
                result = result * PRIME + (propertiesValue == null ? 0 : propertiesValue.GetHashCode());
                object entityValue = this.getEntity();
                result = result * PRIME + (entityValue == null ? 0 : entityValue.GetHashCode());
                long applicationIdValue = this.getApplicationId();
                result = result * PRIME + (int)((long)((ulong)applicationIdValue >> 32) ^ applicationIdValue);
                this.hashCode = result;
                this.mustComputeHashCode = false;
            }
            return this.hashCode;
        }

        /// <summary>
        /// createdOn and modifiedOn are left out of the text.
        /// </summary>
        public override string ToString()
        {
            return "NetVizIPMetadata(id=" + this.getId() + ", ip=" + this.getIp() + ", fqdn=" + this.getFqdn() + ", properties=" + this.getProperties() + ", entity=" + this.getEntity() + ", applicationId=" + this.getApplicationId() + ")";
        }
    }
}
