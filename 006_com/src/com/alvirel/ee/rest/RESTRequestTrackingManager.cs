/*
 * Accumulates per-type timing and byte totals for REST client sends and reads and for server reads
 * and writes. Report calls find or create a tracker keyed by Type and add to its counters. A
 * single-thread scheduler then periodically drains those counters, turns nanosecond totals into
 * per-send millisecond averages, and prints the batch to a stats log. Enabling tracking opens the
 * log if a directory is known, then restarts the scheduler. All state is static.
 */
namespace com.alvirel.ee.rest {

	using System;
	using System.Text;

	using Log = AlviRel.Log;
	using PrintStream = AlviRel.Utils.Wrappers.PrintStream;

	using ExceptionOperations = com.alvirel.ee.util.exceptionop.ExceptionOperations;
	using com.alvirel.ee.util.io;
	using SysOutLogger = com.alvirel.ee.util.logging.SysOutLogger;
	using IAgentAtomicLong = com.alvirel.ee.util.spi.IAgentAtomicLong;
	using IAgentAtomicInteger = com.alvirel.ee.util.spi.IAgentAtomicInteger;
	using IAgentScheduledExecutorService = com.alvirel.ee.util.spi.IAgentScheduledExecutorService;
	using IAgentRunnable = com.alvirel.ee.util.csspecific.threads.IAgentRunnable;
	using AgentTimeUnit = com.alvirel.ee.util.spi.AgentTimeUnit;
	using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
	using ClockUtilsHelper = com.alvirel.ee.util.clock.ClockUtilsHelper;
	using AgentAtomicIntegerImpl = com.alvirel.ee.util.csspecific.atomic.AgentAtomicIntegerImpl;
	using AgentAtomicLongImpl = com.alvirel.ee.util.csspecific.atomic.AgentAtomicLongImpl;
	using com.alvirel.ee.util.csspecific.collections;
	using ExecutorFactory = com.alvirel.ee.util.csspecific.scheduler.ExecutorFactory;
	using ReflectionUtilityCommon = com.alvirel.ee.util.reflect.ReflectionUtilityCommon;
	using File = AlviRel.Utils.Wrappers.File;
	using AgentOutput = AlviRel.Common.AgentOutput;

	internal class RESTRequestTrackingManager {
		/// <summary>
		/// Clock time of the previous report; it is zero until the first run, which is why the
		/// first report has no elapsed-time line.
		/// </summary>
		private static long lastStatsReportTime;

		/// <summary>
		/// Running totals for one Type since the last report; resetAndReportStats reads and zeroes
		/// each field.
		/// </summary>
		private sealed class RESTRequestTracker {
			internal IAgentAtomicInteger invocationCount = new AgentAtomicIntegerImpl();
			internal IAgentAtomicLong sendRequestTime = new AgentAtomicLongImpl();
			internal IAgentAtomicLong readResponseTime = new AgentAtomicLongImpl();

			internal IAgentAtomicLong readRequestTime = new AgentAtomicLongImpl();
			internal IAgentAtomicLong writeResponseTime = new AgentAtomicLongImpl();


			/// <summary>
			/// The byte totals are shared by both sides: sends and server reads add to
			/// requestBytesCount, while client reads and server writes add to responseBytesCount.
			/// </summary>
			internal IAgentAtomicInteger requestBytesCount = new AgentAtomicIntegerImpl();
			internal IAgentAtomicInteger responseBytesCount = new AgentAtomicIntegerImpl();
		}

		private const string statsLogFileName = "rest-call-stats.log";

		/*
		 * Configurable options and volatile values
		 */
		private static volatile bool restRequestTrackingEnabledField = false;
		private static string logDir = null;
		/// <summary>
		/// Used both as the first delay and as the period of the scheduled report; it stays 60
		/// unless changed while tracking is on.
		/// </summary>
		private static IAgentAtomicInteger statsReportFrequencyInSeconds = new AgentAtomicIntegerImpl(60);

		/// <summary>
		/// A tracker is added on the first report for a Type and never removed, so a type that goes
		/// idle stays in the map and is just skipped in reports.
		/// </summary>
		private static ADConcurrentHashMap<Type, RESTRequestTracker> trackers = new ADConcurrentHashMap<Type, RESTRequestTracker>();
		/// <summary>
		/// Opened once by setupLogger and then kept; it is not reopened if the log directory
		/// changes later.
		/// </summary>
		private static PrintStream statsLogger;
		private static IAgentScheduledExecutorService scheduler = null;

		private RESTRequestTrackingManager() {
			// static-only class
		}

		public static bool restRequestTrackingEnabled() {
			return restRequestTrackingEnabledField;
		}

		/// <summary>
		/// The log is opened before the scheduler is rebuilt so that the new scheduler's logger can
		/// wrap the stats stream. Disabling shuts the scheduler down but leaves the log and the
		/// counters in place.
		/// </summary>
		public static void setRestRequestTrackingEnabled(bool restRequestTrackingEnabled) {
			restRequestTrackingEnabledField = restRequestTrackingEnabled;
			setupLogger();
			resetTimer();
		}

