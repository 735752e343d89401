using System;

namespace com.alvirel.ee.agent.appagent.kernel.spi.data
{

	public interface IServiceConfig
	{
	  /// <summary>
	  /// If a service Config itself provides the implementation class name in the application config file then that takes precendence over
	  /// the one provided by the service itself.
	  /// </summary>
	  String getServiceImplementationClassName();

	  /// <summary>
	  /// If a service Config itself provides the implementation class path in the application config file then that takes precendence over
	  /// the one provided by the service itself.
	  /// </summary>
	  /// <summary>
	  /// Plain properties arrive here, while structured custom settings come through
	  /// getCustomConfig.
	  /// </summary>
	  com.alvirel.ee.util.csspecific.collections.ADMap<String, String> getConfigProperties();

	  com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceConfigData getCustomConfig();
	}

}
