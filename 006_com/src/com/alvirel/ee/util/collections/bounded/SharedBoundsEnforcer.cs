using System;
using AlviRel.Log;
using com.alvirel.ee.util.collections.bounded.safety;

namespace com.alvirel.ee.util.collections.bounded
{
    /// <summary>
    /// Keeps a collection under its upper limit. An insert that would pass the limit (plus the
    /// buffer for collections that only know their size approximately) is refused, and the policy
    /// in force says what else happens: a warning, nothing, an exception, or the custom action.
    /// </summary>
    public class SharedBoundsEnforcer
    {
        private static BoundsPolicy? overridePolicy;

        private readonly IBoundedCollection collection;
        private readonly ICustomAction action;
        private ILogger logger = new LazyLogger("com.alvirel.util.boundedcollections.SharedBoundsEnforcer");
        protected internal volatile int upperLimit;
        private BoundsPolicy? policy;
        private float bufferPct;
        private volatile bool shouldIssue80PercentWarning;
        private volatile bool warned80Percent;
        private volatile bool warnedLimit;

        public SharedBoundsEnforcer(IBoundedCollection collection, int upperLimit, BoundsPolicy? policy, ICustomAction action)
        {
            this.collection = collection;
            this.upperLimit = upperLimit;
            this.policy = policy;
            this.action = action;
        }

        /// <summary>
        /// A name that is no policy, after trimming and ignoring case, gives null.
        /// </summary>
        public static BoundsPolicy? parseBoundsPolicyString(string policyString)
        {
            BoundsPolicy parsed;
            if (policyString != null && Enum.TryParse(policyString.Trim(), true, out parsed) && Enum.IsDefined(typeof(BoundsPolicy), parsed))
            {
                return parsed;
            }
            return null;
        }

        /// <summary>
        /// Overrides the policy of every enforcer; null gives each its own policy back.
        /// </summary>
        public static void setOverridePolicy(BoundsPolicy? newPolicy)
        {
            overridePolicy = newPolicy;
        }

        public virtual void setLogger(ILogger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// True when itemsToAdd more items fit. Otherwise false, after the policy in force is applied;
        /// EXCEPTION_IF_BOUND_EXCEEDED throws instead of returning.
        /// </summary>
        public virtual bool checkCapacity(int itemsToAdd)
        {
            int limit = upperLimit + (int)(upperLimit * bufferPct);
            int newSize = collection.getCurrentSize() + itemsToAdd;
            if (shouldIssue80PercentWarning && !warned80Percent && newSize >= limit * 0.8)
            {
                warned80Percent = true;
                logger.Warn(this + " has reached 80 percent of its limit");
            }
            if (newSize <= limit)
            {
                return true;
            }
            BoundsPolicy? policyToUse = getPolicyToUse();
            switch (policyToUse)
            {
                case BoundsPolicy.SILENT_FAIL_BOUND_EXCEEDED:
                    return false;
                case BoundsPolicy.EXCEPTION_IF_BOUND_EXCEEDED:
                    warnUpperLimitExceeded(policyToUse);
                    throw new BoundsExceededException(this + " is full");
                case BoundsPolicy.CALL_ACTION_IF_BOUND_EXCEEDED:
                    if (action != null)
                    {
                        action.aboveCapacity(collection);
                    }
                    return false;
                default:
                    warnUpperLimitExceeded(policyToUse);
                    return false;
            }
        }

        /// <summary>
        /// Logs the first time the limit is hit, until the limit changes; true as the limit was hit.
        /// </summary>
        protected internal virtual bool warnUpperLimitExceeded(BoundsPolicy? policy)
        {
            if (!warnedLimit)
            {
                warnedLimit = true;
                logger.Warn(this + " exceeded its limit, policy " + policy);
            }
            return true;
        }

        public virtual void setNewLimit(int newLimit)
        {
            upperLimit = newLimit;
            warned80Percent = false;
            warnedLimit = false;
        }

        public virtual int getUpperLimit()
        {
            return upperLimit;
        }

        public virtual void setNewPolicy(BoundsPolicy? newPolicy)
        {
            policy = newPolicy;
        }

        public virtual BoundsPolicy? getPolicy()
        {
            return policy;
        }

        public virtual BoundsPolicy? getPolicyToUse()
        {
            return overridePolicy ?? policy;
        }

        /// <summary>
        /// Room allowed past the limit, as a fraction of it, for collections whose size is approximate.
        /// </summary>
        public virtual void setBufferPct(float bufferPct)
        {
            this.bufferPct = bufferPct;
        }

        public virtual void setShouldIssue80PercentWarning(bool shouldIssue80PercentWarning)
        {
            this.shouldIssue80PercentWarning = shouldIssue80PercentWarning;
        }

        public virtual string getBoundsPropertyName()
        {
            return null;
        }

        public virtual string getBoundsServiceName()
        {
            return null;
        }

        public override string ToString()
        {
            return "Bounded collection " + collection.GetType().Name + " with limit " + upperLimit;
        }
    }
}
