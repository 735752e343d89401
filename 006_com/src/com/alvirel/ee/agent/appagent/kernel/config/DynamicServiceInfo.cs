/*
 * Adds to ServiceInfo the name of a service's jar file. Every other argument goes unchanged to the
 * base constructor, and enabled is left at its default of true.
 */
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.util.csspecific.collections;
namespace com.alvirel.ee.agent.appagent.kernel.config
{
	public class DynamicServiceInfo : ServiceInfo, IDynamicServiceInfo, IServiceInfo
	{
		/// <summary>
		/// Set only in the constructor and returned as is by getServiceJarFileName.
		/// </summary>
		private readonly string serviceJarFileName;
		public DynamicServiceInfo(string serviceName, string serviceClassName, no<string> serviceDependencies, no<string> optionalDeps, ns<string, string> props, string serviceClasspath, string serviceIntfClasspath, IServiceConfigData configData, string serviceJarFileName) : base(serviceName, serviceClassName, serviceDependencies, optionalDeps, props, serviceClasspath, serviceIntfClasspath, configData)
		{
			this.serviceJarFileName = serviceJarFileName;
		}
		public virtual string getServiceJarFileName()
		{
			return this.serviceJarFileName;
		}
	}
}
