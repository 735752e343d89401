using System;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{

	/// <summary>
	/// This is a registry for actual services. Rather than typing strings in all the call sites to get the service that you want
	/// there is one place you go to ask for services that you want.
	/// </summary>
	public interface IServiceRegistry
	{

	  /// <summary>
	  /// Services can be looked up either by name or by interface type.
	  /// </summary>
	  Service getService(String serviceName);
	  Service getService(Type serviceIntfName);
	}

}
