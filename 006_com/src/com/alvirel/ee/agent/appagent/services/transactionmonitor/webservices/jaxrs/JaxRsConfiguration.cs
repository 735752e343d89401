/*
 * The constructor stores neither of its arguments, and servicePropertyChanged has an empty body,
 * so property change notifications leave no state behind in this class.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.jaxrs
{
	public class JaxRsConfiguration : IServicePropertyListener
	{
		public JaxRsConfiguration(IServiceConfig serviceConfig, IConfigManager configManager)
		{
		}

		public void servicePropertyChanged(string serviceName, string propertyName, string 
		                                   newPropertyValue)
		{
		}
	}
}
