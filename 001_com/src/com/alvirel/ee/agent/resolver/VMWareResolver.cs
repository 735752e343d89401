/*
 * Implements the host, controller and account resolver roles while resolving nothing. run only
 * logs its start and end, every lookup returns null, and both success checks return false.
 * resolveAsync returns true, and cancelResolution and cleanUpAfterRun do nothing. It can therefore
 * be run, cancelled and cleaned up without side effects, and callers always receive null for the
 * host id, IP addresses, controller info, memento and account info.
 */
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.resolver
{
    using ILogger = AlviRel.Log.ILogger;

    public class VMWareResolver : IHostIdentifierResolver, IResolver, IAgentRunnable, IControllerInfoResolver, IAgentAccountInfoResolver
    {
        private readonly ILogger logger;

        public VMWareResolver(ILogger logger)
        {
            this.logger = logger;
        }

        public virtual string getName()
        {
            return "VMWare Agent Resolver";
        }

        public virtual bool resolveAsync()
        {
            return true;
        }

        public virtual void cancelResolution()
        {
        }

        /// <summary>
        /// Stays false even after run, because run gathers no data.
        /// </summary>
        public virtual bool resolutionSucceeded()
        {
            return false;
        }

        public virtual void cleanUpAfterRun()
        {
        }

        public virtual void run()
        {
            logger.Debug($"{getName()} is running");
            logger.Debug($"{getName()} finished running");
        }

        public virtual string getUniqueHostIdentifier()
        {
            return null;
        }

        public virtual string[] getIPAddresses()
        {
            return null;
        }

        public virtual ControllerInfo getControllerHostInfo()
        {
            return null;
        }

        public virtual ControllerInfo.ControllerInfoMemento getControllerInfoMemento()
        {
            return null;
        }

        /// <summary>
        /// Also false, so no partial result is ever reported either.
        /// </summary>
        public virtual bool resolutionPartiallyCompleted()
        {
            return false;
        }

        public virtual AgentAccountInfo getAgentAccountInfo()
        {
            return null;
        }
    }
}
