namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	/// <summary>
	/// The manager is set after construction, so it is not available inside the no-arg constructor.
	/// </summary>
	public interface IDynamicService : Service
	{
	  /// <summary>
	  /// Set the dynamic service this object is running within. </summary>
	  /// <param name="serviceManager">  The service to set </param>
	  void setDynamicServiceManager(IDynamicServiceManager serviceManager);
	}
}
