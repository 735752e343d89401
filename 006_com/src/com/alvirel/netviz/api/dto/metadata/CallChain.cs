/*
 * Holds a source and a destination entity definition together with an application id as a
 * serializable value object. Equality and hashing are value-based over all three fields, and a
 * null entity equals only another null. The canEqual hook is called on the other object, so a
 * subclass can refuse to equal a plain instance and equality stays symmetric. The setters reject
 * null entities, but the constructor does not, so a null entity can enter only through
 * construction.
 */
using System;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.netviz.api.dto.metadata
{
	public class CallChain : RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;

		private EntityDefinition sourceEntity;

		private EntityDefinition destEntity;

		private long applicationId;

		public CallChain(EntityDefinition sourceEntity, EntityDefinition destinationEntity, long applicationId)
		{
			this.sourceEntity = sourceEntity;
			this.destEntity = destinationEntity;
			this.applicationId = applicationId;
		}

		public virtual EntityDefinition getSourceEntity()
		{
			return sourceEntity;
		}

		public virtual EntityDefinition getDestEntity()
		{
			return destEntity;
		}

		public virtual long getApplicationId()
		{
			return applicationId;
		}

		public virtual void setSourceEntity(EntityDefinition sourceEntity)
		{
			if (sourceEntity == null)
			{
				// Null is reported as a NullReferenceException that carries the parameter name,
				// not as an ArgumentNullException, so callers must catch that type.
				throw new System.NullReferenceException("sourceEntity");
			}
			this.sourceEntity = sourceEntity;
		}

		public virtual void setDestEntity(EntityDefinition destEntity)
		{
			if (destEntity == null)
			{
				throw new System.NullReferenceException("destEntity");
			}
			this.destEntity = destEntity;
		}

		public virtual void setApplicationId(long applicationId)
		{
			this.applicationId = applicationId;
		}

		public override bool Equals(object o)
		{
			if (o == this)
			{
				return true;
			}
			if (!(o is CallChain))
			{
				return false;
			}
			CallChain other = (CallChain) o;
			// This is called on other with this as the argument, so a subclass that overrides
			// canEqual can veto the match from its side as well.
			if (!other.canEqual(this))
			{
				return false;
			}
			object thisSourceEntity = this.getSourceEntity();
			object otherSourceEntity = other.getSourceEntity();
			// When both entities are null they count as equal; when only one is null they do not.
			if (thisSourceEntity == null ? otherSourceEntity != null : !thisSourceEntity.Equals(otherSourceEntity))
			{
				return false;
			}
			object thisDestEntity = this.getDestEntity();
			object otherDestEntity = other.getDestEntity();
			if (thisDestEntity == null ? otherDestEntity != null : !thisDestEntity.Equals(otherDestEntity))
			{
				return false;
			}
			if (this.getApplicationId() != other.getApplicationId())
			{
				return false;
			}
			return true;
		}

		protected internal virtual bool canEqual(object other)
		{
			return other is CallChain;
		}

		public override int GetHashCode()
		{
			int PRIME = 59;
			int result = 1;
			object sourceEntityValue = this.getSourceEntity();
			result = result * PRIME + (sourceEntityValue == null ? 0 : sourceEntityValue.GetHashCode());
			object destEntityValue = this.getDestEntity();
			result = result * PRIME + (destEntityValue == null ? 0 : destEntityValue.GetHashCode());
			long applicationIdValue = this.getApplicationId();
			// Folds the 64-bit id into 32 bits by XORing its high and low halves. Example: null
			// entities and id 1 give (1 * 59 * 59) * 59 + 1 = 205,380, and an id of 2^32 + 1 folds
			// to 0.
			return result * PRIME + (int)((long)((ulong)applicationIdValue >> 32) ^ applicationIdValue);
		}

		public override string ToString()
		{
			// A null entity prints as empty text, because ?. yields null and string concatenation
			// treats null as empty.
			return "CallChain(sourceEntity=" + this.getSourceEntity()?.ToString() + ", destEntity=" + this.getDestEntity()?.ToString() + ", applicationId=" + this.getApplicationId() + ")";
		}
	}

}
