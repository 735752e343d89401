/*
 * Composite lookup key made of an attached entity and an optional agent type. Two keys match only
 * when both parts match, and the hash is built from the same two fields, so the key behaves in
 * hash-based collections.
 */
namespace com.alvirel.ee.controller.api.dto
{
	using AgentType = com.alvirel.ee.controller.api.constants.AgentType;
	using HashCodeUtil = com.alvirel.ee.util.collections.HashCodeUtil;

	/// <summary>
	/// Composite key to find <c>DynamicConfiguration</c> objects.
	/// </summary>
	public class HierarchicalConfigKey
	{
		private EntityDefinition attachedEntity;
		private AgentType? agentType;

		/// <summary>
		/// No-arg Constructor for Hibernate
		/// </summary>
		public HierarchicalConfigKey() : base()
		{
		}

		/// <summary>
		/// Assigns through the virtual setters, so a subclass that overrides them also sees the
		/// constructor's values.
		/// </summary>
		public HierarchicalConfigKey(EntityDefinition entityDef, AgentType? agentType) : base()
		{
			setAttachedEntity(entityDef);
			setAgentType(agentType);
		}

		public virtual EntityDefinition getAttachedEntity()
		{
			return attachedEntity;
		}

		public virtual void setAttachedEntity(EntityDefinition attachedEntity)
		{
			this.attachedEntity = attachedEntity;
		}

		public virtual AgentType? getAgentType()
		{
			return agentType;
		}

		public virtual void setAgentType(AgentType? agentType)
		{
			this.agentType = agentType;
		}

		public override int GetHashCode()
		{
			// Hashes exactly the fields that Equals compares; a field added to one must be added
			// to the other.
			return HashCodeUtil.calculateHashCode(attachedEntity, agentType);
		}

		public override bool Equals(object obj)
		{
			if (this == obj)
			{
				return true;
			}
			// The exact runtime-type test means a subclass instance never equals a plain key, even
			// with identical fields.
			if (obj != null && this.GetType() == obj.GetType())
			{
				HierarchicalConfigKey otherConfigKey = (HierarchicalConfigKey) obj;
				// Lifted == treats two null agent types as equal and null against a value as
				// unequal; object.Equals likewise accepts a null entity on either side.
				return agentType == otherConfigKey.agentType && object.Equals(attachedEntity, otherConfigKey.attachedEntity);
			}
			return false;
		}

		public override string ToString()
		{
			string attachedEntityString = attachedEntity != null ? attachedEntity.ToString() : "null";
			// A null agentType concatenates as an empty string, giving "Entity:null, Agent type:".
			return "Entity:" + attachedEntityString + ", Agent type:" + agentType;
		}
	}
}
