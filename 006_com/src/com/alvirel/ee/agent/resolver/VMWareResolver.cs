/*
 * Implements the host identifier, controller info and agent account resolver interfaces without
 * resolving anything. run only writes two debug lines. Every getter returns null, and
 * resolutionSucceeded and resolutionPartiallyCompleted both return false. Callers that check those
 * flags therefore get no host, controller or account data from this resolver.
 */
namespace com.alvirel.ee.agent.resolver
{
    using com.alvirel.ee.util.logging;


    public class VMWareResolver : IHostIdentifierResolver, IControllerInfoResolver, IAgentAccountInfoResolver
    {
        private readonly IInternalDotNetLogger _logger;

        /// <summary>
        /// run dereferences this logger, so it must not be null.
        /// </summary>
        public VMWareResolver(IInternalDotNetLogger logger)
        {
            _logger = logger;
        }

        public virtual string getName()
        {
            // The name is built at run time by StringUtils from these arguments, and run puts it
            // at the start of each log line.
            return StringUtils.getObfuscatedString(new[] { "+mr{vqT+tyq", "wo|mq}y" }, "73f294", 958846615);
        }

        public virtual bool resolveAsync()
        {
            return true;
        }

        public virtual void cancelResolution()
        {
        }

        public virtual bool resolutionSucceeded()
        {
            return false;
        }

        public virtual void cleanUpAfterRun()
        {
        }

        /// <summary>
        /// Both lines go through the logger's debug call, each prefixed with getName(), so an
        /// override of getName changes their text as well.
        /// </summary>
        public virtual void run()
        {
            _logger.debug(getName() + StringUtils.getObfuscatedString(new[] { ";qp}w~T*|rzZ" }, "0042fd", 958846507));
            _logger.debug(getName() + StringUtils.getObfuscatedString(new[] { "Qu~qr}xIvus4" }, "7b8abb", 958843428));
        }

        public virtual string getUniqueHostIdentifier()
        {
            return null;
        }

        public virtual string[] getIPAddresses()
        {
            return null;
        }

        public virtual ControllerHostInfo getControllerHostInfo()
        {
            return null;
        }

        /// <summary>
        /// <para>Method required by the IControllerInfoResolver interface</para>
        /// </summary>
        public virtual ControllerHostInfo.ControllerInfoMemento getControllerInfoMemento()
        {
            return null;
        }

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
