namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	/// <summary>
	/// A Service that also gets a dynamic service manager. Per the contract below,
	/// setDynamicServiceManager is the first lifecycle call.
	/// </summary>
	public interface IDynamicService : Service
    {

        /// <summary>
        /// Sets the Dynamic Service Manager.
        /// Implmentations of this method should expect this method to be called once in the start() method lifecycle. The agent guarantees that this is the first method
        /// in the service lifecycle that will be called.
        /// </summary>
        /// <param name="serviceManager">the dynamic service manager self reference </param>
        void setDynamicServiceManager(IDynamicServiceManager serviceManager);
    }
}
