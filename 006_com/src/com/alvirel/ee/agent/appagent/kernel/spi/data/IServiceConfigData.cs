using System;

namespace com.alvirel.ee.agent.appagent.kernel.spi.data
{

	/// <summary>
	/// A type to read any custom configuration of a service from the app-agent-config.xml file.
	/// </summary>
	public interface IServiceConfigData
	{

	  /// <summary>
	  /// Returns a nullable value; XML is the only type defined.
	  /// </summary>
	  System.Nullable<ServiceConfigDataTypes> getConfigType();

	  Object getConfigElement();

	}

	public enum ServiceConfigDataTypes
	{
		XML
	}
}
