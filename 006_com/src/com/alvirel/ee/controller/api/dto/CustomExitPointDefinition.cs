/*
 * Holds a custom exit point definition: an instrumentation point, an array of identifier gatherer
 * configs, flags, a type string, an optional attached entity and agent type. deepCopy pushes these
 * values into another instance, copying the instrumentation point and each identifier config
 * instead of sharing them. The other members only read and write single fields, with no checks.
 */
namespace com.alvirel.ee.controller.api.dto
{
	using System;
	using MethodInvocationDataGathererConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.MethodInvocationDataGathererConfig;
	using AgentType = com.alvirel.ee.controller.api.constants.AgentType;
	using com.alvirel.ee.util.collections;
	using Serializable = AlviRel.Utils.Wrappers.Serializable;
	using System.Collections.Generic;

	public class CustomExitPointDefinition : AAppComponentConfigObject, RalbevelSerializable, Serializable
	{
		private const long serialVersionUID = 1L;
		private InstrumentationPoint instrumentationPoint;
		private MethodInvocationDataGathererConfig[] exitPointIdentifiers;
		private bool enabled;
		private string type;
		private bool turboExit;
		private bool useCustomExitNameAsIdentifier;
		/// <summary>
		/// Marked NonSerialized, so serializers that honour the attribute skip this id. A copy made
		/// that way comes back with it null, while deepCopy does carry it over.
		/// </summary>
		[NonSerialized]
		private string exitPointDefinitionId;
		private EntityDefinition attachedEntity;
		private AgentType? agentType;

		/// <summary>
		/// Fills dto from this instance rather than returning a new object. Base fields are copied
		/// first and then the application component id is forced to 0. Only the fields set below
		/// are written; attachedEntity and agentType on dto keep the values they already had.
		/// instrumentationPoint and exitPointIdentifiers must be non-null here, because both are
		/// dereferenced.
		/// </summary>
		public virtual void deepCopy(CustomExitPointDefinition dto)
		{
			base.deepCopy(dto);
			dto.setApplicationComponentId(0L);
			dto.setInstrumentationPoint((InstrumentationPoint) instrumentationPoint.copy());
			List<MethodInvocationDataGathererConfig> idsCopies = new List<MethodInvocationDataGathererConfig>();
			// Each identifier config is deep-copied so that dto never shares an element with this
			// instance. For example, three configs give three new copies in the same order.
			foreach (MethodInvocationDataGathererConfig idConfig in exitPointIdentifiers)
			{
				idsCopies.Add(idConfig.deepCopy());
			}
			// The target array is sized to the list count, so collectionToArray has exactly the
			// room it needs.
			dto.setExitPointIdentifiers(CollectionHelper.collectionToArray(idsCopies, new MethodInvocationDataGathererConfig[idsCopies.Count]));
			dto.setEnabled(enabled);
			dto.setType(type);
			dto.setTurboExit(turboExit);
			dto.setExitPointDefinitionId(exitPointDefinitionId);
			dto.setUseCustomExitNameAsIdentifier(useCustomExitNameAsIdentifier);
		}

		public CustomExitPointDefinition() 
		{
		}
		
		/// <summary>
		/// Returns the same field that setExitPointDefinitionId writes.
		/// </summary>
		public virtual string getExitPointIdInString()
		{
			return exitPointDefinitionId;
		}

		public virtual void setExitPointDefinitionId(string exitPointDefinitionId)
		{
			this.exitPointDefinitionId = exitPointDefinitionId;
		}

		public virtual InstrumentationPoint getInstrumentationPoint()
		{
			return instrumentationPoint;
		}

		public virtual void setInstrumentationPoint(InstrumentationPoint instrumentationPoint)
		{
			this.instrumentationPoint = instrumentationPoint;
		}

		public virtual MethodInvocationDataGathererConfig[] getExitPointIdentifiers()
		{
			return exitPointIdentifiers;
		}

		public virtual void setExitPointIdentifiers(MethodInvocationDataGathererConfig[] exitPointIdentifiers)
		{
			this.exitPointIdentifiers = exitPointIdentifiers;
		}

		public virtual bool isEnabled()
		{
			return enabled;
		}

		public virtual void setEnabled(bool enabled)
		{
			this.enabled = enabled;
		}

		public virtual string getType()
		{
			return type;
		}

		public virtual void setType(string type)
		{
			this.type = type;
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

		public virtual bool isTurboExit()
		{
			return turboExit;
		}

		public virtual void setTurboExit(bool isTurboExit)
		{
			this.turboExit = isTurboExit;
		}

		public virtual bool isUseCustomExitNameAsIdentifier()
		{
			return useCustomExitNameAsIdentifier;
		}

		public virtual void setUseCustomExitNameAsIdentifier(bool useCustomExitNameAsIdentifier)
		{
			this.useCustomExitNameAsIdentifier = useCustomExitNameAsIdentifier;
		}
	}
}
