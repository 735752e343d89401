using System;

namespace com.alvirel.ee.agent.appagent.kernel.spi.data
{

	/// <summary>
	/// Type of objects in the IService boot strapping registry.
	/// </summary>
	/// <seealso cref="com.alvirel.ee.agent.appagent.kernel.spi.IServiceBootStrapRepository"/>
	public interface IServiceInfo
	{

	  String getServiceName();

	  IServiceConfig getConfiguration();

	  bool isEnabled();

	  /// <returns> set of services that this service depends on </returns>
	  com.alvirel.ee.util.csspecific.collections.ADHashSet<String> getServicesDependingOn();

	  /// <summary>
	  /// Kept apart from getServicesDependingOn, which lists the services this one depends on.
	  /// </summary>
	  com.alvirel.ee.util.csspecific.collections.ADHashSet<String> getOptionalDependecies();

	}
}
