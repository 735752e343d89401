using System;
using AlviRel.Utils.Wrappers;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{

	/// <summary>
	/// ConfigManager is the agent ConfigManager component to manage the loading of the agent's config infomation from
	/// from a configuration source (such as a file), and make that information available at runtime (for services).
	/// 
	/// Each service is configured based on data in the boot strap XML file that then says what needs to be pulled from the
	/// remote config server.
	/// 
	/// After configure, the agent will be able to get its config from remote or local, and can put together a BOOTSTRAP file at the end
	/// so that the next time, when it records, it can use that as starting file and replace with Remote one as needed to start with.
	/// 
	/// Remote config only will have 1 level of change to any info, that is, the boot will always register stuff so it can know
	/// what node, what controller etc.
	/// </summary>
	public interface IConfigManager
	{

	  /// <summary>
	  /// Initialize this config manager by using information from the bootstrap config information.
	  /// </summary>
	  /// <param name="lifeCycleManager"> the lifecycle manager who we are going to tell about the status of the configuration,
	  /// such as service up, services enabled, etc </param>
	  void initialize(ILifeCycleManager lifeCycleManager);

	  /// <summary>
	  /// Get a handle on the config channel that communicates with the Configuration server
	  /// The Configuration channel is what servicesservices and components in the agent need to hook into, to listen for
	  /// configuration changed events,
	  /// to register new properties to be configured and to manage restart/re-registration of the agent's config information to the
	  /// Configuration server etc
	  /// </summary>
	  IConfigurationChannel getIConfigChannel();

	  /// <summary>
	  /// Looks up a single service by name; IServiceBootStrapRepository.getInfoForService offers
	  /// the same lookup over the bootstrap data.
	  /// </summary>
	  com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceInfo getServiceConfig(String serviceName);

	  /// <summary>
	  /// Exposes the bootstrap data, including the names of enabled and disabled services.
	  /// </summary>
	  IServiceBootStrapRepository getServiceBootstapInfo();

	  /// <summary>
	  /// Register a config data change listener. A config data change listener can only listen to a whole service config getting
	  /// changed.
	  /// </summary>
	  void registerConfigDataChangeListener(String listenerName, IServiceConfigListenerBase serviceConfigListener);

	  /// <summary>
	  /// Register specific config data change listener. A config data change listener can only listen to a whole service config
	  /// getting changed.
	  /// </summary>
	  void registerConfigPropertyChangeListener(String listenerName, String propertyName, IServicePropertyListener serviceConfigListener);

	  /// <summary>
	  /// Register a config proporty change listener for multiple properties. A config property change listener can listen to a whole service config
	  /// property getting changed..
	  /// </summary>
	  void registerConfigPropertyChangeListener(String listenerName, String[] propertyNames, IServicePropertyListener serviceConfigListener);

	  /// <summary>
	  /// Register a config propery change listener for multiple properties. A config property change listener can listen to a whole service config
	  /// property getting changed..
	  /// </summary>
	  void registerConfigPropertyChangeListener(String serviceName, ICollection<String> propertyNames, IServicePropertyListener serviceConfigListener);

	  /// <summary>
	  /// This listener receives IServiceConfigData, the custom XML part of a service config, rather
	  /// than individual property values. Property listeners, by contrast, only ever see String
	  /// values.
	  /// </summary>
	  void registerAgentXMLConfigChangeListener(String name, IAgentXMLServiceConfigListener listener);

	  /// <summary>
	  /// Register that the given fileName file would tell its setConfig to do a onChnage if any changes are made
	  /// 
	  /// </summary>
	  /// <param name="fileName"> </param>
	  /// <param name="listener"> </param>
	  void registerConfigFileChange(String fileName, IConfigFileChangeListener listener);

	  /// <param name="listener"> listener to register </param>
	  void registerConfigPropertyChangeListener(Object listener);

	  /// <summary>
	  /// Ends the lifecycle that initialize began.
	  /// </summary>
	  void shutdown();

	  /// <summary>
	  /// Node properties are looked up by string key; IDynamicServiceManager.getNodeProperty offers
	  /// the same lookup.
	  /// </summary>
	  String getNodeProperty(String key);

	  File getAppAgentConfigFileToUse();

	  /// <summary>
	  /// The same accessor appears on IAgentKernel, IServiceContext and IAgentInstallManager.
	  /// </summary>
	  String getAgentRuntimeDir();
	}
}
