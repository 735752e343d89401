/*
 * Identifies an entity by an optional EntityType and a numeric id. The type and id together drive
 * Equals, GetHashCode and the custom serialization hooks. A display string can be attached through
 * prettyToString. A static helper groups an array of definitions into a map from type to id set.
 */
namespace com.alvirel.ee.controller.api.dto
{
	using System;
	using EntityType = com.alvirel.ee.controller.api.constants.EntityType;
	using com.alvirel.ee.util.csspecific.collections;
	using com.alvirel.ee.util.enums;
	using ObjectInputStream = AlviRel.Utils.Wrappers.ObjectInputStream;
	using ObjectOutputStream = AlviRel.Utils.Wrappers.ObjectOutputStream;
	using Serializable = AlviRel.Utils.Wrappers.Serializable;

	public class EntityDefinition : APersistentObject, RalbevelSerializable, Serializable, IEntityDefinition
	{
		private const long serialVersionUID = 1L;

		/// <summary>
		/// This one shared zero-length array can be returned in place of allocating a new empty
		/// one.
		/// </summary>
		public static readonly EntityDefinition[] EMPTY_ARRAY = new EntityDefinition[0];

		private EntityType? entityType;

		private long entityId;

		/// <summary>
		/// Display text only: it is not part of equality or hashing, and writeObject does not write
		/// it.
		/// </summary>
		[NonSerialized]
		private string prettyToString;

		public EntityDefinition()
		{
		}

		public EntityDefinition(EntityType? entityType, long entityId)
		{
			setEntityType(entityType);
			setEntityId(entityId);
		}

		/// <summary>
		/// entityId is left at its default of 0.
		/// </summary>
		public EntityDefinition(EntityType? entityType) : this()
		{
			this.entityType = entityType;
		}
		

		public virtual EntityType? getEntityType()
		{
			return entityType;
		}

		public virtual void setEntityType(EntityType? entityType)
		{
			this.entityType = entityType;
		}

		public virtual long getEntityId()
		{
			return entityId;
		}

		public virtual void setEntityId(long entityId)
		{
			this.entityId = entityId;
		}

		public virtual string getPrettyToString()
		{
			return prettyToString;
		}

		public virtual void setPrettyToString(string prettyToString)
		{
			this.prettyToString = prettyToString;
		}

		/// <summary>
		/// Groups the ids by type. For example, (A,1), (A,2), (B,1) give A→{1,2} and B→{1}. A null
		/// input returns an empty map. A null type becomes a key of its own.
		/// </summary>
		public static ADMap<EntityType?, ADHashSet<long?>> convertEntityDefinitionsToMap(EntityDefinition[] entityDefinitions)
		{
			ADMap<EntityType?, ADHashSet<long?>> typeToIdMap = new ADHashMap<EntityType?, ADHashSet<long?>>();
			if (entityDefinitions != null)
			{
				foreach (EntityDefinition entityDefinition in entityDefinitions)
				{
					ADHashSet<long?> entityIds = typeToIdMap.get(entityDefinition.getEntityType());
					if (entityIds == null)
					{
						entityIds = new ADHashSet<long?>();
						typeToIdMap.put(entityDefinition.getEntityType(), entityIds);
					}
					entityIds.add(entityDefinition.getEntityId());
				}
			}
			return typeToIdMap;
		}

		/// <summary>
		/// Two definitions are equal when their ids match and their types are both null or equal.
		/// Any other IEntityDefinition throws ArgumentException instead of returning false.
		/// </summary>
		public override bool Equals(object obj)
		{
			bool result = false;

			if (obj == this)
			{
				result = true;
			}
			else if (obj is EntityDefinition)
			{
				EntityDefinition ed = (EntityDefinition) obj;
				if (getEntityId() == ed.getEntityId())
				{
					if (!getEntityType().HasValue)
					{
						result = (!ed.getEntityType().HasValue);
					}
					else
					{
						result = (getEntityType().Equals(ed.getEntityType()));
					}
				}
			}
			else if (obj is IEntityDefinition)
			{
				throw new System.ArgumentException("Should be calling equalsValue instead");
			}
			return result;
		}

		/// <summary>
		/// Folds the 64-bit id into 32 bits, then mixes in the type ordinal, using 0 for null. For
		/// example, id 5 with a null type gives 17*37+5=634, then 634*37+0=23458.
		/// </summary>
		public static int calculateHashCode(EntityType? type, long entityId)
		{
			int result = 17;
			result = 37 * result + (int)(entityId ^ (long)((ulong)entityId >> 32));
			result = 37 * result + (!type.HasValue ? 0 : EnumHelper.getOrdinal((int) type.Value));
			return result;
		}

		public override int GetHashCode()
		{
			return calculateHashCode(getEntityType(), getEntityId());
		}

		/// <summary>
		/// Uses the attached display text when there is one, otherwise text such as "Type:A, id:7".
		/// </summary>
		public override string ToString()
		{
			return prettyToString != null ? prettyToString : "Type:" + entityType + ", id:" + entityId;
		}

		/// <summary>
		/// Writes only the type and then the id. readObject must read them back in the same order.
		/// </summary>
		private void writeObject(ObjectOutputStream oos)
		{
			oos.writeObject(entityType);
			oos.writeLong(entityId);
		}

		
		private void readObject(ObjectInputStream ois)
		{
			try
			{
				// If the stored type cannot be read back, the type is set to null instead of
				// failing the whole read.
				entityType = (EntityType?) ois.readObject();
			}
			catch (AlviRel.Utils.Wrappers.InvalidObjectException)
			{
				entityType = null;
			}
			entityId = ois.readLong();
		}
	}
}
