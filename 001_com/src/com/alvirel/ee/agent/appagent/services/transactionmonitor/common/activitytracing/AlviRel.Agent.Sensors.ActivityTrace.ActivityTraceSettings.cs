/*
 * Holds the static limits used by activity tracing: volatile fields that can be changed at
 * runtime, compile-time constants, and atomic integers seeded from them once at type
 * initialization. The four getters read only the atomic integers, never the public fields
 * directly.
 */
#region using

using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.spi;

#endregion

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activitytracing
{
    /// <summary>
    ///     Activity trace settings class
    /// </summary>
    public class ActivityTraceSettings
    {
        public static volatile int MAX_STACK_DEPTH = 10;
        public static volatile bool useAccessMethodsForActivityTrace = false; //by default, set this flag to false
        public static volatile int MAX_PERIOD_TO_TRACE_IN_MINS = 10;
        public const string NEW_LINE = "\n";
        public const string RALBEVEL_PKG = "ralbevel";
        public const string ALVIREL_PKG = "alvirel";


        /// <summary>
        /// Static initializers run in textual order, so this copies MAX_STACK_DEPTH's value (10) at
        /// type initialization; assigning MAX_STACK_DEPTH later does not change what
        /// getMaxStackDepth returns.
        /// </summary>
        private static IAgentAtomicInteger maxStackDepth = new AgentAtomicIntegerImpl(MAX_STACK_DEPTH);
        /// <summary>
        /// The constants below are compile-time values, so using them before their declaration is
        /// fine: this starts at 15, the next two at 10 and 5.
        /// </summary>
        private static IAgentAtomicInteger maxCodePathsProcess = new AgentAtomicIntegerImpl(MAX_CODE_PATHS_PROCESS);
        private static IAgentAtomicInteger maxCodePathsSend = new AgentAtomicIntegerImpl(MAX_CODE_PATHS_SEND);
        private static IAgentAtomicInteger maxConcurrentSessions = new AgentAtomicIntegerImpl(MAX_CONCURRENT_TRACE_SESSIONS);
        public const int MAX_CODE_PATHS_PROCESS = 15;
        public const int MAX_CODE_PATHS_SEND = 10;
        public const int MAX_CONCURRENT_TRACE_SESSIONS = 5;
        public const int MAX_STACK_DUMPS_PER_MINUTE = 50;

        public static int getMaxStackDepth()
        {
            return maxStackDepth.get();
        }

        public static int getMaxCodePathsToProcess()
        {
            return maxCodePathsProcess.get();
        }

        public static int getMaxCodePathsToSend()
        {
            return maxCodePathsSend.get();
        }

        public static int getMaxConcurrentSessions()
        {
            return maxConcurrentSessions.get();
        }
    }
}
