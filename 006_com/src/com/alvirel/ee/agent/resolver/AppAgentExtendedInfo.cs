namespace com.alvirel.ee.agent.resolver
{
	/// <summary>
	/// What a resolver group has resolved so far: the controller, the account, the registration
	/// names and the IP addresses; each stays null until resolved.
	/// </summary>
	public class AppAgentExtendedInfo
	{
		internal ControllerInfo controllerHostInfo;
		internal AgentAccountInfo accountInfo;
		internal AgentRegistrationInfo agentRegistrationInfo;
		internal string[] ips;
	}
}
