/*
 * Holds one segment of a call chain as a serializable data object: a required interconnect, a
 * direction, an application id, an id that starts at -1, creation and modification stamps and an
 * unmapped flag. Three constructors cover a new segment with or without an application id and a
 * fully loaded one, and getters and setters expose each field. Equality and hashing use only
 * interconnect, direction, application id and the unmapped flag. Two segments that differ only in
 * id or timestamps therefore count as the same value.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.netviz.api.dto.metadata
{
    public class CallChainSegment : RalbevelSerializable, Serializable

    {

        private const long serialVersionUID = 1L;
        /// <summary>
        /// Keeps -1 until setId or the full constructor supplies a value; Equals and GetHashCode
        /// ignore it.
        /// </summary>
        private long id = -1;
        private CallChainInterconnect interconnect;
        private CallChainDirection direction;
        private long applicationId;
        private long createdOn;
        private long modifiedOn;
        /// <summary>
        /// Part of equality, so a mapped and an unmapped segment with otherwise equal values are
        /// not equal.
        /// </summary>
        private bool unmapped;

        /// <summary>
        /// Every constructor and setInterconnect require the interconnect; null throws
        /// NullReferenceException with the parameter name as message, before any field is set.
        /// </summary>
        public CallChainSegment(CallChainInterconnect interconnect, CallChainDirection direction, long applicationId)
        {
            if (interconnect == null)
                throw new System.NullReferenceException("interconnect");
            this.interconnect = interconnect;
            this.direction = direction;
            this.applicationId = applicationId;
        }

        /// <summary>
        /// Leaves applicationId, createdOn and modifiedOn at 0 and unmapped false; the setters fill
        /// them in later.
        /// </summary>
        public CallChainSegment(CallChainInterconnect interconnect, CallChainDirection direction)
        {
            if (interconnect == null)
                throw new System.NullReferenceException("interconnect");
            this.interconnect = interconnect;
            this.direction = direction;
        }

        /// <summary>
        /// Full constructor for a segment that already has an id and timestamps; only interconnect
        /// is checked.
        /// </summary>
        public CallChainSegment(long id, CallChainInterconnect interconnect, CallChainDirection direction, long applicationId, long createdOn, long modifiedOn, bool unmapped)
        {
            if (interconnect == null)
                throw new System.NullReferenceException("interconnect");
            this.id = id;
            this.interconnect = interconnect;
            this.direction = direction;
            this.applicationId = applicationId;
            this.createdOn = createdOn;
            this.modifiedOn = modifiedOn;
            this.unmapped = unmapped;
        }

        public virtual long getId()
        {
            return this.id;
        }

        public virtual CallChainInterconnect getInterconnect()
        {
            return this.interconnect;
        }

        public virtual CallChainDirection getDirection()
        {
            return this.direction;
        }

        public virtual long getApplicationId()
        {
            return this.applicationId;
        }

        public virtual long getCreatedOn()
        {
            return this.createdOn;
        }

        public virtual long getModifiedOn()
        {
            return this.modifiedOn;
        }

        public virtual bool isUnmapped()
        {
            return this.unmapped;
        }

        public virtual void setId(long id)
        {
            this.id = id;
        }

        /// <summary>
        /// Changing interconnect, direction, applicationId or unmapped changes the hash code, so do
        /// it before the object goes into a hashed collection.
        /// </summary>
        public virtual void setInterconnect(CallChainInterconnect interconnect)
        {
            if (interconnect == null)
                throw new System.NullReferenceException("interconnect");
            this.interconnect = interconnect;
        }

        public virtual void setDirection(CallChainDirection direction)
        {
            this.direction = direction;
        }

        public virtual void setApplicationId(long applicationId)
        {
            this.applicationId = applicationId;
        }

        public virtual void setCreatedOn(long createdOn)
        {
            this.createdOn = createdOn;
        }

        public virtual void setModifiedOn(long modifiedOn)
        {
            this.modifiedOn = modifiedOn;
        }

        public virtual void setUnmapped(bool unmapped)
        {
            this.unmapped = unmapped;
        }

        /// <summary>
        /// Reads through the getters, so a subclass override of a getter shows up here;
        /// interconnect and direction print through their own ToString.
        /// </summary>
        public override string ToString()
        {
            return "CallChainSegment(id=" + this.getId() + ", interconnect=" +  this.getInterconnect() + ", direction=" + this.getDirection() + ", applicationId=" + this.getApplicationId() + ", createdOn=" + this.getCreatedOn() + ", modifiedOn=" + this.getModifiedOn() + ", isUnmapped=" + this.isUnmapped() + ")";
        }

        /// <summary>
        /// Compares interconnect, direction, applicationId and unmapped in that order and stops at
        /// the first difference; id, createdOn and modifiedOn are not compared.
        /// </summary>
        public override bool Equals(object o)
        {
            if (o == this) return true;
            if (!(o is CallChainSegment)) return false;
            CallChainSegment other = (CallChainSegment)o;
            // Asks the other object whether it accepts this one, so if a subclass narrows
            // canEqual, comparing it with a base instance gives false in both directions.
            if (!other.canEqual(this)) return false;
            object thisInterconnect = this.getInterconnect();
            object otherInterconnect = other.getInterconnect();
            if (thisInterconnect == null ? otherInterconnect != null : !thisInterconnect.Equals(otherInterconnect)) return false;
            object thisDirection = this.getDirection();
            object otherDirection = other.getDirection();
            if (thisDirection == null ? otherDirection != null : !thisDirection.Equals(otherDirection)) return false;
            if (this.getApplicationId() != other.getApplicationId()) return false;
            if (this.isUnmapped() != other.isUnmapped()) return false;
            return true;
        }

        /// <summary>
        /// A subclass that adds fields to Equals should override this to test for its own type.
        /// </summary>
        protected internal virtual bool canEqual(object other)
        {
            return other is CallChainSegment;
        }

        /// <summary>
        /// Folds the same four fields as Equals with multiplier 59, so equal segments get equal
        /// hashes; int overflow wraps around.
        /// </summary>
        public override int GetHashCode()
        {
            int PRIME = 59;
            int result = 1;
            object interconnectValue = this.getInterconnect();
            result = result * PRIME + (interconnectValue == null ? 0 : interconnectValue.GetHashCode());
            object directionValue = this.getDirection();
            result = result * PRIME + (directionValue == null ? 0 : directionValue.GetHashCode());
            long applicationIdValue = this.getApplicationId();
            // XORs the high and low 32-bit halves of the long and keeps the low 32 bits;
            // applicationId 5 adds 5, while -1 adds 0.
            result = result * PRIME + (int)((long)((ulong)applicationIdValue >> 32) ^ applicationIdValue);
            // Adds 79 for unmapped and 97 otherwise, two different constants so the flag changes
            // the hash.
            result = result * PRIME + (this.isUnmapped() ? 79 : 97);
            return result;
        }
    }
}
