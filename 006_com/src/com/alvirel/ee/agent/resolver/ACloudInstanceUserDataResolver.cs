using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.resolver
{
    using com.alvirel.ee.controller.api.dto;
    using com.alvirel.ee.util.logging;
    using com.alvirel.ee.agent.util.log4j;

    /// <summary>
    /// <para>
    /// Functionality that is common to those resolver that receive user data from a cloud instance.
    /// User data is the mechanism that AWS EC2 and Azure provide to inject user config data into
    /// a cloud instance.
    /// </para> 
    /// <para>
    /// The user data is parsed into different pieces of information, the unique host id,
    /// the account information and the controller information.
    /// </para>
    /// </summary>
    public abstract class ACloudInstanceUserDataResolver : IHostIdentifierResolver, IControllerInfoResolver, IAgentAccountInfoResolver, IResolver, IRunnable
    {
        protected internal readonly IADLogger logger;
        private string userData;
        private ControllerInfoMemento controllerInfoMemento;
        private AgentAccountInfoMemento agentAccountInfoMemento;
        /// <summary>
        /// Guards userData and both mementos so readers never see a half-written set while
        /// parseUserDataResponse assigns them one by one.
        /// </summary>
        private readonly object @lock = new object();

        public abstract string getName();

        public abstract void cleanUpAfterRun();

        public abstract void cancelResolution();

        public abstract void run();

        public abstract ControllerInfoMemento.Builder getControllerInfoMemento();

        public abstract bool resolutionPartiallyCompleted();

        protected internal ACloudInstanceUserDataResolver(IADLogger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Always true for this base; subclasses may override.
        /// </summary>
        public virtual bool resolveAsync()
        {
            return true;
        }

        public virtual bool resolutionSucceeded()
        {
            lock (@lock)
            {
                // Success needs all three pieces; a missing host id, controller info or account
                // info alone makes resolution count as failed.
                return userData != null && controllerInfoMemento != null && agentAccountInfoMemento != null;
            }
        }

        /// <summary>
        /// The user data is a JSON string injected by the infrastructure into the VM. Parse the
        /// JSON string to extract the controller information, the account information and the
        /// unique host identifier.
        /// </summary>
        /// <param name="userData"> The JSOn string data to parse. </param>
        protected internal virtual void parseUserDataResponse(string userData)
        {
            // A parse error is only logged; parsing still goes on below, so each piece may come
            // back null and resolutionSucceeded then reports false.
            UserDataJson json = new UserDataJson(userData, logger);

            if (json.hasErrorOccurred())
            {
                logger.info(getName() + " cannot resolve user-data from JSON.");
            }
            else
            {
                logger.info(getName() + " got user-data from JSON.");
            }

            // All three fields are replaced under one lock, so a previous successful result is
            // overwritten even when this parse yields nulls.
            lock (@lock)
            {
                this.controllerInfoMemento = json.parseControllerInfo();
                if (this.controllerInfoMemento != null)
                {
                    logger.info(getName() + " got Controller host memento: " + this.controllerInfoMemento.getControllerHost() + ".");
                    logger.info(getName() + " got Controller port: " + this.controllerInfoMemento.getControllerPort() + ".");
                }

                // The unique host identifier is kept in the field named userData, not the raw JSON
                // string passed in.
                this.userData = json.getUniqueHostIdentifier();
                if (this.userData != null)
                {
                    logger.info(getName() + " got unique host identifier: " + this.userData + ".");
                }
                this.agentAccountInfoMemento = json.parseAgentAccountInfo();
                if (this.agentAccountInfoMemento != null)
                {
                    logger.info(getName() + " got Agent Account Info memento: " + this.agentAccountInfoMemento.getAccountName() + ".");
                    logger.info(getName() + " got Agent Account id: " + this.agentAccountInfoMemento.getAccountId() + ".");
                }
            }
        }

        /// <summary>
        /// Null until parseUserDataResponse has found a host identifier.
        /// </summary>
        public virtual string getUniqueHostIdentifier()
        {
            lock (@lock)
            {
                return userData;
            }
        }

        public virtual ControllerInfoMemento getControllerHostInfo()
        {
            lock (@lock)
            {
                return controllerInfoMemento;
            }
        }

        public virtual AgentAccountInfoMemento getAgentAccountInfo()
        {
            lock (@lock)
            {
                return agentAccountInfoMemento;
            }
        }
    }
}
