/*
 * Extends IServiceInfo with the file name of the service's jar.
 */
using System;
namespace com.alvirel.ee.agent.appagent.kernel.spi.data
{

	public interface IDynamicServiceInfo : IServiceInfo
	{
	  String getServiceJarFileName();
	}

}
