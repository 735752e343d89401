using com.alvirel.ee.agent.commonservices.timeskewhandling;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.events;
using com.alvirel.ee.util.csspecific.scheduler;
using com.alvirel.ee.util.httpclient;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.systemagent
{
	/// <summary>
	/// An agent which collects machine level detail information and sends it to the controller for inclusion when displaying application metrics and events
	/// </summary>
	public interface IMachineAgent
	{
		/// <summary>
		/// Starts the machine agent
		/// </summary>
		void start();

		/// <summary>
		/// Stops the machine agent
		/// </summary>
		void stop();

        /// <summary>
        /// Schedules a registration call with a controller
        /// </summary>
        /// <param name="ticket"> </param>
        void scheduleRegistration(ReregisterNodeTicket ticket);

        /// <summary>
        /// Adds a machine agent event
        /// </summary>
        /// <param name="eventData"> </param>
        void addMachineAgentEvent(MachineEventData eventData);

        /// <summary>
        /// Gets the scheduler for the machine agent
        /// </summary>
        /// <returns> the scheduler </returns>
        IAgentScheduledExecutorService getScheduler();

        /// <summary>
        /// Sets the bootstrap machine instance ID
        /// </summary>
        /// <param name="machineID"> </param>
        void setBootstrapMachineInstanceID(string machineID);

		/// <summary>
		/// Sets the bootstrap agent ID
		/// </summary>
		/// <param name="agentID"> </param>
		void setBootstrapAgentID(string agentID);


        /// <summary>
        /// Gets the machine name
        /// </summary>
        /// <returns> name of the machine (not machine instance id) </returns>
        string getName();


        /// <summary>
        /// setAccountKey and getAccountKey hold the account key. For an existing machine, the
        /// system agent registration reply can return the key again.
        /// </summary>
        void setAccountKey(string accountKey);

        string getAccountKey();

        /// <summary>
        /// The return type is nullable, so callers must handle a machine agent that has no
        /// AgentType.
        /// </summary>
        AgentType? getAgentType();

        RegistrationChannel getRegistrationChannel();

        /// <returns>  </returns>
        bool areServicesDisabledOnStartup();

        /// <returns> The http client wrapper for controller comm </returns>
        SimpleHttpClientWrapper getHttpClientWrapper();

        /// <summary>
        /// Returns the resolved host information as a plain string.
        /// </summary>
        string getResolvedHostInfo();

        /// <summary>
        /// Returns AControllerTimeSkewHandler, not the IControllerTimeSkewHandler interface that
        /// IMetricGenerationService exposes.
        /// </summary>
        AControllerTimeSkewHandler getSkewHandler();

		IDBCollectorAgentMetricManager getCollectorInternalMetricManager();
	}
}
