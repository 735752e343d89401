namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activitytracing
{

	using AtomicInteger = com.alvirel.ee.util.csspecific.atomic.dd;
	using AtomicInt = com.alvirel.ee.util.spi.cm;

	/// <summary>
	/// Container that holds various settings that are activity related.
	/// </summary>
	public class ActivityTraceSettings
	{
		public static readonly string NEW_LINE;

		/// <summary>
		/// Constant representing AlviRel agent package name. </summary>
		public static readonly string RALBEVEL_PKG;


		public static readonly string ALVIREL_PKG;
		public const int MAX_CODE_PATHS_PROCESS = 15;
		public const int MAX_CODE_PATHS_SEND = 10;
		public const int MAX_CONCURRENT_TRACE_SESSIONS = 5;
		public const int MAX_STACK_DUMPS_PER_MINUTE = 50;


		/// <summary>
		/// The number of method calls that we record for a stack dump.
		/// </summary>
		public static volatile int MAX_STACK_DEPTH;


		public static volatile bool useAccessMethodsForActivityTrace;

		/// <summary>
		/// The maximum time the TxTrace is allowed to run for in minutes.
		/// </summary>
		public static volatile int MAX_PERIOD_TO_TRACE_IN_MINS;

		/// <summary>
		/// The live limits that the getters read. They start equal to the public constants, and
		/// MAX_STACK_DEPTH is copied only once, so changing that field later does not change
		/// getMaxStackDepth.
		/// </summary>
		private static readonly AtomicInt ACTIVE_MAX_STACK_DEPTH;
		private static readonly AtomicInt ACTIVE_MAX_CODE_PATHS_PROCESS;
		private static readonly AtomicInt ACTIVE_MAX_CODE_PATHS_SEND;
		private static readonly AtomicInt ACTIVE_MAX_CONCURRENT_SESSIONS;

		public static int getMaxStackDepth()
		{
			return ACTIVE_MAX_STACK_DEPTH.bj();
		}

		public static int getMaxCodePathsToProcess()
		{
			return ACTIVE_MAX_CODE_PATHS_PROCESS.bj();
		}

		public static int getMaxCodePathsToSend()
		{
			return ACTIVE_MAX_CODE_PATHS_SEND.bj();
		}

		public static int getMaxConcurrentSessions()
		{
			return ACTIVE_MAX_CONCURRENT_SESSIONS.bj();
		}

		/// <summary>
		/// Order matters: MAX_STACK_DEPTH must be assigned before ACTIVE_MAX_STACK_DEPTH is built
		/// from it, or the active depth would start at zero.
		/// </summary>
		static ActivityTraceSettings()
		{
			NEW_LINE = com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(14L, 5, 543353134);
			RALBEVEL_PKG = com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(8L, 4, 543356266);
			ALVIREL_PKG = com.alvirel.ee.controller.api.dto.CustomExitPointDefinition.k(3L, 5, 543356277);
			MAX_STACK_DEPTH = 10;
			useAccessMethodsForActivityTrace = false;
			MAX_PERIOD_TO_TRACE_IN_MINS = 10;
			ACTIVE_MAX_STACK_DEPTH = new AtomicInteger(MAX_STACK_DEPTH);
			// These starting values repeat MAX_CODE_PATHS_PROCESS, MAX_CODE_PATHS_SEND and
			// MAX_CONCURRENT_TRACE_SESSIONS; a change to one of those constants has to be made
			// here as well.
			ACTIVE_MAX_CODE_PATHS_PROCESS = new AtomicInteger(15);
			ACTIVE_MAX_CODE_PATHS_SEND = new AtomicInteger(10);
			ACTIVE_MAX_CONCURRENT_SESSIONS = new AtomicInteger(5);
		}
	}
}
