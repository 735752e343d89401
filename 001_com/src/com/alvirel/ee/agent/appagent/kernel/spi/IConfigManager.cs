using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    /// <summary>
    /// Service used to manage agents configuration.
    /// </summary>
    public interface IConfigManager
    {
        /// <summary>
        /// Called by the life cycle manager to initial this implementation.
        /// </summary>
        /// <param name="lifeCycleManager">The life cycle manager that called this implementation to initial.</param>
        void initialize(ILifeCycleManager lifeCycleManager);

        /// <summary>
        /// returns the configChannel.
        /// </summary>
        /// <returns>the config channel associated with this config manager.</returns>
        IConfigurationChannel getIConfigChannel();

        /// <summary>
        /// This method is used to get the configuration for a specified service.
        /// </summary>
        /// <param name="serviceName">String of the service name for requested configuration.</param>
        /// <returns>The IServiceInfo for the service name.</returns>
        IServiceInfo getServiceConfig(string serviceName);

        /// <summary>
        /// Returns the repository of service bootstrap information.
        /// </summary>
        IServiceBootStrapRepository getServiceBootstapInfo();

        /// <summary>
        /// This method is used to supply a listener to be called when the configuration for a service is changed.
        /// </summary>
        /// <param name="listenerName">Unique name for the listener, if name is already used it will be replaced with value supplied.</param>
        /// <param name="serviceConfigListener">The IServiceConfigListener.</param>
        void registerConfigDataChangeListener(string listenerName, IServiceConfigListenerBase serviceConfigListener);

        /// <summary>
        /// This method is used to supply a listener to be called when the configuration for a service is changed.
        /// </summary>
        /// <param name="listenerName">Unique name for the listener, if name is already used it will be replaced with value supplied.</param>
        /// <param name="propertyName">The name of the property the call back is interested in.</param>
        /// <param name="serviceConfigListener">The IServiceConfigListener.</param>
        void registerConfigPropertyChangeListener(string listenerName, string propertyName, IServicePropertyListener serviceConfigListener);

        /// <summary>
        /// This method is used to supply a listener to be called when the configuration for a service is changed.
        /// Can used to register a single callback for multiple properties.
        /// </summary>
        /// <param name="listenerName">Unique name for the listener, if name is already used it will be replaced with value supplied.</param>
        /// <param name="propertyNames">Array of names that the call back is interested in.</param>
        /// <param name="serviceConfigListener">The IServiceConfigListener.</param>
        void registerConfigPropertyChangeListener(string listenerName, string[] propertyNames, IServicePropertyListener serviceConfigListener);

        /// <summary>
        /// This method is used to supply a listener to be called when the configuration for a service is changed.
        /// Can used to register a single callback for multiple properties.
        /// </summary>
        /// <param name="serviceName">Name of the service for which config is monitored.</param>
        /// <param name="propertyNames">Collection of names that the call back is interested in.</param>
        /// <param name="serviceConfigListener">The IServiceConfigListener.</param>
        void registerConfigPropertyChangeListener(string serviceName, ICollection<string> propertyNames, IServicePropertyListener serviceConfigListener);

        /// <summary>
        /// This method is used to supply a listener to be called when specified parts of the AgentBaseConfig is changed.
        /// </summary>
        /// <param name="name">Unique name for the listener, if name is already used it will be replaced with value supplied.</param>
        /// <param name="listener">The IAgentXMLServiceConfigListener.</param>
        void registerAgentXMLConfigChangeListener(string name, IAgentXMLServiceConfigListener listener);

        /// <summary>
        /// This method is used to supply a listener to be called when a specified configuration file is modified.
        /// </summary>
        /// <param name="fileName"> the full path of the file to watch </param>
        /// <param name="listener"> the listener object implementing the IConfigFileChangeListener interface</param>
        void registerConfigFileChange(string fileName, IConfigFileChangeListener listener);

        /// <summary>
        /// This method is used to supply a listener to be called anytime ANY config change is made. Generally 
        /// this will be called only a single time and the listener will be responsible for re-validation of all 
        /// the config.
        /// </summary>
        void registerConfigPropertyChangeListener(object listener);

        /// <summary>
        /// This method is used to request that the ConfigurationChannel, the ConfigurationChannelExecutorService and the configManager instance be shutdown.
        /// </summary>
        void shutdown();

        /// <summary>
        /// Method to get values specific node whether from agent config properties or command line node properties. (Command line node property takes preference)
        /// </summary>
        /// <param name="key">Key to the property</param>
        /// <returns>Value of the property if exists, null otherwise</returns>
        string getNodeProperty(string key);

        /// <summary>
        /// The runtime directory as seen by configuration handling.
        /// </summary>
        string getAgentRuntimeDir();

        /// <summary>
        /// The trust store used for certificate checks.
        /// </summary>
        KeyStore getTrustStore();
    }
}
