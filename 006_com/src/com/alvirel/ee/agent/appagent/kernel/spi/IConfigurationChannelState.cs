namespace com.alvirel.ee.agent.appagent.kernel.spi
{
	/// <summary>
	/// These states represent the different states of the configuration channel.
	/// <p/><br/>
	/// Currently configuration channel can be in 4 different states
	/// <li>
	/// <ol>NotInitalizedState - When we are polling for config but the Controller is yet not started so the config channel is
	/// not yet initialized.</ol><ol>RegistrationState - When Controller has started and we are collecting all the config data that
	/// needs to be sent to Controller for Registration</ol><ol>NormalOperationState - After registration, we are polling for
	/// config changes from the Controller which can be received in HB response or when explicitly pulled using a Config
	/// Request.</ol>
	/// <ol>ReregistrationState - When Controller restarts or the Controller signals to the Agent to register itself again.
	/// </ol>
	/// </li><br/>
	/// <p/>
	/// </summary>
	public interface IConfigurationChannelState
	{

	  /// <summary>
	  /// Each state receives the context so it can choose the next state and hand it to
	  /// setNextState.
	  /// </summary>
	  void nextTransition(IConfigurationChannelContext context);

	}
}
