/*
 * Keeps registered services in two maps keyed by service name, one for enabled services and one
 * for disabled ones. Each entry is a ServiceInfo built from the class name, dependencies,
 * properties and config data. Lookup by name checks the enabled map first and falls back to the
 * disabled one, and the two name sets can be read separately.
 */
namespace com.alvirel.ee.agent.appagent.kernel.config
{

	using IServiceBootStrapRepository = com.alvirel.ee.agent.appagent.kernel.spi.IServiceBootStrapRepository;
	using IServiceConfigData = com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfigData;
	using IServiceInfo = com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceInfo;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;

	using com.alvirel.ee.util.csspecific.collections;

	public class ServiceBootStrapRepository : IServiceBootStrapRepository
	{
		private readonly ADMap<string, ServiceInfo> serviceConfigMap = new ADHashMap<string, ServiceInfo>();
		/// <summary>
		/// Disabled entries are built with a trailing false argument to ServiceInfo, while enabled
		/// entries use the constructor without it.
		/// </summary>
		private readonly ADMap<string, ServiceInfo> disabledServiceConfigMap = new ADHashMap<string, ServiceInfo>();

		public virtual void addEnabledService(string serviceName, string serviceClassName, ADHashSet<string> dependencies, ADHashSet<string> optionalDependecies, ADMap<string, string> serviceProperties, IServiceConfigData configData)
		{
			serviceConfigMap.put(serviceName, new ServiceInfo(serviceName, serviceClassName, dependencies, optionalDependecies, serviceProperties, configData));
		}

		public virtual void addDisabledService(string serviceName, string serviceClassName, ADHashSet<string> dependencies, ADHashSet<string> optionalDependencies, ADMap<string, string> serviceProperties, IServiceConfigData configData)
		{
			disabledServiceConfigMap.put(serviceName, new ServiceInfo(serviceName, serviceClassName, dependencies, optionalDependencies, serviceProperties, configData, false));
		}

		public virtual IServiceInfo getInfoForService(string serviceName)
		{
			// A name present in both maps resolves to the enabled entry; a name in neither gets
			// whatever the disabled map returns for a missing key.
			if (serviceConfigMap.@get(serviceName) != null)
			{
				return serviceConfigMap.@get(serviceName);
			}
			else
			{
				return disabledServiceConfigMap.@get(serviceName);
			}
		}

		/// <summary>
		/// The name set comes from CollectionHelper over the map keys, so it reflects services
		/// added up to this call.
		/// </summary>
		public virtual ADHashSet<string> getEnabledServices()
		{
			return CollectionHelper.getAllKeys(serviceConfigMap);
		}

		public virtual ADHashSet<string> getDisabledServices()
		{
			return CollectionHelper.getAllKeys(disabledServiceConfigMap);
		}
	}

}
