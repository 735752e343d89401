/*
 * Listens for node configuration changes that control information point logging and rate limiting,
 * and forwards valid rate-limit values to the injected InfoPointRateLimitManager. The constructor
 * registers the instance with the configuration manager and keeps the manager. Each attributed
 * setter is tied to one configuration key and its default. It checks the incoming value, logs the
 * outcome and, when the value is valid, passes it to the manager. Invalid values are only logged,
 * so the manager keeps whatever setting it had before.
 */
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint
{
    [NodePropertyListener(id = "InfoPointConfiguration")]
    public class InformationPointConfiguration
    {

        private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.InfoPointConfiguration"
        );
        private static readonly AlviRel.Log.ILogger interceptorLogger = new AlviRel.Log.LazyLogger("com.alvirel.infopoints.POJOInformationPointInterceptor"
        );
        private static readonly AlviRel.Log.ILogger rateLimitLogger = new AlviRel.Log.LazyLogger("com.alvirel.bci.RoundRobinRateLimitManager"
        );


        // Configuration entry for controlling info point logging
        private const string DISABLE_INFO_POINT_KEY = "disable-info-point-logger";

        // Configuration entry for controlling info point rate limit number
        private const string INFO_POINT_RATE_LIMIT_PER_INTERVAL = "info-point-rate-limit-per-second";

        // Configuration entry for controlling info point reap interval
        private const string INFO_POINT_RATE_LIMIT_REAP_INTERVAL_IN_SECONDS = "info-point-rate-limit-reap-interval-in-seconds";

        /// <summary>
        /// Default for the per-interval limit is the largest int value; it is supplied to the
        /// NodeProperty attribute on setRateLimitNumber.
        /// </summary>
        internal const int INFO_POINT_RATE_LIMIT_PER_INTERVAL_DEFAULT = int.MaxValue;

        /// <summary>
        /// Default reap interval is 10 seconds, which passes the positive check in
        /// setRateLimitInterval.
        /// </summary>
        internal const int INFO_POINT_RATE_LIMIT_REAP_INTERVAL_IN_SECONDS_DEFAULT = 10;

        private readonly InfoPointRateLimitManager rateLimiterManager;

        public InformationPointConfiguration(IConfigManager manager, InfoPointRateLimitManager rateLimiterManager)
        {
            // Registering makes this object a property-change listener; the
            // NodeProperty-attributed setters below are the handlers, one per configuration key.
            manager.registerConfigPropertyChangeListener(this);
            this.rateLimiterManager = rateLimiterManager;
        }

        [NodeProperty(key = DISABLE_INFO_POINT_KEY,
                      defaultValue = false,
                      description = "Disable information point logging")]
        public virtual void setLogDisabled(bool logDisabled)
        {
            // Only logs the new state; for example, true produces "Set information point logger to
            // [disable]".
            logger.Info
            (
            $"Set information point logger to {(logDisabled ? "[disable]" : "[enable]")}"
            );
        }
        [NodeProperty(key = INFO_POINT_RATE_LIMIT_PER_INTERVAL,
                      defaultValue = INFO_POINT_RATE_LIMIT_PER_INTERVAL_DEFAULT,
                      description = "Update information point rate limit number.")]
        public virtual void setRateLimitNumber(int rateLimitNumber)
        {
            // Zero counts as valid here, while any negative value, such as -1, is rejected and
            // only logged, and the manager is left untouched.
            if (rateLimitNumber >= 0)
            {
                logger.Info
                (
                $"Update information point rate limit to [{rateLimitNumber}] per second"
                );
                this.rateLimiterManager.updateNumberOfInvocationsTillSuppression(rateLimitNumber);
                return;
            }
            logger.Info
            (
            $"Invalid information point rate limit setting + [{rateLimitNumber}]"
            );
        }

        [NodeProperty(key = INFO_POINT_RATE_LIMIT_REAP_INTERVAL_IN_SECONDS,
                      defaultValue = INFO_POINT_RATE_LIMIT_REAP_INTERVAL_IN_SECONDS_DEFAULT,
                      description = "Update information point rate limit reap interval.")]
        public virtual void setRateLimitInterval(int reapInterval)
        {
            // Unlike the limit number, zero is rejected: the interval must be at least one second.
            if (reapInterval > 0)
            {
                // The unit word follows the value: 1 logs "1 second" and 5 logs "5 seconds".
                logger.Info
                (
                $"Update information point rate limit reap interval to [{reapInterval}] {(reapInterval > 1 ? "seconds" : "second")}"
                );
                this.rateLimiterManager.updateReapingIntervalInSeconds(reapInterval);
                return;
            }
            logger.Info
            (
            $"Invalid information point rate limit reap interval in seconds setting + [{reapInterval}]"
            );
        }
    }
}
