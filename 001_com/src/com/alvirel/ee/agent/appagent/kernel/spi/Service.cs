using com.alvirel.ee.agent.appagent.kernel.spi.data;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    /// <summary>
	/// The AppAgent Service interface.  Each service returned by the <code>AppAgentServiceLocator</code> implements this interface.
	/// </summary>
	public interface Service
    {

        /// <summary>
        /// The note name of the Service (unique)
        /// </summary>
        string getName();

        /// <summary>
        /// Set the service context. </summary>
        /// <param name="serviceContext"> </param>
        void setServiceContext(IServiceContext serviceContext);

        /// <summary>
        /// Configure the service. </summary>
        /// <param name="serviceConfig"> the service config options encapsulated in <code>IServiceConfig</code> object </param>
        void configure(IServiceConfig serviceConfig);

        /// <summary>
        /// Start the service. If this service needs a service it needs to get it at start time. </summary>
        void start();

        /// <summary>
        /// Called after every service has had start called. Work that depends on other services
        /// belongs here, not in start.
        /// </summary>
        void allServicesStarted();

        /// <summary>
        /// Shutdown a service properly.
        /// </summary>
        void stop();

        /// <summary>
        /// Services will handle HotDisable events if they implement this interface. Services should ensure that this method is safe to call multiple
        /// times in succession.
        /// </summary>
        void hotDisable();

        /// <summary>
        /// Services will handle HotEnable events if they implement this interface. Services should ensure that this method is safe to call multiple
        /// times in succession.
        /// </summary>
        void hotEnable();
    }
}
