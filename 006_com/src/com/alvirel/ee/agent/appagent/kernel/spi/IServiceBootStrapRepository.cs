using System;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{

	/// <summary>
	/// Interface to access the boot strap service information.  This repository can be queried by the <seealso cref="IKernel"/> or the
	/// <seealso cref="IMachineAgent"/> component to get service configuration information, get a list of enabled services and a list of
	/// disabled services.
	/// </summary>
	public interface IServiceBootStrapRepository
	{

	  com.alvirel.ee.agent.appagent.kernel.spi.data.IServiceInfo getInfoForService(String serviceName);

	  /// <summary>
	  /// Enabled and disabled service names are returned by separate calls.
	  /// </summary>
	  ADHashSet<String> getEnabledServices();

	  ADHashSet<String> getDisabledServices();
	}

}
