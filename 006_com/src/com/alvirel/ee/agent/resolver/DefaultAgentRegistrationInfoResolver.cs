/*
 * Reads the application, component and node names through getProperty. When the required ones are
 * present, it stores an oy built from them, which getAgentRegistrationInfo returns. It runs
 * synchronously with nothing to cancel or clean up.
 */
namespace com.alvirel.ee.agent.resolver
{
    /// <summary>
    /// Default resolving of application name, component name, & node name.
    /// </summary>
    public class DefaultAgentRegistrationInfoResolver : ADefaultResolver, IAgentRegistrationInfoResolver
    {
        /// <summary>
        /// This stays null until a run finds both an application name and a component name. A later
        /// run that lacks them leaves an earlier value in place.
        /// </summary>
        private oy registrationInfo;
        public DefaultAgentRegistrationInfoResolver(com.alvirel.ee.util.logging.vr logger)
            : base(logger)
        {
        }

        public virtual oy getAgentRegistrationInfo()
        {
            return registrationInfo;
        }

        public override void cancelResolution()
        {
        }

        public override void cleanUpAfterRun()
        {
        }

        public override string getName()
        {
            return "Default Registration Info Resolver";
        }

        public override bool resolutionSucceeded()
        {
            return registrationInfo != null;
        }

        public override bool resolveAsync()
        {
            return false;
        }

        public override void run()
        {
            string applicationName = null;
            string componentName = null;
            string nodeName = null;
            logger.debug(getName() + " Starting run...");
            applicationName = getProperty(AgentSystemProperties.ALVIREL_AGENT_APPLICATION_NAME_ENV_VAR, AgentSystemProperties.ALVIREL_AGENT_APPLICATION_NAME_SYS_PROP, null);
            componentName = getProperty(AgentSystemProperties.ALVIREL_AGENT_COMPONENT_NAME_ENV_VAR, AgentSystemProperties.ALVIREL_AGENT_COMPONENT_NAME_SYS_PROP, null);
            nodeName = getProperty(AgentSystemProperties.ALVIREL_AGENT_NODE_NAME_ENV_VAR, AgentSystemProperties.ALVIREL_AGENT_NODE_NAME_SYS_PROP, null);
            // The node name is optional: with application and component set and no node name, the
            // oy gets a null node. Without a component name, nothing is stored and
            // resolutionSucceeded stays false.
            if (applicationName != null && componentName != null)
            {
                registrationInfo = new oy(applicationName, componentName, nodeName, false);
            }
            logger.debug(getName() + " Completed run.");
        }
    }
}
