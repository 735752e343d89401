/*
 * Builds agent account info from the account name and access key, each read through getProperty
 * using an environment-variable key and a system-property key.
 */
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.resolver
{
	public class DefaultAgentAccountInfoResolver : ADefaultResolver, IAgentAccountInfoResolver
	{
		private AgentAccountInfo agentAccountInfo;

		public DefaultAgentAccountInfoResolver(ILogger logger) : base(logger)
		{
		}

		public virtual AgentAccountInfo getAgentAccountInfo()
		{
			return agentAccountInfo;
		}

		public override string getName()
		{
			return "Default Agent Account Info Resolver";
		}

		public override bool resolutionSucceeded()
		{
			return agentAccountInfo != null;
		}

		public override bool resolveAsync()
		{
			return false;
		}

		public override void run()
		{
		    logger.Debug($"{getName()} is running");

			var name = getProperty(ALVIREL_AGENT_ACCOUNT_NAME_ENV_VAR, ALVIREL_AGENT_ACCOUNT_NAME_SYS_PROP, "account name");
			var key = getProperty(ALVIREL_AGENT_ACCOUNT_ACCESS_KEY_ENV_VAR, ALVIREL_AGENT_ACCOUNT_ACCESS_KEY_SYS_PROP, "account access key");
			// The info is created even when the name or key is null, so resolutionSucceeded is
			// true after any run; AgentResolver's own check still rejects a blank name or key.
			agentAccountInfo = new AgentAccountInfo(name, key, false);

			logger.Debug($"{getName()} finished running");
		}
	}
}
