using System;
using com.alvirel.ee.agent.commonservices.config;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	/// <summary>
	/// This is the main configuration interface, which holds the running config.
	/// 
	/// Different revisions of this config should be able to be passed to things running in the Agent context, so that
	/// consistenct is maintained when using this configuration in things like transactions.
	/// </summary>
	public interface IConfigurationChannel
	{

	  /// <summary>
	  /// Get a specific context to glue a channel to a feature.
	  /// </summary>
	  IConfigurationChannelContext getConfigurationContext();

	  /// <param name="key"> the new account key</param>
	  void setAccountKey(String key);

	  /// <summary>
	  /// The account key is being returned as is ( not a copy).
	  /// </summary>
	  String getAccountKey();

	  bool isStopReportingData();

	  bool isInitialized();

	  /// <summary>
	  /// Combines isInitialized and isAgentEnabled in a single call.
	  /// </summary>
	  bool isInitializedAndAgentEnabled();

	  /// <summary>
	  /// Returns the host of the controller.
	  /// </summary>
	  String getControllerHost();

	  /// <summary>
	  /// Combine with getControllerHost to address the controller.
	  /// </summary>
	  int getControllerPort();

	  String getMachineID();

	  String getNodeIDString();

	  /// <summary>
	  /// Numeric form of getNodeIDString; getComponentID pairs with getComponentIDString in the
	  /// same way.
	  /// </summary>
	  long getNodeID();

	  String getComponentIDString();

	  long getComponentID();

	  String getApplicationID();

	  String getVendorID();

	  String getServerID();

	  /// <summary>
	  /// Returns the handler of the time skew to the controller.
	  /// </summary>
	  /// <returns> the skew handle </returns>
	  com.alvirel.ee.agent.commonservices.timeskewhandling.spi.IControllerTimeSkewHandler getSkewHandler();

	  bool isTestMode();

	  void setServerVersion(String serverVersion);

	  /// <summary>
	  /// Whether the agent is enabled.
	  /// </summary>
	  bool isAgentEnabled();

	  bool isRegistered();

	  String getApplicationName();

	  String getComponentName();

	  String getComponentNodeName();

	  String getUniqueHostInformation();

	  com.alvirel.ee.util.version.ou getControllerVersion();

	  String getAccountKeyJava();

	  /// <summary>
	  /// Add a service that wants to be updated when a new configuration is available. This
	  /// will be called every time the configuration changes.
	  /// </summary>
	  void addListener(String serviceName, IServiceConfigListenerBase listener);

	  String getAccountGUID();

	  String getControllerGUID();

	  bool isSelfService();

	  bool isComponentNameGenerated();

	  /// <summary>
	  /// Pair each registration with deregisterRegistrationCompleteListener for the same object.
	  /// </summary>
	  void registerRegistrationCompleteListener(IConfigChannelRegistrationCompleteListener newListener);

	  void deregisterRegistrationCompleteListener(IConfigChannelRegistrationCompleteListener listener);

	  void receivedContinuingTranFromSameComponent(String componentId);

	  bool isSupportCrossAppCorrelation();

	  int getFullConfigRequestsCount();

	  /// <summary>
	  /// Unlike addListener, connectivity listeners are added without a service name.
	  /// </summary>
	  void addEventListener(com.alvirel.ee.agent.commonservices.config.IConnectivityEventListener configurationListener);

	}
}
