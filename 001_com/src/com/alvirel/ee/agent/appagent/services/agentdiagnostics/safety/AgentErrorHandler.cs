using AlviRel.Common.Translation;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.util.csspecific.atomic;
using System;
using AlviRel.Agent.Services.Safety;
using com.alvirel.ee.util.reflect;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{
    /// <summary>
    /// Static only, with a private constructor, so it cannot be instantiated.
    /// </summary>
    public class AgentErrorHandler
    {
        private static  String CLASS_NAME = "AgentErrorHandler";

        // Do not move this variable in between declarations
        // The order in which this variables get initialized needs to be preserved.
        private static AgentAtomicLongImpl debugErrorCount = new AgentAtomicLongImpl(0);        // number or errors received in debug mode

        /// <summary>
        /// Per thread flag, starting false, recording that the rule suppression threshold was
        /// reached.
        /// </summary>
        private static readonly ClearableThreadLocal<Boolean?> ruleSuppressionReachedTracker = new ThreadLocalWithInitialVal<Boolean?>(false);
        private static readonly ClearableThreadLocal<Boolean?> reentrantCheck = new ThreadLocalWithInitialVal<Boolean?>(false);

        private AgentErrorHandler() { }

        /**
         * Returns the reentrant-check value of the current Thread, set to false first if it has no value.
         * <p>This ThreadLocal does not use  AgentAtomicBooleanImpl </p>
         * @return getThreadlocalReentrantCheck
         */
        private static Boolean? getThreadlocalReentrantCheck()
        {
            // Substitutes false when the thread's value is null, so callers always get a value.
            if (!reentrantCheck.get().HasValue)
            {
                reentrantCheck.set(false);
            }

            return reentrantCheck.get();
        }

        /**
         * Returns whether error flag raised or not based on {@link ruleSuppressionReachedTracker}.
         */
        public static Boolean safeIsErrorFlagRaised()
        {
            // False is returned if reading the flag throws.
            Boolean isErrorFlagStillRaised = false;

            try
            {
                // Value throws when the slot is null; the catch then yields false.
                isErrorFlagStillRaised = ruleSuppressionReachedTracker.get().Value;
            }
            catch (Exception)
            {
            }

            return isErrorFlagStillRaised;
        }

        /**
         * Set {@link ruleSuppressionReachedTracker} to false.
         */
        public static void safeResetRuleSuppressionThresholdFlag()
        {
            // Any exception from the reset is swallowed, so callers never see it.
            try
            {
                ruleSuppressionReachedTracker.set(false);
            }
            catch (Exception)
            {
            }
        }

        /**
         * Returns debugErrorCount
         */
        public static long getDebugErrorCount()
        {
            // Reads the shared count across all threads, not a per-thread value.
            return debugErrorCount.get();
        }
    }
}
