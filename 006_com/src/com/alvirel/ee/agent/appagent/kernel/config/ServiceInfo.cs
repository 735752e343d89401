/*
 * Holds the descriptive data for one service: its name, required and optional dependency lists, an
 * enabled flag, and a configuration object. The name and the required dependency list are kept as
 * members of serviceState. The configuration is built once in the constructor from the class name,
 * properties, classpaths and config data.
 */
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.util.csspecific.collections;
namespace com.alvirel.ee.agent.appagent.kernel.config
{
	public class ServiceInfo : IServiceInfo
	{
		private readonly yr configuration;
		private no<string> optionalDependecies;
		private o serviceState;
		private readonly bool enabled;
		public ServiceInfo(string serviceName, string serviceClassName, no<string> serviceDependencies, no<string> optionalDeps, ns<string, string> props, string serviceClasspath, string serviceIntfClasspath, IServiceConfigData configData, bool enabled = true)
		{
			this.serviceState.r = serviceName;
			// Defaults to true and has no setter, so it is fixed for the life of the object.
			this.enabled = enabled;
			this.serviceState.y = serviceDependencies;
			this.optionalDependecies = optionalDeps;
			// getConfiguration returns this same instance on every call.
			this.configuration = new yr(serviceClassName, props, serviceClasspath, serviceIntfClasspath, configData);
		}
		public virtual void setServiceName(string serviceName)
		{
			this.serviceState.r = serviceName;
		}
		public virtual string getServiceName()
		{
			return this.serviceState.r;
		}
		public virtual IServiceConfig getConfiguration()
		{
			return this.configuration;
		}
		/// <summary>
		/// False only for a service the repository holds as disabled.
		/// </summary>
		public virtual bool isEnabled()
		{
			return this.enabled;
		}
		/// <summary>
		/// Writes the same list that the constructor filled from serviceDependencies, so
		/// getServicesDependingOn returns whichever of the two was stored last.
		/// </summary>
		public virtual void setDependentServices(no<string> dependentServices)
		{
			this.serviceState.y = dependentServices;
		}
		public virtual no<string> getServicesDependingOn()
		{
			return this.serviceState.y;
		}
		public virtual no<string> getOptionalDependecies()
		{
			return this.optionalDependecies;
		}
		public virtual void setOptionalDependecies(no<string> optionalDependecies)
		{
			this.optionalDependecies = optionalDependecies;
		}
	}
}
