/*
 * Holds what is known about one service: its name, whether it is enabled, the services it depends
 * on, its optional dependencies, and a ServiceConfig built from the class name, properties and
 * config data. The name and both dependency sets can be replaced after construction; the config
 * and enabled flag are fixed.
 */
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.kernel.config
{
	public class ServiceInfo : IServiceInfo
	{
		private string serviceName;

		private readonly ServiceConfig serviceConfig;

		private ADHashSet<string> dependentServices;

		private ADHashSet<string> optionalDependecies;

		private readonly bool enabled;

		/// <summary>
		/// Stores the dependency sets as the given references, so later changes to those sets by
		/// the caller show through the getters; enabled defaults to true.
		/// </summary>
		public ServiceInfo(string serviceName, string serviceClassName, ADHashSet<string> serviceDependencies, ADHashSet<string> optionalDeps, ADMap<string, string> props, IServiceConfigData configData, bool enabled = true)
		{
			this.serviceName = serviceName;
			this.enabled = enabled;
			dependentServices = serviceDependencies;
			optionalDependecies = optionalDeps;
			serviceConfig = new ServiceConfig(serviceClassName, props, configData);
		}

		public virtual void setServiceName(string serviceName)
		{
			this.serviceName = serviceName;
		}

		public virtual string getServiceName()
		{
			return serviceName;
		}

		public virtual IServiceConfig getConfiguration()
		{
			return serviceConfig;
		}

		/// <summary>
		/// False only for a service the repository holds as disabled.
		/// </summary>
		public virtual bool isEnabled()
		{
			return enabled;
		}

		public virtual void setDependentServices(ADHashSet<string> dependentServices)
		{
			this.dependentServices = dependentServices;
		}

		/// <summary>
		/// Returns the set given as serviceDependencies or set with setDependentServices.
		/// </summary>
		public virtual ADHashSet<string> getServicesDependingOn()
		{
			return dependentServices;
		}

		public virtual ADHashSet<string> getOptionalDependecies()
		{
			return optionalDependecies;
		}

		public virtual void setOptionalDependecies(ADHashSet<string> optionalDependecies)
		{
			this.optionalDependecies = optionalDependecies;
		}
	}
}
