/*
 * Links a configuration to an optional attached entity and an optional agent type, and moves both
 * in and out through a HierarchicalConfigKey. getHierarchicalConfigKey packs the two fields into a
 * new key, and setHierarchicalConfigKey unpacks one. deepCopy chains the two, so the target gets
 * the same agent type and its own EntityDefinition that carries the source entity's id and type.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
	using com.alvirel.ee.util.collections;
	
	using AgentType = com.alvirel.ee.controller.api.constants.AgentType;

	/// <summary>
	/// @since 3.9
	/// </summary>
	public abstract class AHierarchicalConfigObject : APersistentObject
	{
		protected AHierarchicalConfigObject()
		{
		}

		private const long serialVersionUID = 1L;
		private EntityDefinition attachedEntity;
		private AgentType? agentType;

		/// <returns> agent type </returns>
		public virtual AgentType? getAgentType()
		{
			return agentType;
		}

		/// <returns> attached entity </returns>
		public virtual EntityDefinition getAttachedEntity()
		{
			return attachedEntity;
		}

		/// <param name="attachedEntity"> attached entity </param>
		public virtual void setAttachedEntity(EntityDefinition attachedEntity)
		{
			this.attachedEntity = attachedEntity;
		}

		/// <param name="agentType"> agent type </param>
		public virtual void setAgentType(AgentType? agentType)
		{
			this.agentType = agentType;
		}

		/// <returns> HierarchicalConfigKey object with controller context information. </returns>
		public virtual HierarchicalConfigKey getHierarchicalConfigKey()
		{
			// The key holds the same EntityDefinition reference as this object, not a copy; only
			// setHierarchicalConfigKey builds a fresh entity.
			HierarchicalConfigKey key = new HierarchicalConfigKey();
			key.setAgentType(agentType);

			key.setAttachedEntity(attachedEntity);

			return key;
		}

		public virtual void setHierarchicalConfigKey(HierarchicalConfigKey key)
		{
			// A key with no attached entity leaves the current attachedEntity in place instead of
			// clearing it, while the agent type is always overwritten, even with null. A null key
			// throws as soon as it is dereferenced.
			if (key.getAttachedEntity() != null)
			{
				EntityDefinition newEntity = new EntityDefinition();
				newEntity.setEntityId(key.getAttachedEntity().getEntityId());
				newEntity.setEntityType(key.getAttachedEntity().getEntityType());
				setAttachedEntity(newEntity);
			}
			setAgentType(key.getAgentType());
		}

		public virtual void deepCopy(AHierarchicalConfigObject dto)
		{
			dto.setHierarchicalConfigKey(getHierarchicalConfigKey());
		}

		public override string ToString()
		{
			return "AHierarchicalConfigObject: {" + "{super=" + base.ToString() + " , attachedEntity=" + attachedEntity + " , agentType=" + agentType;
		}
	}

}
