/*
 * Reads the controller host name, port and SSL flag as raw strings through getProperty and keeps
 * them together in an oj.sq. getControllerInfoMemento returns that object, and
 * resolutionPartiallyCompleted tests for it. The strings are stored as read, nulls included.
 * getControllerHostInfo and resolutionSucceeded use the inherited o field, which run does not
 * assign. The resolver runs synchronously and has nothing to cancel or clean up.
 */
using System;

namespace com.alvirel.ee.agent.resolver
{
    /// <summary>
    /// Default resolving of agent controller host name, controller port, & controller (aka "SIM Server") SSL-enabled attributes.
    /// </summary>
    public class DefaultControllerInfoResolver : ADefaultResolver, IControllerInfoResolver
    {
        private oj.sq serverInfo;

        public DefaultControllerInfoResolver(com.alvirel.ee.util.logging.vr logger)
            : base(logger)
        {
        }

        public virtual oj getControllerHostInfo()
        {
            return o;
        }

        public virtual oj.sq getControllerInfoMemento()
        {
            return serverInfo;
        }

        public override void cancelResolution()
        {
        }

        public override void cleanUpAfterRun()
        {
        }

        public override string getName()
        {
            return "Default Controller Info Resolver";
        }

        public override bool resolutionSucceeded()
        {
            return o != null;
        }

        public virtual bool resolutionPartiallyCompleted()
        {
            return serverInfo != null;
        }

        public override bool resolveAsync()
        {
            return false;
        }

        public override void run()
        {
            string hostName = null;
            string port = null;
            string sslEnabled = null;
            logger.debug(getName() + " Starting run...");
            hostName = getProperty(AgentSystemProperties.ALVIREL_CONTROLLER_HOST_NAME_ENV_VAR, AgentSystemProperties.ALVIREL_CONTROLLER_HOST_NAME_SYS_PROP, null);
            port = getProperty(AgentSystemProperties.ALVIREL_CONTROLLER_PORT_ENV_VAR, AgentSystemProperties.ALVIREL_CONTROLLER_PORT_SYS_PROP, null);
            sslEnabled = getProperty(AgentSystemProperties.ALVIREL_CONTROLLER_SSL_ENABLED_ENV_VAR, AgentSystemProperties.ALVIREL_CONTROLLER_SSL_ENABLED_SYS_PROP, null);

            // Any exception from building the memento is logged as a warning and not rethrown. In
            // that case serverInfo keeps its previous value and run still completes.
            try
            {
                // Currently process whatever was provided.
                storeControllerInfo(hostName, port, sslEnabled);
            }
            catch (Exception e)
            {
                logger.warn("Unexpected exception " + getName() + " ... ", e);
            }
            finally
            {
                // The message is built only when debug logging is on. string.Concat treats null
                // parts as empty, so with host ctrl1, port 8090 and no SSL setting it ends in
                // "port: 8090, SSL enabled: ".
                if (logger.isDebugEnabled())
                {
                    com.alvirel.ee.util.logging.vr debugLogger = logger;
                    string[] parts = new string[] { getName(), " Completed run. Collected host name: ", hostName, ", port: ", port, ", SSL enabled: ", sslEnabled };
                    debugLogger.debug(string.Concat(parts));
                }
            }
        }

        private void storeControllerInfo(string hostName, string port, string sslEnabled)
        {
            serverInfo = new oj.sq(hostName, port, sslEnabled);
        }
    }
}
