/*
 * Keeps a registry of agent service descriptions in two concurrent dictionaries keyed by service
 * name, one for enabled and one for disabled services. The add methods wrap their arguments in a
 * ServiceInfo and store it under the service name, while the lookup and listing methods read from
 * these maps. getInfoForService checks the enabled map before the disabled one, so a name present
 * in both resolves to its enabled entry.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.kernel.config.xml;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.org.w3c.dom;


namespace com.alvirel.ee.agent.appagent.kernel.config
{
    using BT = com.alvirel.ee.agent.appagent.kernel.config.xml.AgentConfigTagNames;
using ServiceConfigDataTypes = com.alvirel.ee.agent.appagent.kernel.spi.data.ServiceConfigDataTypes;
using System.Collections.Concurrent;

    public class ServiceBootStrapRepository : IServiceBootStrapRepository
    {

        /// <summary>
        /// Disabled entries keyed by service name; the concurrent dictionary lets adds and lookups
        /// run from different threads without extra locking.
        /// </summary>
        private readonly IDictionary<string, ServiceInfo> disabledServices = new ConcurrentDictionary<string, ServiceInfo>();
        private IDictionary<string, ServiceInfo> enabledServices = new ConcurrentDictionary<string, ServiceInfo>();
        public virtual void addEnabledService(string serviceName, string serviceClassName, ISet<string> dependencies, ISet<string> optionalDependecies, IDictionary<string, string> serviceProperties, string serviceClassPath, string serviceIntfClassPath, IServiceConfigData configData)
        {
            // Indexer assignment replaces any earlier entry with the same name instead of
            // throwing, so the last call for a name wins.
            enabledServices[serviceName] = new ServiceInfo(serviceName, serviceClassName, dependencies, optionalDependecies, serviceProperties, serviceClassPath, serviceIntfClassPath, configData);       
        }

        public virtual void addDisabledService(string serviceName, string serviceClassName, ISet<string> dependencies, ISet<string> optionalDependencies, IDictionary<string, string> serviceProperties, string serviceClassPath, string serviceIntfClassPath, IServiceConfigData configData)
        {
            // Same overwrite rule as the enabled map; the trailing false passed to ServiceInfo is
            // the only difference from the enabled path.
            disabledServices[serviceName] = new ServiceInfo(serviceName, serviceClassName, dependencies, optionalDependencies, serviceProperties, serviceClassPath, serviceIntfClassPath, configData, false);
        }

        public virtual IServiceInfo getInfoForService(string serviceName)
        {
            ServiceInfo tmpObj;
            // When the name is absent, TryGetValue leaves tmpObj null, so the is-test below fails
            // and the lookup falls through to the disabled map.
            enabledServices.TryGetValue(serviceName, out tmpObj);
            if (tmpObj is IServiceInfo)
            {
                return tmpObj;
            }
            else
            {
                ServiceInfo disabledInfo;
                disabledServices.TryGetValue(serviceName, out disabledInfo);
                // Null when the name is in neither map.
                return disabledInfo;
            }
        }

        public virtual ISet<string> getEnabledServices()
        {
            return SetOperations.AsSet (enabledServices.Keys);
        }

        public virtual ISet<string> getDisabledServices()
        {
            return SetOperations.AsSet(disabledServices.Keys);
        }
    }
}