		public static string getLogDir() {
			return logDir;
		}

		/// <summary>
		/// Only opens the log. A scheduler already running keeps the logger it was built with,
		/// which is null if no log existed then, until the timer is reset.
		/// </summary>
		public static void setLogDir(string logDir) {
			RESTRequestTrackingManager.logDir = logDir;
			setupLogger();
		}

		/// <summary>
		/// All three conditions are needed, so calling setLogDir and setRestRequestTrackingEnabled
		/// in either order ends with the log opened.
		/// </summary>
		static void setupLogger() {
			if (restRequestTrackingEnabledField && statsLogger == null && logDir != null) {
				statsLogger = startLogger(logDir, statsLogFileName, "REST stats");
			}
		}

		public static IAgentAtomicInteger getStatsReportFrequencyInSeconds() {
			return statsReportFrequencyInSeconds;
		}

		/// <summary>
		/// Has no effect while tracking is off or when the value is unchanged; a disabled manager
		/// keeps its old frequency, so 60 stays 60 after setting 30.
		/// </summary>
		public static void setStatsReportFrequencyInSeconds(int statsReportFrequencyInSeconds) {
			resetFrequencyFlag(statsReportFrequencyInSeconds);
		}

		/// <summary>
		/// Only sends increment invocationCount, so every average, including read and write times
		/// on the server side, is divided by the send count (by one in an interval without sends).
		/// </summary>
		public static void reportSendRequest(Type clazz, long startTime, long endTime, int byteCount) {
			RESTRequestTracker tracker = getTracker(clazz);
			tracker.invocationCount.incrementAndGet();
			// The difference is divided by 1,000,000 at report time, so callers must pass
			// nanosecond timestamps for the ms labels to hold.
			tracker.sendRequestTime.addAndGet(endTime - startTime);
			tracker.requestBytesCount.addAndGet(byteCount);
		}

		public static void reportReadResponse(Type clazz, long startTime, long endTime, int byteCount) {
			RESTRequestTracker tracker = getTracker(clazz);
			tracker.readResponseTime.addAndGet(endTime - startTime);
			tracker.responseBytesCount.addAndGet(byteCount);
		}

		public static void reportReadRequest(Type clazz, long startTime, long endTime, int byteCount) {
			RESTRequestTracker tracker = getTracker(clazz);
			tracker.readRequestTime.addAndGet(endTime - startTime);
			tracker.requestBytesCount.addAndGet(byteCount);
		}

		public static void reportWriteResponse(Type clazz, long startTime, long endTime, int byteCount) {
			RESTRequestTracker tracker = getTracker(clazz);
			tracker.writeResponseTime.addAndGet(endTime - startTime);
			tracker.responseBytesCount.addAndGet(byteCount);
		}

		private static RESTRequestTracker getTracker(Type clazz) {
			RESTRequestTracker tracker = trackers.get(clazz);
			if (tracker == null) {
				tracker = new RESTRequestTracker();
				trackers.put(clazz, tracker);
			}
			return tracker;
		}

		/// <summary>
		/// Shuts down any existing scheduler so only the newest one reports. Then, if tracking is
		/// on, it starts a single-thread scheduler whose first run comes one full period later, for
		/// example 60 seconds after enabling.
		/// </summary>
		private static void resetTimer() {
			if (scheduler != null) {
				scheduler.shutdown();
				scheduler = null;
			}
			if (restRequestTrackingEnabledField) {
				Log.ILogger schedulerLogger = statsLogger != null ? new SysOutLogger(ReflectionUtilityCommon.getClassSimpleName(typeof(RESTRequestTrackingManager)), statsLogger) : null;
				scheduler = ExecutorFactory.newScheduledThreadPool(1, schedulerLogger);
				scheduler.scheduleAtFixedRate(new StatsReporter(), statsReportFrequencyInSeconds.get(), statsReportFrequencyInSeconds.get(), AgentTimeUnit.SECONDS);
			}
		}

		internal class StatsReporter : IAgentRunnable {
			public virtual void run() {
				resetAndReportStats();
			}
		}

