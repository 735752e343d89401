/*
 * Exposes an overridable remove hook whose base version removes nothing and returns false.
 */
using com.alvirel.ee.util.csspecific.threads;


namespace com.alvirel.ee.util.csspecific.scheduler {
    internal class ADScheduledThreadPoolExecutor {
        internal virtual bool remove(IAgentRunnable task) {
            return false;
        }
    }
}
