/*
 * Base for custom actions that a configuration property can switch off at run time. The
 * constructor builds a property name from the raise-barrier description and registers this object
 * for changes to that property under the TransactionMonitoringService service. When the property
 * changes, the inherited disabled flag is set from the new boolean value. Subclasses supply the
 * raise and lower behaviour.
 */
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety.collections
{

	using IConfigManager = com.alvirel.ee.agent.appagent.kernel.spi.IConfigManager;
	using IServicePropertyListener = com.alvirel.ee.agent.appagent.kernel.spi.IServicePropertyListener;
	using IEventGenerationService = com.alvirel.ee.agent.commonservices.eventgeneration.IEventGenerationService;
	using IAgentScheduledExecutorService = com.alvirel.ee.util.spi.IAgentScheduledExecutorService;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
	using StringRegexOperations = com.alvirel.ee.util.stringop.StringRegexOperations;
	using ASharedCustomAction = com.alvirel.ee.agent.util.shared.bounded.collections.safety.ASharedCustomAction;

	public abstract class AAppAgentCustomAction : ASharedCustomAction, IServicePropertyListener
	{

		private readonly string actionOverridePropertyName;

		protected internal AAppAgentCustomAction(IEventGenerationService eventService, IAgentScheduledExecutorService scheduler, IConfigManager configManager, string raiseBarrierDesc, string lowerBarrierDesc) : base(eventService, scheduler, raiseBarrierDesc, lowerBarrierDesc)
		{
			// The base constructor runs first and stores raiseBarrierDesc, which
			// createOverridePropertyName reads. The name must exist before registering, because
			// the listener compares against it.
			actionOverridePropertyName = createOverridePropertyName();
			configManager.registerConfigPropertyChangeListener("TransactionMonitoringService", actionOverridePropertyName, this);
		}

		private string createOverridePropertyName()
		{
			StringBuilder strBuilder = new StringBuilder();

			// Example: "Pause transaction monitoring" is lower-cased and trimmed, any run of
			// whitespace becomes one space, and spaces become hyphens, giving
			// "pause-transaction-monitoring". Appending "-" and "override" yields
			// "pause-transaction-monitoring-override".
			string raiseBarrierDescFormatted = raiseBarrierDesc.ToLower().Trim();
			raiseBarrierDescFormatted = StringRegexOperations.replaceAll(raiseBarrierDescFormatted, "\\s+", " ");
			raiseBarrierDescFormatted = raiseBarrierDescFormatted.Replace(' ', '-');
			strBuilder.Append(raiseBarrierDescFormatted);
			strBuilder.Append("-");
			strBuilder.Append("override");

			return strBuilder.ToString();
		}

		public virtual string getActionOverridePropertyName()
		{
			return actionOverridePropertyName;
		}

		public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
		{
			// Changes to other properties are ignored. The comparison is exact and case-sensitive.
			if (propertyName.Equals(actionOverridePropertyName))
			{
				// A value that cannot be parsed uses false as the fallback, which leaves the
				// action enabled.
				disabled = StringOperations.safeParseBoolean(newPropertyValue, false);
			}
		}

	}

}
