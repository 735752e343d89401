/*
 * Looks up running services by name, or by the first entry whose runtime type implements a given
 * interface. It keeps the map it is given rather than a copy, so services added to that map later
 * are found too.
 */
using System;
using AlviRel.Utils.Collections;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.util.csspecific.collections;


namespace com.alvirel.ee.agent.appagent.kernel
{
    public class ServiceRegistry : IServiceRegistry
    {
        private readonly ADMap<string, Service> servicesMap;

        public ServiceRegistry(ADMap<string, Service> servicesMap)
        {
            this.servicesMap = servicesMap;
        }

        public virtual Service getService(string serviceName)
        {
            return servicesMap.get(serviceName);
        }

        public virtual Service getService(Type serviceIntfName)
        {
            // The first match in the map's iteration order wins; null when no service implements
            // the interface.
            foreach (string serviceName in servicesMap.Keys)
            {
                Service service = servicesMap.get(serviceName);
                if (ReflectionUtility.implementsInterface(service.GetType(), serviceIntfName))
                {
                    return service;
                }
            }
            return null;
        }
    }
}
