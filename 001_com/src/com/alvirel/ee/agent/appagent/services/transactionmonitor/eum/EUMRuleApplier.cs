/*
 * Declares a rule applier whose constructor and every method, covering manual, parsing and
 * attribute-injection rule updates, configuration and property changes, start, and enabling or
 * disabling rules, have empty bodies. Each call returns at once, the class keeps no fields, and so
 * no call order matters and no argument, null included, is read.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.eum {
    
	using EUMInjectionRule = com.alvirel.ee.controller.api.dto.EUMInjectionRule;
	using EUMParserRule = com.alvirel.ee.controller.api.dto.EUMParserRule;
	using IAppAgentConfigurationRequest = com.alvirel.ee.rest.controller.request.spi.IAppAgentConfigurationRequest;
	using EUMAttributeInjectionConfig = com.alvirel.ee.agent.appagent.services.transactionmonitor.eum.config.EUMAttributeInjectionConfig;

	public class EUMRuleApplier
	{

		public EUMRuleApplier()
		{

		}

		public void updateManualRules(EUMInjectionRule[] rules)
		{

		}

		public void updateParsingRules(EUMParserRule[] parsingRules)
		{

		}

		public void updateAttributeInjectionRules(EUMAttributeInjectionConfig attributeConfig)
		{
		}

		public void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest appAgentConfigRequest)
		{

		}

		public void start()
		{

		}

		public void serviceConfigChanged(IAppAgentConfigurationRequest serviceConfigData)
		{

		}

		public void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
		{

		}

		public void enableOotbRules()
		{

		}

		public void disableAllRules()
		{

		}

		internal void enableResponseMarkerRules()
		{
		}

		internal void disableResponseMarkerRules()
		{

		}

	}

}
