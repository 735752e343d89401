/*
 * Carries a CustomLoggerDefinition as an ITransformationRuleContext, so a transformation rule can
 * later read back the definition it was built from.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
	using ITransformationRuleContext = com.alvirel.ee.agent.appagent.services.bciengine.spi.ITransformationRuleContext;
	using CustomLoggerDefinition = com.alvirel.ee.controller.api.dto.CustomLoggerDefinition;

	public class CustomLoggerMatchRuleContext : ITransformationRuleContext
	{
		private CustomLoggerDefinition customLoggerDefinition;

		/// <summary>
		/// The definition is stored as given, without a null check.
		/// </summary>
		public CustomLoggerMatchRuleContext(CustomLoggerDefinition customLoggerDefinition)
		{
			this.customLoggerDefinition = customLoggerDefinition;
		}

		public virtual CustomLoggerDefinition getCustomLoggerDefinition()
		{
			return customLoggerDefinition;
		}
	}
}
