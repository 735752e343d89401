/*
 * Shared context for the configuration channel's states. It exposes the current
 * IConfigurationChannelState and accepts the next one. It carries flags for the initial
 * registration attempt, reregistration progress, the first config fetch and a required
 * component-name reregistration, and it holds a ReregisterNodeTicket and a queue for
 * reregistration events.
 */
using com.alvirel.ee.agent.commonservices.config;

namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	/// <summary>
	/// A context defining the current status of the configuration channel.
	/// </summary>
	public interface IConfigurationChannelContext
	{

	  IConfigurationChannelState getCurrentState();

	  /// <summary>
	  /// Pairs with IConfigurationChannelState.nextTransition, which takes this context as its only
	  /// argument.
	  /// </summary>
	  void setNextState(IConfigurationChannelState state);

	  ILifeCycleManager getLifeCycleManager();

	  void setInitialAgentRegistrationAttempt(bool isInitialAgentRegistration);

	  bool isInitialAgentRegistrationAttempt();

	  void setStartedAgentReregistration();

	  bool isAgentReregistrationEnabled();

	  bool isAgentReregistrationInProgress();

	  void setFinishedAgentReregistration();

	  void setFirstTimeConfigFetch(bool firstTimeConfigFetch);

	  com.alvirel.ee.controller.api.dto.ReregisterNodeTicket getReregisterNodeTicket();

	  void setReregisterNodeTicket(com.alvirel.ee.controller.api.dto.ReregisterNodeTicket ticket);

	  bool isReregistrationForNewComponentNameRequired();

	  void setReregistrationForNewComponentNameRequired(bool reregistrationForNewComponentNameRequired);

	  void queueReregistrationEvent(com.alvirel.ee.events.AgentEventData agentEventData);

	}
}
