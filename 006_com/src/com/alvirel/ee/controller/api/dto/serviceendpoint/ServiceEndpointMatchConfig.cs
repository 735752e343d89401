using System;
using System.Text;

namespace com.alvirel.ee.controller.api.dto.serviceendpoint
{


	using AgentType = com.alvirel.ee.controller.api.constants.AgentType;
	using DiscoveryNamingConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.DiscoveryNamingConfig;
	using TransactionEntryPointType = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointType;
    using TransactionEntryPointTypeStringHelper = com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointTypeStringHelper;

	/// <summary>
	/// ServiceEndpointMatchConfig contains the configuration that defines a set of services which is used as entry point,
	/// it also contains references to the default (Webserver, or Other) and/or used to define how naming is based for
	/// these services.
	/// </summary>
	public class ServiceEndpointMatchConfig : AAppComponentConfigObject
	{

		private bool enabled;

		private DiscoveryNamingConfig discoveryConfig;

		[Obsolete]
		private Nullable<TransactionEntryPointType> entryPointType;

		private string entryPointTypeString;

		private EntityDefinition attachedEntity;

		private AgentType? agentType;

		private const long serialVersionUID = -1240163606029382724L;

		/// <summary>
		/// Copies only enabled, the entry point type string and the discovery config on top of the
		/// base fields. The attached entity and agent type are not copied, and the discovery config
		/// is shared by reference, not cloned.
		/// </summary>
		public virtual void deepCopy(ServiceEndpointMatchConfig dto)
		{
			base.deepCopy(dto);
			dto.setEnabled(enabled);
			// Going through the setter means a legacy type string also sets the obsolete enum
			// field on the target.
			dto.setEntryPointTypeString(entryPointTypeString);
			DiscoveryNamingConfig discoveryConfig = getDiscoveryConfig();
			dto.setDiscoveryConfig(discoveryConfig);
		}

		public virtual bool isEnabled()
		{
			return enabled;
		}

		/// <summary>
		/// Marks whether this Service Endpoint rule is disable or enabled. A disabled Service Endpoint is effectively the same
		/// as a Service Endpoint that does not exist.
		/// </summary>
		/// <param name="enabled"> flag that switch on or off this rule. </param>
		public virtual void setEnabled(bool enabled)
		{
			this.enabled = enabled;
		}

		/// <summary>
		/// Gets the {@link DiscoveryNamingConfig}. Defines how the naming is performed : what to choose among the relevant
		/// data gathered by the agent.(Class, Method,Class+Method, URI, etc.)
		/// </summary>
		/// <returns> The DiscoveryNamingConfig object for this Service Endpoint Match Config. </returns>
		public virtual DiscoveryNamingConfig getDiscoveryConfig()
		{
			return discoveryConfig;
		}

		/// <summary>
		/// Sets the {@link DiscoveryNamingConfig}.
		/// </summary>
		/// <param name="discoveryConfig"> Config that defines how the naming is performed : what to choose among the relevant data
		///        gathered by the agent </param>
		public virtual void setDiscoveryConfig(DiscoveryNamingConfig discoveryConfig)
		{
			this.discoveryConfig = discoveryConfig;
		}

		[Obsolete]
		public virtual Nullable<TransactionEntryPointType> getEntryPointType()
		{
			return entryPointType;
		}

		[Obsolete]
		public virtual void setEntryPointType(Nullable<TransactionEntryPointType> entryPointType)
		{
			this.entryPointType = entryPointType;
		}

		/// <summary>
		/// Get the type of Service Endpoints in string form that need to be discovered or created.
		/// For example: 
		/// Possible values are:
		///
		/// NATIVE, ASP_DOTNET, PHP_MVC, PHP_WEB, WEB_SERVICE, NODEJS_WEB, WEB </summary>
		/// <returns> The entry point type </returns>
		public virtual string getEntryPointTypeString()
		{
			// The stored string takes precedence. The string form is derived from the obsolete
			// enum only when no string has been set, so configs set through the old enum setter
			// still report a type.
			if (entryPointTypeString == null && entryPointType != null)
			{
				return TransactionEntryPointTypeStringHelper.getString(entryPointType);
			}
			return entryPointTypeString;
		}

		/// <summary>
		/// Set the type of Service Endpoints in string form to be discovered or created.
		/// </summary>
		/// <param name="entryPointTypeString"> The entry point type string </param>
		public virtual void setEntryPointTypeString(string entryPointTypeString)
		{
			//Special coding is needed for legacy types
			if (com.alvirel.ee.controller.api.dto.transactionmonitor.TransactionEntryPointTypeHelper.isLegacyType(entryPointTypeString))
			{
				this.entryPointType = TransactionEntryPointTypeStringHelper.getEnum(entryPointTypeString);
			}
			this.entryPointTypeString = entryPointTypeString;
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

		/// <summary>
		/// The multi-line debug dump prints the raw fields, so entryPointType shows empty here when
		/// only a non-legacy string was set.
		/// </summary>
		public override string ToString()
		{
			//Add user friendly toString() here for easy debugging
			StringBuilder buf = new StringBuilder(256);
			buf.Append("{\n  AAppCompConfigObject :{ ").Append(base.ToString()).Append(" }\n");
			buf.Append("     ").Append("ServiceEndpointMatchConfig :{ ").Append("enabled:").Append(enabled);
			buf.Append(",   ").Append("entryPointType:").Append(entryPointType).Append(",   ").Append("\n");
			buf.Append(",   ").Append("entryPointTypeString:").Append(entryPointTypeString).Append(",   ").Append("\n");
			buf.Append("     ").Append("attachedEntity:").Append(attachedEntity).Append(",   ").Append("agentType:" + "(" + agentType + ")" + "\n");
			buf.Append("     ").Append("discoveryConfig:").Append(discoveryConfig).Append(" }\n").Append("}\n");
			return buf.ToString();
		}
	}

}
