/*
 * Builds agent registration info from the application, tier and node names read through
 * getProperty, but only when both the application and tier names were found.
 */
using com.alvirel.ee.util.csspecific.threads;
using AlviRel.Log;

namespace com.alvirel.ee.agent.resolver
{
	public class DefaultAgentRegistrationInfoResolver : ADefaultResolver, IAgentRegistrationInfoResolver
	{
		/// <summary>
		/// Null until a run finds both the application and tier names; a later run that finds them
		/// missing leaves an earlier value in place.
		/// </summary>
		private AgentRegistrationInfo agentRegistrationInfo;

		public DefaultAgentRegistrationInfoResolver(ILogger logger) : base(logger)
		{
		}

		public virtual AgentRegistrationInfo getAgentRegistrationInfo()
		{
			return agentRegistrationInfo;
		}

		public override string getName()
		{
			return "Default Agent Registration Info Resolver";
		}

		public override bool resolutionSucceeded()
		{
			return agentRegistrationInfo != null;
		}

		public override bool resolveAsync()
		{
			return false;
		}

		public override void run()
		{
		    logger.Debug($"{getName()} is running");

			var applicationName = getProperty(ALVIREL_AGENT_APPLICATION_NAME_ENV_VAR, ALVIREL_AGENT_APPLICATION_NAME_SYS_PROP, "application name");
			var tierName = getProperty(ALVIREL_AGENT_COMPONENT_NAME_ENV_VAR, ALVIREL_AGENT_COMPONENT_NAME_SYS_PROP, "tier name");
			var nodeName = getProperty(ALVIREL_AGENT_NODE_NAME_ENV_VAR, ALVIREL_AGENT_NODE_NAME_SYS_PROP, "node name");

			// The node name may be null; if the application or tier name is missing, the field is
			// left as it was and resolutionSucceeded can stay false.
			if (applicationName != null && tierName != null)
			{
				agentRegistrationInfo = new AgentRegistrationInfo(applicationName, tierName, nodeName, false);
			}

			logger.Debug($"{getName()} finished running");
		}
	}
}
