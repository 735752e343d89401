using System;
using com.alvirel.ee.util.dtobootimpl;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
    /// <summary>
	/// The context data type used when moving through different states of the configuration channel.
	/// This context is passed to each state transition call.  As the state transitions occur, the
	/// appropriate fields of this context are read and/or set, possibly causing the transition from
	/// one state to another.
	/// @since 3.8.0
	/// </summary>
	public interface IConfigurationChannelContext
    {

        /// <summary>
        /// The current state of the configuration channel.
        /// Call this method to obtain the state for the purpose of calling the state transition method <code>nextTransition</code>
        /// to move to the next state as appropriate. </summary>
        /// <returns> the current state. </returns>
        IConfigurationChannelState getCurrentState();

        /// <summary>
        /// Sets the next state to be transitioned to.  Call this method to actually cause the transition to
        /// take place in the configuration channel. </summary>
        /// <param name="state"> the next state </param>
        void setNextState(IConfigurationChannelState state);

        /// <summary>
        /// The lifecycle manager, which has access to the services that are circumscribed by the lifecycle. </summary>
        /// <returns> the lifecycle manager. </returns>
        ILifeCycleManager getLifeCycleManager();

        /// <summary>
        /// A flag indicating if the current attempt at registration with the controller is the initial (i.e. first) registration for this JVM. </summary>
	    /// <param name="isInitialAgentRegistration"> a flag; <code>true</code> if the current registration attempt is the first for this JVM
	    ///                                   <code>false</code> otherwise </param>
        void setInitialAgentRegistrationAttempt(bool isInitialAgentRegistration);

        /// <summary>
        /// A flag indicating if the current attempt at registration is the initial attempt for this JVM. </summary>
        /// <returns> <code>true</code> if the current registration attempt is the first for this JVM;
        ///                                   <code>false</code> otherwise </returns>
        bool isInitialAgentRegistrationAttempt();

        /// <summary>
        /// Set the indication that an agent ReRegistration has been started
        /// </summary>
        void setStartedAgentReregistration();

        /// <summary>
        /// Returns an indication as to whether ReRegistration would be performed, if the registration status is suspended.
        /// There are two situations when ReRegistration is enabled/allowed
        /// 1. When the node had the permission to re-register, which happens when the agent is deliberately deleted and re-added in the controller
        /// 2. When the agent is in trial-mode and the registration details under the conf directory are deleted
        /// </summary>
        /// <returns> boolean indicating whether a ReRegistration feature is enabled/allowed or not </returns>
        bool isAgentReregistrationEnabled();

        /// <summary>
        /// Returns an indication as to whether ReRegistration is in progress (i.e. - being attempted by the agent)
        /// </summary>
        /// <returns> boolean indicating whether ReRegistration Attempt is in progress or not </returns>
        bool isAgentReregistrationInProgress();

        /// <summary>
        /// An agent ReEnableTriggered when a user has halted and resumed an agent and initiated an Agent
        /// Validation request
        /// This will also be used in cases where AutoReregistration when called to resume the agent.
        /// </summary>
        /// <returns> boolean indicating whether ReEnable has been triggered or not</returns>
        bool isAgentReEnableTriggered();

        /// <summary>
        /// Set to true when control validation needs to be triggered
        /// Set to false before resume list is returned
        /// </summary>
        /// <param name="reEnabled"> Boolean value indicating whether Reenable has been triggered or not</param>
        void setAgentReEnableTriggered(bool reEnabled);

        /// <summary>
        /// Indicates whether an agent ReEnable is currently
        /// in progress or not
        /// </summary>
        /// <returns></returns>
        bool isAgentReEnableInProgress();

        /// <summary>
        /// Set to true when ReregisterNodeTicket is initiated
        /// </summary>
        /// <param name="reEnableInProgress"> Boolean value indicating whether ReEnable attempt is in progress or not</param>
        void setAgentReEnableInProgress(bool reEnableInProgress);

        /// <summary>
        /// Set the indication that an agent ReRegistration has been completed
        /// </summary>
        void setFinishedAgentReregistration();

        /// <summary>
        /// Set whether the Full Config is being fetched for the first time
        /// </summary>
        /// <param name="firstTimeConfigFetch"> Boolean value indicating whether the
        /// Full Config is being fetched for the first time or not</param>
        void setFirstTimeConfigFetch(bool firstTimeConfigFetch);

        /// <summary>
        /// Get ReregisterNodeTicket from config channel context
        /// </summary>
        /// <returns>ReregisterNodeTicketBoot </returns>
        ReregisterNodeTicketBoot getReregisterNodeTicket();
        
        /// <summary>
        /// Set ReregisterNodeTicket from config channel context
        /// </summary>
        /// <param name="ticket">ReregisterNodeTicketBoot </param>
        void setReregisterNodeTicket(ReregisterNodeTicketBoot ticket);

        /// <summary>
        /// Checks whether agent re-registration should be triggered by SIM due to a change in app name or tier name send by controller
        /// during validate call
        /// </summary>
        /// <returns>Boolean value for whether re-registration is required or not  </returns>
        bool isReregistrationForNewComponentNameRequired();

        /// <summary>
        /// Sets whether agent re-registration should be triggered by SIM due to a change in app name or tier name send by controller
        /// during validate call. This value is set to true if the agent is registered and not suspended in the controller. If he agent
        /// is not registered or is in suspended state, the value remains false.
        /// </summary>
        /// <param name="reregistrationForNewComponentNameRequired">Boolean value for whether re-registration is required</param>
        void setReregistrationForNewComponentNameRequired(bool reregistrationForNewComponentNameRequired);
    }
}
