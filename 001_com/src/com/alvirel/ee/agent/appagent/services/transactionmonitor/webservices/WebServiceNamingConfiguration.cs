/*
 * Tracks two Transaction Monitoring Service properties, the web-service naming scheme and its
 * details, and keeps them in a map under the keys uri-length and segment-length. The constructor
 * registers this object for changes to both properties. Each change rebuilds the map from the
 * previous values plus the new one, and getProperties hands the current map to readers.
 */
using System;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices {
    public class WebServiceNamingConfiguration : IServicePropertyListener {
        private const String NAMING_SCHEME_PROPERTY = "web-service-naming-scheme";
        private const String SCHEME_DETAILS_PROPERTY = "web-service-scheme-details";
        /// <summary>
        /// Null until the first change produces a value. Each update swaps in a new map, so a map
        /// already handed out is never changed afterward.
        /// </summary>
        private ADMap<String, String> namingProperties;

        public WebServiceNamingConfiguration(IServiceConfig serviceConfig, IConfigManager configManager) {
            configManager.registerConfigPropertyChangeListener("TransactionMonitoringService",
                    new String[] { NAMING_SCHEME_PROPERTY, SCHEME_DETAILS_PROPERTY }, this);
        }

        /// <summary>
        /// Example: with uri-length a stored, a details change to b yields uri-length a and
        /// segment-length b. A null new value drops that key, and if no key is left the old map
        /// stays in place.
        /// </summary>
        public virtual void servicePropertyChanged(String serviceName, String propertyName, String newPropertyValue) {
            String namingScheme = null;
            String schemeDetails = null;
            if (namingProperties != null) {
                namingScheme = namingProperties.get("uri-length");
                schemeDetails = namingProperties.get("segment-length");
            }
            if (propertyName.Equals(NAMING_SCHEME_PROPERTY)) {
                namingScheme = newPropertyValue;

            } else if (propertyName.Equals(SCHEME_DETAILS_PROPERTY)) {
                schemeDetails = newPropertyValue;
            }

            ADMap<String, String> properties = new ADHashMap<String, String>();
            if (namingScheme != null) {
                properties.put("uri-length", namingScheme);
            }
            if (schemeDetails != null) {
                properties.put("segment-length", schemeDetails);
            }
            if (properties.Count > 0) {
                namingProperties = properties;
            } 
        }

        public virtual ADMap<String, String> getProperties() {
            return namingProperties;
        }

    }
}
