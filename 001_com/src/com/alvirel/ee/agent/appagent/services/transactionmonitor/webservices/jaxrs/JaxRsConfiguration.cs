/*
 * Implements the service-property listener contract with an empty constructor and an empty
 * servicePropertyChanged, so it keeps no state and does not react to property changes.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices.jaxrs {
    public class JaxRsConfiguration : IServicePropertyListener {
        public JaxRsConfiguration(IServiceConfig serviceConfig, IConfigManager configManager) {
        }

        public void servicePropertyChanged(String serviceName, String propertyName, String newPropertyValue) {
        }
    }
}
