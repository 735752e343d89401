/*
 * Counts calls and reports when the count passes a limit that can be changed at run time and
 * cleared. Each isLimitReached call both counts and answers. Once the limit trips, the answer
 * stays true until reset zeroes the counter and clears the flag.
 */
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.atomic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    /// <summary>
    /// Do not use directly, use <seealso cref="isLimitReached()"/>
    /// to see if limit has reached.
    /// </summary>
    public class ResetableCallsLimiter
    {
        private readonly ILogger logger;

        private volatile int upperLimit;
        private readonly string identifier;

        private volatile bool limitReached;
        private readonly AgentAtomicIntegerImpl counter = new AgentAtomicIntegerImpl(0);

        public ResetableCallsLimiter(string identifier, int upperLimit, ILogger logger)
        {
            this.identifier = identifier;
            this.upperLimit = upperLimit;
            this.logger = logger;
        }

        public virtual bool isLimitReached()
        {
            // While not yet reached, each call adds one before comparing. With upperLimit 3, the
            // first three calls return false and the fourth takes the count to 4 and returns true.
            // After that the counter is no longer incremented.
            if (!limitReached && counter.incrementAndGet() > upperLimit)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug($"Calls limit reached for {identifier}");
                }
                limitReached = true;
            }
            return limitReached;
        }

        public virtual void reset()
        {
            counter.set(0);
            limitReached = false;
        }

        /// <summary>
        /// A new limit is used from the next check on. It does not clear a limit already reached;
        /// only reset does that.
        /// </summary>
        public virtual void setUpperLimit(int upperLimit)
        {
            this.upperLimit = upperLimit;
        }

        public override System.String ToString()
        {
            return "ResetableCallsLimiter{" +
              "upperLimit=" + upperLimit +
              ", identifier='" + identifier + '\'' +
              ", limitReached=" + limitReached +
              ", counter=" + counter +
              '}';
        }
    }
}
