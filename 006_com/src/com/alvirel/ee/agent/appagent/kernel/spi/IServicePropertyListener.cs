using System;
namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	/// <summary>
	/// This is an interface to listen to only the specific properties of the servie config, for now only String type properties are allowed.
	/// </summary>
	public interface IServicePropertyListener
	{

	  /// <summary>
	  /// Values always arrive as strings, so any conversion has to happen inside the listener.
	  /// </summary>
	  void servicePropertyChanged(String serviceName, String propertyName, String newPropertyValue);
	}
}
