/*
 * Builds, once at construction, a lookup from each configuration property name to the service that
 * owns it, reading an XML resource obtained through ConfigPropertyMapHelper. Properties under the
 * root's first configuration-properties element map to KERNEL_PROPS, and properties of each
 * agent-service element map to that element's name attribute. Entries are written in document
 * order with put, so a name listed in several places keeps the last owner seen. After
 * construction, setKernelProperty and setServiceNameForProperty add or overwrite entries in the
 * same concurrent map.
 */
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.xml;
using System;
using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{

    /// <summary>
    /// Store names of all configproperties
    /// </summary>
    public class ConfigPropertyMap : AgentConfigTagNames
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.CONFIG.ConfigPropertyMap");

        private ADConcurrentHashMap<string, string> propertyKeyToServiceName;

        /// <summary>
        /// Parse failures are logged and swallowed, so the object is still created. The map is
        /// assigned first thing in initPropKeyToServiceNameMap, so after a failure it holds only
        /// the entries put before it.
        /// </summary>
        internal ConfigPropertyMap()
        {
            try
            {
                initPropKeyToServiceNameMap();
            }
            catch (Exception e)
            {
                logger.Error(e, "Error in initializing configuration map cache");
            }
        }

        internal string getServiceNameForProperty(string propertyName)
        {
            return propertyKeyToServiceName.@get(propertyName);
        }

        /// <summary>
        /// The argument order matters: serviceName comes first, yet the entry is keyed by
        /// propertyName, replacing any owner already recorded for it.
        /// </summary>
        internal void setServiceNameForProperty(string serviceName, string propertyName)
        {
            propertyKeyToServiceName.put(propertyName, serviceName);
        }

        /*
	     * This property is set in Body. Since there is no mapping for properties from body, this can be used to set kernel property. 
	     */
        public void setKernelProperty(string propertyName)
        {
            // Overwrites any service owner read from the XML, so the property is treated as a
            // kernel property from then on.
            propertyKeyToServiceName.put(propertyName, KERNEL_PROPS);
            if (logger.IsDebugEnabled)
            {
                logger.Debug($"Adding kernel property to config property map {propertyName}");
            }
        }

        private void initPropKeyToServiceNameMap()
        {
            propertyKeyToServiceName = new ADConcurrentHashMap<string, string>();
            // 1. Read Agent culture configurations(kernel properties)
            Document configurationXML = XMLParseUtility.getXmlDocumentFromInputStream(ConfigPropertyMapHelper.getResourceAsStreamForThisClassloader(this));
            Element childNode = XMLParseUtility.getFirstDirectChildUnderWithName(configurationXML.getDocumentElement(), CONFIGURATION_PROPERTIES);
            //  Add all kernel(culture) properties to Map
            if (childNode != null)
            {
                // Only the property names are used; the values parsed alongside them are dropped.
                ADMap<string, string> properties = XMLParseUtility.getPropertiesForElementAsMap(childNode, PROPERTY);
                foreach (string property in properties.Keys)
                {
                    propertyKeyToServiceName.put(property, KERNEL_PROPS);
                }
            }

            // 2. Read Agent services configuration 
            Element agentServicesNode = XMLParseUtility.getFirstDirectChildUnderWithName(configurationXML.getDocumentElement(), AGENT_SERVICES);
            //  For each service(performance monitoring, business monitoring etc.) define a map which contains its properties.
            foreach (Element agentService in XMLParseUtility.getListOfDirectSiblingsUnderWithName(agentServicesNode, AGENT_SERVICE))
            {
                //  Add all service(type - Business Insights, performance monitoring etc.) properties to Map.
                string serviceName = XMLParseUtility.getAttributeMapForElement(agentService).@get(NAME);
                childNode = XMLParseUtility.getFirstDirectChildUnderWithName(agentService, CONFIGURATION_PROPERTIES);
                if (childNode == null)
                {
                    // disable/enable services only node - no prop list defined, get out
                    continue;
                }
                ADMap<string, string> serviceProperties = XMLParseUtility.getPropertiesForElementAsMap(childNode, PROPERTY);
                if (serviceProperties != null && !serviceProperties.isEmpty())
                {
                    foreach (string serviceProperty in serviceProperties.Keys)
                    {
                        // For example, if the kernel properties list a name and a later service
                        // also lists it, this put replaces KERNEL_PROPS with that service's name.
                        propertyKeyToServiceName.put(serviceProperty, serviceName);
                    }
                }
            }
            printProperties();
        }

        private void printProperties()
        {
            // The check keeps the full key walk, with its second lookup per key, from running
            // unless trace logging is on.
            if (logger.IsTraceEnabled)
            {
                logger.Trace("Config property map initialized >>");
                ADIterator<string> it = propertyKeyToServiceName.keySetIterator();
                while (it.hasNext())
                {
                    string key = it.next();
                    logger.Trace($"name [{key}], value [{propertyKeyToServiceName.@get(key)}]");
                }
            }
        }

    }
}
