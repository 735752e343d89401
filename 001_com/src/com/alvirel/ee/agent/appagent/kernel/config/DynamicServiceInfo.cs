/*
 * Extends the base service description with a jar file name and a flag. Both are fixed at
 * construction and returned unchanged by their getters, while the name, class, dependencies,
 * properties and config data are passed to the base constructor.
 */
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.kernel.config
{
	public class DynamicServiceInfo : ServiceInfo, IDynamicServiceInfo
	{
		private readonly string serviceJarFileName;
		private readonly bool usesMBeans;

		public DynamicServiceInfo(string serviceName, string serviceClassName, ADHashSet<string> serviceDependencies, ADHashSet<string> optionalDeps, ADMap<string, string> props, IServiceConfigData configData, string serviceJarFileName, bool usesMBeans) : base(serviceName, serviceClassName, serviceDependencies, optionalDeps, props, configData)
		{
			this.serviceJarFileName = serviceJarFileName;
			this.usesMBeans = usesMBeans;
		}

		public virtual string getServiceJarFileName()
		{
			return serviceJarFileName;
		}

		public virtual bool isUsesMBeans()
		{
			return usesMBeans;
		}
	}

}
