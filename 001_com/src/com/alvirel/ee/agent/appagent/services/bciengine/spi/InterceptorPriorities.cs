namespace com.alvirel.ee.agent.appagent.services.bciengine.spi
{
    /// <summary>
    /// Holds the interceptor priority constants; a larger value means higher priority, so entry and
    /// async bookkeeping interceptors sit above exit points and slow interceptors.
    /// </summary>
    public class InterceptorPriorities
    {
        /// <summary>
        /// int.MaxValue so no other priority can outrank last-ditch cleanup.
        /// </summary>
        public const int LAST_DITCH_CLEANUP_INTERCEPTOR_PRIORITY = int.MaxValue;
        public const int ASYNC_CANCELLATION_INTERCEPTOR_PRIORITY = 10050;
        public const int ASYNC_EXECUTION_INTERCEPTOR_PRIORITY = 10040;
        /// <summary>
        /// Three priorities share 10000, so their relative order is not set by these values alone.
        /// </summary>
        public const int ASYNC_DISPATCH_CONSUMER_INTERCEPTOR_PRIORITY = 10000;
        public const int CUSTOM_CORRELATION_INCOMING_INTERCEPTOR_PRIORITY = 10000;
        public const int ACTIVITY_CONSUMER_INTERCEPTOR_PRIORITY = 10000;
        /// <summary>
        /// Shares 9901 with the async end demarcator, one above the default entry point at 9900.
        /// </summary>
        public const int WEB_METHODS_SERVER_CORRELATION_INTERCEPTOR_PRIORITY = 9901;
        public const int ASYNC_TRANSACTION_END_DEMARACATOR_INTERCEPTOR_PRIORITY = 9901;
        public const int DEFAULT_ENTRY_POINT_INTERCEPTOR_PRIORITY = 9900;
        public const int MESSAGE_LISTENER_ENTRY_POINT_INTERCEPTOR_PRIORITY = 9800;
        public const int THREAD_RUN_INTERCEPTOR_PRIORITY = 9700;
        public const int ASYNC_SUPPRESSION_INTERCEPTOR_PRIORITY = 8050;
        public const int ASYNC_ANNOUNCEMENT_INTERCEPTOR_PRIORITY = 8040;

        /*
        * Lets the end user specify going through their ISDK immediately instead of going through the their
        * OOTB custom exit.
        * Hence a higher priority than the following 2
        */
        public const int CUSTOM_ISDK_EXIT_INTERCEPTOR_PRIORITY = 6004;
        /*
         * Interpretation of a balance between
         * CUSTOM_ISDK_EXIT_INTERCEPTOR_PRIORITY and
         * CUSTOM_OOTB_EXIT_POINT_INTERCEPTOR_PRIORITY
         * This gives the end user an option to specify some priority 
         * between custom ISDK and custom OOTB exits
         */
        public const int CUSTOM_XML_EXIT_INTERCEPTOR_PRIORITY = 6003;
        /*
         * We want the user-defined agent XML exit to be able to take priority over a user-defined OOTB custom
         * exit in the case that, by chance, they match the same thing.
        */
        public const int CUSTOM_EXIT_POINT_INTERCEPTOR_PRIORITY = 6002;
        /*
         * We want to distinguish the user-defined agent XML exits, in which the *user* is specifically declaring that they
         * want the instrumentation, from the rest of the instrumentation, in which the agent is determining whether
         * to provide the instrumentation based on its own criteria, like how much instrumentation is allowed per class,
         * whether the exit has been blacklisted for being too expensive, and so on. So the agent needs to put its methods
         * between whether they should always get instrumented vs. they should always stay blacklisted.  Hence a middle-level priority.
         *
         */

        /// <summary>
        /// This is just going ahead and being consistent with the custom exit interceptor priority.
        /// </summary>
        public const int CUSTOM_OOTB_EXIT_POINT_INTERCEPTOR_PRIORITY = 6001;
        public const int CUSTOM_CORRELATION_OUTGOING_INTERCEPTOR_PRIORITY = 6001;
        public const int DEFAULT_FAST_EXIT_POINT_INTERCEPTOR_PRIORITY = 6000;
        /// <summary>
        /// Thread fork shares 5000 with the default fast method interceptor.
        /// </summary>
        public const int THREAD_FORK_INTERCEPTOR_PRIORITY = 5000;
        public const int DEFAULT_FAST_METHOD_INTERCEPTOR_PRIORITY = 5000;
        public const int DEFAULT_SLOW_INTERCEPTOR_PRIORITY = 4000;
        /// <summary>
        /// Lowest fixed value here, 3000, so slow exit points rank below every other named
        /// priority.
        /// </summary>
        public const int DEFAULT_SLOW_EXIT_POINT_INTERCEPTOR_PRIORITY = 3000;
    }
}
