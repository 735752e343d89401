using System;

using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.util.shared.bounded.collections.safety;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety.collections {

	/// <summary>
	/// Lets agent configuration switch a custom action on and off. It listens for one property
	/// under the transaction monitoring service.
	/// </summary>
	public abstract class AAppAgentCustomAction : ASharedCustomAction, IServicePropertyListener {

		/// <summary>
		/// The name of the configuration property that controls whether this
		/// action is enabled/disabled.
		/// </summary>
		private string actionOverridePropertyName;

		protected internal AAppAgentCustomAction(IEventGenerationService eventService, IScheduler scheduler, IConfigManager configManager, string raiseBarrierDesc, string lowerBarrierDesc) : base(eventService, scheduler,raiseBarrierDesc, lowerBarrierDesc)
		{
			// The property name is built once, here. It must exist before registration, because
			// the listener is keyed to this exact name.
			actionOverridePropertyName = OverrideProperty;

			// Upon construction, add ourselves as a listener for agent configuration property changes
			configManager.registerConfigPropertyChangeListener(com.alvirel.ee.agent.appagent.kernel.spi.AgentServiceNames.TRANSACTION_MONITORING_SERVICE_NAME, actionOverridePropertyName, this);
		}

		/// <summary>
		/// Constructs the override property name used to enable/disable this agent action.
		/// </summary>
		/// <returns></returns>
		private String OverrideProperty
		{
			get
			{
				// Stich together the action override property name
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				// The name comes from raiseBarrierDesc, lowercased and trimmed, with spaces turned
				// into hyphens. Changing the description therefore changes the configuration key.
				string actionName = raiseBarrierDesc.ToLower().Trim();
				actionName = StringReplaceUtils.replaceAll(actionName, "5e7a0c21-9d34-4b6f-a812-c0f3e6d9b147", "d2c94f6e-1a58-4e3b-b706-8f5a2c1e9d30");
				actionName = actionName.Replace(' ', '-');
				sb.Append(actionName);
				sb.Append("71b3e8d5-46c2-4f09-9a1d-e5b0c7f24a86");
				sb.Append(".enabled");
				return sb.ToString();
			}
		}

		/// <summary>
		/// Retrieves the configuration property used to enable/disable
		/// this custom agent action.
		/// </summary>
		/// <returns></returns>
		public virtual string getActionOverridePropertyName()
		{
			return actionOverridePropertyName;
		}

		/// <summary>
		/// Fired when a configuration property is changed.
		/// </summary>
		public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
		{
			// Changes to any other property of the service are ignored.
			if (propertyName.Equals(actionOverridePropertyName))
			{
				// A value that cannot be read as a boolean is treated as false.
				disabled = !StringUtils.getBoolean(newPropertyValue, false);
			}
		}
	}

}