		/// <summary>
		/// Builds one text block per run: a header with the report time, the seconds since the last
		/// run after the first report, and one line per active Type.
		/// </summary>
		private static void resetAndReportStats() {
			// Returns before touching the counters, so totals reported while tracking is disabled
			// carry over into the next enabled report.
			if (!restRequestTrackingEnabledField) {
				return;
			}

			StringBuilder buffer = new StringBuilder(2000);

			long now = ClockUtils.getCurrentTime();

			buffer.Append("\n###############################################################");
			buffer.Append("\nReport Time: ").Append(ClockUtilsHelper.getDateFromLong(now));

			if (lastStatsReportTime > 0) {
				// The current time is in milliseconds here, so dividing by 1000 gives whole
				// seconds; for example, 60,999 ms prints as 60.
				buffer.Append("\nTime since last report: ").Append((now - lastStatsReportTime) / 1000).Append(" seconds");
			}

			lastStatsReportTime = now;


			ADIterator<Type> iterator = trackers.keySetIterator();
			while (iterator.hasNext()) {
				Type clazz = iterator.next();
				RESTRequestTracker tracker = trackers.get(clazz);
				// getAndSet(0) reads and clears each counter in one step, so reports that arrive
				// during the run count toward the next interval.
				float invocations = tracker.invocationCount.getAndSet(0);
				float sendRequestTime = tracker.sendRequestTime.getAndSet(0);
				float readResponseTime = tracker.readResponseTime.getAndSet(0);
				float readRequestTime = tracker.readRequestTime.getAndSet(0);
				float writeResponseTime = tracker.writeResponseTime.getAndSet(0);

				int requestByteCount = tracker.requestBytesCount.getAndSet(0);
				int responseByteCount = tracker.responseBytesCount.getAndSet(0);

				// Types with no activity in the interval are skipped. Types with no sends still
				// report their server-side totals, divided by one instead of the send count.
				float divisor = invocations != 0 ? invocations : 1;
				if (invocations != 0 || readRequestTime != 0 || writeResponseTime != 0 || requestByteCount != 0 || responseByteCount != 0) {
					buffer.AppendLine().Append(ReflectionUtilityCommon.getClassSimpleName(clazz)).Append(", Invocations=").Append((int) invocations);
					if (sendRequestTime != 0) {
						// Totals are in nanoseconds: a send time of 6,000,000 over 3 invocations
						// gives 6,000,000 / 3 / 1,000,000 = 2 ms.
						float sendRequestMillis = sendRequestTime / divisor / 1000000;
						buffer.Append(", Avg SendRequest Time=").Append(sendRequestMillis).Append(" ms");
					}
					if (readResponseTime != 0) {
						float readResponseMillis = readResponseTime / divisor / 1000000;
						buffer.Append(", Avg ReadResponse Time=").Append(readResponseMillis).Append(" ms");
					}
					if (readRequestTime != 0) {
						float readRequestMillis = readRequestTime / divisor / 1000000;
						buffer.Append(", Avg ReadRequest Time=").Append(readRequestMillis).Append(" ms");
					}
					if (writeResponseTime != 0) {
						float writeResponseMillis = writeResponseTime / divisor / 1000000;
						buffer.Append(", Avg WriteResponse Time=").Append(writeResponseMillis).Append(" ms");
					}
					if (requestByteCount > 0) {
						buffer.Append(", Request Bytes=").Append(requestByteCount).Append(" bytes");
					}
					if (responseByteCount > 0) {
						buffer.Append(", Response Bytes=").Append(responseByteCount).Append(" bytes");
					}
				}
			}

			// The counters were already zeroed above, so when there is no log stream this
			// interval's figures are dropped.
			if (statsLogger != null) {
				statsLogger.print(buffer);
			}
		}

		/// <summary>
		/// Always returns a stream: the file if the directory is writable, otherwise, or on any
		/// exception, a null output stream, so later prints need no checks. The banner goes to
		/// whichever stream results.
		/// </summary>
		private static PrintStream startLogger(string logDir, string logFileName, string description) {
			PrintStream printStream;
			try {
				File statsLogFile = new File(logDir, logFileName);
				if (new File(logDir).canWrite()) {
					printStream = IOStreamFactory.createPrintStream(IOStreamFactory.createFileOutputStream(statsLogFile, false), true);
				} else {
					AgentOutput.WriteLine("Ralbevel Agent: Error occurred while creating file [" + statsLogFile.getAbsolutePath() + "] to log " + description + ".");
					AgentOutput.WriteLine("Ralbevel Agent: Please check for permissions in the " + logDir + " directory.");
					AgentOutput.WriteLine("Ralbevel Agent: " + description + " will not be logged, does not affect core agent functionality");
					printStream = IOStreamFactory.createPrintStream(IOStreamFactory.createNullOutputStream());
				}
			} catch (Exception e) {
				ExceptionOperations.printStackTrace(e);
				AgentOutput.WriteLine("Ralbevel Agent: Error occurred while creating file [" + logFileName + "] to log " + description + ".");
				AgentOutput.WriteLine("Ralbevel Agent: Please check for permissions in the " + logDir + " directory.");
				AgentOutput.WriteLine("Ralbevel Agent: " + description + " will not be logged, does not affect core agent functionality");
				printStream = IOStreamFactory.createPrintStream(IOStreamFactory.createNullOutputStream());
			}

			printStream.println("#############################################################");
			printStream.println("Starting " + description + " Logging at " + ClockUtilsHelper.getDateFromLong(ClockUtils.getCurrentTime()));
			printStream.println("#############################################################");

			return printStream;
		}

		/// <summary>
		/// The timer restarts only when tracking is enabled and the frequency changes, which also
		/// resets the wait before the next report to one full new period.
		/// </summary>
		private static void resetFrequencyFlag(int frequency) {
			if (restRequestTrackingEnabledField && statsReportFrequencyInSeconds.get() != frequency) {
				statsReportFrequencyInSeconds.set(frequency);
				resetTimer();
			}
		}

	}
}
