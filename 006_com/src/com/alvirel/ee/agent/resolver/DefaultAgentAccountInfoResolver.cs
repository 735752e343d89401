/*
 * Builds account info from the account name and access key settings. Each is read through
 * getProperty with an environment-variable name and a system-property name. The result is stored
 * in the inherited j field, which getAgentAccountInfo returns. Resolution runs synchronously, and
 * cancellation and cleanup do nothing.
 */
namespace com.alvirel.ee.agent.resolver
{
    /// <summary>
    /// Default resolving of account name & account access key.
    /// </summary>
    public class DefaultAgentAccountInfoResolver : ADefaultResolver, IAgentAccountInfoResolver
    {
        public DefaultAgentAccountInfoResolver(com.alvirel.ee.util.logging.vr logger)
            : base(logger)
        {
        }

        public virtual ok getAgentAccountInfo()
        {
            return j;
        }

        public override void cancelResolution()
        {
        }

        public override void cleanUpAfterRun()
        {
        }

        public override string getName()
        {
            return "Default Account Info Resolver";
        }

        public override bool resolutionSucceeded()
        {
            return j != null;
        }

        public override bool resolveAsync()
        {
            return false;
        }

        public override void run()
        {
            string accountName = null;
            string accessKey = null;
            logger.debug(getName() + " Starting run...");

            accountName = getProperty(AgentSystemProperties.ALVIREL_AGENT_ACCOUNT_NAME_ENV_VAR, AgentSystemProperties.ALVIREL_AGENT_ACCOUNT_NAME_SYS_PROP, null);
            accessKey = getProperty(AgentSystemProperties.ALVIREL_AGENT_ACCOUNT_ACCESS_KEY_ENV_VAR, AgentSystemProperties.ALVIREL_AGENT_ACCOUNT_ACCESS_KEY_SYS_PROP, null) as string;

            // This is created even when both values are null, so resolutionSucceeded is true after
            // any run. Whether the name or key is present is not checked here.
            j = new ok(accountName as string, accessKey as string, false);

            logger.debug(getName() + " Completed run.");
        }
    }
}
