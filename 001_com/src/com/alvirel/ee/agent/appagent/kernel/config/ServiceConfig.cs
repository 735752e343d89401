/*
 * Holds a service implementation class name together with its string property map and custom
 * config data, and returns each exactly as given to the constructor.
 */
namespace com.alvirel.ee.agent.appagent.kernel.config
{

	using IServiceConfig = com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfig;
	using IServiceConfigData = com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfigData;
	using com.alvirel.ee.util.csspecific.collections;

	public class ServiceConfig : IServiceConfig
	{
		private readonly string serviceClassName;
		/// <summary>
		/// The map reference is stored and returned as it is, so changes a caller makes to it are
		/// visible through getConfigProperties.
		/// </summary>
		private readonly ADMap<string, string> props;
		private readonly IServiceConfigData serviceConfigData;

		public ServiceConfig(string serviceClassName, ADMap<string, string> props, IServiceConfigData configData)
		{
			this.serviceClassName = serviceClassName;
			this.props = props;
			this.serviceConfigData = configData;
		}

		public virtual string getServiceImplementationClassName()
		{
			return serviceClassName;
		}

		public virtual ADMap<string, string> getConfigProperties()
		{
			return props;
		}

		public virtual IServiceConfigData getCustomConfig()
		{
			return serviceConfigData;
		}
	}
}
