/*
 * Identifies one item of a transaction flow, either an application component by componentId or an
 * unresolved backend call by its id, with componentIdentifier choosing between them. An optional
 * EntityDefinition takes precedence over both for equality, hashing, text and entity lookups.
 * getEntityType, getEntityId and getEntityDefinition fall back to the id fields when no definition
 * is stored, so callers can treat every identifier as a type and id pair.
 */
namespace com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition
{
	using EntityType = com.alvirel.ee.controller.api.constants.EntityType;

	public class TransactionFlowItemIdentifier : RalbevelSerializable, AlviRel.Utils.Wrappers.Serializable
	{
		private const long serialVersionUID = 1L;
		private long componentId;
		private long unresolvedBackendCallId;
		private bool componentIdentifier;
		private EntityDefinition entityDefinition;

		public TransactionFlowItemIdentifier(long componentId) : this(componentId, true)
		{
		}

		/// <summary>
		/// The flag decides which id field receives the value; the other field stays zero.
		/// </summary>
		public TransactionFlowItemIdentifier(long id, bool isComponentIdentifier)
		{
			if (isComponentIdentifier)
			{
				this.componentId = id;
				this.componentIdentifier = true;
				return;
			}
			this.unresolvedBackendCallId = id;
			this.componentIdentifier = false;
		}

		/// <summary>
		/// Only APPLICATION_COMPONENT and BACKEND definitions fill an id field. Any other type is
		/// kept only as the definition, with componentIdentifier false.
		/// </summary>
		public TransactionFlowItemIdentifier(EntityDefinition entityDefinition)
		{
			this.entityDefinition = entityDefinition;
			this.componentIdentifier = false;
			if (entityDefinition.getEntityType() == EntityType.APPLICATION_COMPONENT)
			{
				this.componentId = entityDefinition.getEntityId();
				this.componentIdentifier = true;
			}
			else
			{
				if (entityDefinition.getEntityType() == EntityType.BACKEND)
				{
					this.unresolvedBackendCallId = entityDefinition.getEntityId();
				}
			}
		}

		/// <summary>
		/// Builds a new EntityDefinition from the source's type and id, so the copy does not share
		/// that object.
		/// </summary>
		public TransactionFlowItemIdentifier(TransactionFlowItemIdentifier identifier)
		{
			this.componentId = identifier.componentId;
			this.componentIdentifier = identifier.componentIdentifier;
			this.unresolvedBackendCallId = identifier.unresolvedBackendCallId;
			if (identifier.entityDefinition != null)
			{
				EntityDefinition other = identifier.entityDefinition;
				this.entityDefinition = new EntityDefinition(other.getEntityType(), other.getEntityId());
			}
		}

		public virtual TransactionFlowItemIdentifier copy()
		{
			return new TransactionFlowItemIdentifier(this);
		}

		public TransactionFlowItemIdentifier()
		{
		}

		public virtual long getComponentId()
		{
			return this.componentId;
		}

		public virtual void setComponentId(long componentId)
		{
			this.componentId = componentId;
		}

		public virtual long getUnresolvedBackendCallId()
		{
			return this.unresolvedBackendCallId;
		}

		public virtual void setUnresolvedBackendCallId(long unresolvedBackendCallId)
		{
			this.unresolvedBackendCallId = unresolvedBackendCallId;
		}

		public virtual bool isComponentIdentifier()
		{
			return this.componentIdentifier;
		}

		public virtual void setComponentIdentifier(bool componentIdentifier)
		{
			this.componentIdentifier = componentIdentifier;
		}

		/// <summary>
		/// Follows the same precedence as Equals: the definition when present, otherwise the flag
		/// with whichever id is active.
		/// </summary>
		public override int GetHashCode()
		{
			if (entityDefinition != null)
			{
				return APersistentObject.calculateHashCode(entityDefinition);
			}
			if (componentIdentifier)
			{
				return APersistentObject.calculateHashCode(componentIdentifier, componentId);
			}
			else
			{
				return APersistentObject.calculateHashCode(componentIdentifier, unresolvedBackendCallId);
			}
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			if (!(obj is TransactionFlowItemIdentifier))
			{
				return false;
			}
			TransactionFlowItemIdentifier other = (TransactionFlowItemIdentifier) obj;
			if (entityDefinition != null || other.entityDefinition != null)
			{
				// When either side has a definition, both definitions are compared, so the
				// result is the same in both directions.
				return object.Equals(entityDefinition, other.entityDefinition);
			}
			if (componentIdentifier != other.componentIdentifier)
			{
				return false;
			}
			if (componentIdentifier)
			{
				return componentId == other.componentId;
			}
			return unresolvedBackendCallId == other.unresolvedBackendCallId;
		}

		public override string ToString()
		{
			if (this.entityDefinition != null)
			{
				return toStringFromEntityDefinition();
			}
			else
			{
				return toMetricNodeString();
			}
		}

		/// <summary>
		/// Components print the bare id, such as '42'. Federated types use short prefixes, such as
		/// 'ExApp:7' and 'ExComp:7', and other types print the type name, a colon and the id.
		/// </summary>
		private string toStringFromEntityDefinition()
		{
			EntityType? type = this.entityDefinition.getEntityType();
			long entityId = this.entityDefinition.getEntityId();

			if (type == EntityType.APPLICATION_COMPONENT)
			{
				return entityId + "";
			}

			string typeString = type + "";
			if (type == EntityType.FEDERATED_APPLICATION)
			{
				typeString = "ExApp";
			}

			if (type == EntityType.FEDERATED_COMPONENT)
			{
				typeString = "ExComp";
			}

			return typeString + ":" + entityId;
		}

		/// <summary>
		/// Built from the id fields alone; an unresolved backend is formatted by
		/// UnresolvedBackendCallInfo.
		/// </summary>
		public virtual string toMetricNodeString()
		{
			if (componentIdentifier)
			{
				return componentId + "";
			}
			else
			{
				return (new UnresolvedBackendCallInfo(unresolvedBackendCallId)).toUnresolvedString();
			}
		}

		/// <summary>
		/// A definition built on the fly is never stored, so each call without a stored one returns
		/// a new object.
		/// </summary>
		public virtual EntityDefinition getEntityDefinition()
		{
			if (this.entityDefinition != null)
			{
				return this.entityDefinition;
			}

			if (this.isComponentIdentifier())
			{
				return new EntityDefinition(EntityType.APPLICATION_COMPONENT, this.getComponentId());
			}
			else
			{
				return new EntityDefinition(EntityType.BACKEND, this.getUnresolvedBackendCallId());
			}
		}

		public virtual void setEntityDefinition(EntityDefinition entityDefinition)
		{
			this.entityDefinition = entityDefinition;
		}

		/// <summary>
		/// A stored definition makes this false, even when its type is BACKEND.
		/// </summary>
		public virtual bool isUnresolvedBackendIdentifier()
		{
			return !this.isComponentIdentifier() && this.entityDefinition == null;
		}

		public virtual EntityType? getEntityType()
		{
			if (this.entityDefinition != null)
			{
				return this.entityDefinition.getEntityType();
			}

			if (this.isComponentIdentifier())
			{
				return EntityType.APPLICATION_COMPONENT;
			}
			return EntityType.BACKEND;
		}

		public virtual long getEntityId()
		{
			if (this.entityDefinition != null)
			{
				return this.entityDefinition.getEntityId();
			}

			if (this.isComponentIdentifier())
			{
				return this.getComponentId();
			}
			return this.getUnresolvedBackendCallId();
		}
	}
}
