/*
 * Counts logger and platform error messages per diagnostic name and, on a 5-second schedule,
 * registers the names that have occurred with the controller and reports their counts. Static
 * increment methods flag a name in registerLoggerMap and bump its counter in addToCounterMap. Run
 * then registers flagged but unregistered names, stores the controller ids in
 * registeredLoggerMessagesFromController and hands them to ErrorProcessor. It then reports and
 * resets each registered counter, and finally drains a bounded queue of error objects for
 * per-transaction metrics. The three maps are static, so all instances and callers share them.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.collections.bounded;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.mutable;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using System.Collections.Generic;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common
{

	public class LoggerMessageProcessor : IAgentRunnable, IBTDataLifecycleListener
	{
		private static ILogger logger = new LazyLogger("com.alvirel.tm.error.LoggerMessageProcessor");
		public const string LOG4J_LOGGER_ERROR_MESSAGE_ADD = "Log4J Error Messages";
		public const string LOG4J_LOGGER_FATAL_MESSAGE_ADD = "Log4J Fatal Messages";
		public const string JDK_LOGGER_SEVERE_MESSAGE_ADD = "JDK Severe Messages";
		public const string JDK_LOGGER_WARNING_MESSAGE_ADD = "JDK Warning Messages";
		public const string DOTNET_LOGGER_ERROR_MESSAGE_ADD = ".NET Logger Error Messages";
		public const string DOTNET_LOGGER_FATAL_MESSAGE_ADD = ".NET Logger Fatal Messages";
		public const string CUSTOM_LOGGER_ERROR_MESSAGE_ADD = "Custom Error Messages";
		public const string PHP_ERROR_MESSAGE_ADD = "PHP Errors";
		public const string PHP_WARNING_MESSAGE_ADD = "PHP Warnings";
		public const string PHP_NOTICE_MESSAGE_ADD = "PHP Notices";
		public const string NATIVE_ERROR_MESSAGE_ADD = "C++ Errors";
		public const string NATIVE_WARNING_MESSAGE_ADD = "C++ Warnings";
		public const string NATIVE_NOTICE_MESSAGE_ADD = "C++ Notices";
		public const string NATIVE_WEB_ERROR_MESSAGE_ADD = "Web Server Errors";
		public const string NATIVE_WEB_WARNING_MESSAGE_ADD = "Web Server Warnings";
		public const string NATIVE_WEB_NOTICE_MESSAGE_ADD = "Web Server Notices";
		public const string ERROR_MESSAGE_ADD = "Errors";
		public const string WARNING_MESSAGE_ADD = "Warnings";
		public const string NOTICE_MESSAGE_ADD = "Notices";
		public const string PYTHON_ERROR_MESSAGE_ADD = "Python Error Messages";
		public const string PYTHON_WARNING_MESSAGE_ADD = "Python Warning Messages";
		public const string PYTHON_INFO_MESSAGE_ADD = "Python Info Messages";
		public const string PYTHON_HTTP_ERROR_ADD = "Python HTTP Error Codes";
		public const string SLF4J_LOGGER_ERROR_MESSAGE_ADD = "SLF4J Error Messages";
		public const string LOGBACK_LOGGER_ERROR_MESSAGE_ADD = "Logback Error Messages";
		/// <summary>
		/// Fixed list of names this class registers; its length is also the target count that ends
		/// the registration step in run.
		/// </summary>
		private static readonly string[] errorMessageADDs = [LOG4J_LOGGER_ERROR_MESSAGE_ADD, LOG4J_LOGGER_FATAL_MESSAGE_ADD, JDK_LOGGER_SEVERE_MESSAGE_ADD, JDK_LOGGER_WARNING_MESSAGE_ADD, DOTNET_LOGGER_ERROR_MESSAGE_ADD, DOTNET_LOGGER_FATAL_MESSAGE_ADD, CUSTOM_LOGGER_ERROR_MESSAGE_ADD, PHP_ERROR_MESSAGE_ADD, PHP_WARNING_MESSAGE_ADD, PHP_NOTICE_MESSAGE_ADD, SLF4J_LOGGER_ERROR_MESSAGE_ADD, PYTHON_ERROR_MESSAGE_ADD, PYTHON_WARNING_MESSAGE_ADD, PYTHON_INFO_MESSAGE_ADD, PYTHON_HTTP_ERROR_ADD, NATIVE_ERROR_MESSAGE_ADD, NATIVE_WARNING_MESSAGE_ADD, NATIVE_NOTICE_MESSAGE_ADD, NATIVE_WEB_ERROR_MESSAGE_ADD, NATIVE_WEB_WARNING_MESSAGE_ADD, NATIVE_WEB_NOTICE_MESSAGE_ADD, LOGBACK_LOGGER_ERROR_MESSAGE_ADD];

		/// <summary>
		/// Maps each name to whether it has been seen; the static constructor seeds every listed
		/// name with false, so lookups for listed names in run never return null.
		/// </summary>
		private static readonly ADConcurrentHashMap<string, ADBoolean> registerLoggerMap = new ADConcurrentHashMap<string, ADBoolean>();
		/// <summary>
		/// Maps each name to its controller-assigned id, filled from the controller's verified
		/// registrations.
		/// </summary>
		internal static ADConcurrentHashMap<string, ADLong> registeredLoggerMessagesFromController = new ADConcurrentHashMap<string, ADLong>();
		/// <summary>
		/// Maps each name to its count since the last report; reportMetrics resets each to zero.
		/// </summary>
		internal static ADConcurrentHashMap<string, IAgentAtomicInteger> addToCounterMap = new ADConcurrentHashMap<string, IAgentAtomicInteger>();
		private IAgentScheduledFuture future;
		private readonly ADDRegistrationChannel addRegistrationChannel;
		private readonly ErrorProcessor errorProcessor;
		private readonly BoundedConcurrentLinkedQueue<IErrorObject> errorLogsToProcessQueue;

		static LoggerMessageProcessor()
		{
			foreach (string loggerMessageADD in errorMessageADDs)
			{
				registerLoggerMap.put(loggerMessageADD, new ADBoolean(false));
			}
		}

		public LoggerMessageProcessor(ADDRegistrationChannel addRegistrationChannel, ErrorProcessor errorProcessor, IAgentSchedulerManager schedulerManager)
		{
			this.addRegistrationChannel = addRegistrationChannel;
			this.errorProcessor = errorProcessor;
			for (int i = 0; i < errorMessageADDs.Length; i++)
			{
				string errorADD = errorMessageADDs[i];
				// Registers a StringErrorKey for every listed name with ErrorProcessor, which
				// later receives the controller ids through
				// updateErrorKeyFromControllerToLocalMap.
				this.errorProcessor.addKeyToErrorMapping(errorADD, new StringErrorKey(errorADD));
			}
			// First run after 5 seconds, then 5 seconds after each run ends.
			future = schedulerManager.getAgentGlobalScheduler().scheduleWithFixedDelay(this, 5, 5, AgentTimeUnit.SECONDS);
			// Holds at most 500 pending error objects under the SILENT_FAIL_BOUND_EXCEEDED policy;
			// queue returns offer's result to its caller.
			errorLogsToProcessQueue = new BoundedConcurrentLinkedQueue<IErrorObject>(500, BoundsPolicy.SILENT_FAIL_BOUND_EXCEEDED, "TransactionMonitoringService", "LoggerMessageProcessor-errorLogsToProcessQueue-limit");
			logger.Info($"LoggerMessageProcessor is scheduled to run: {future}");
		}

		public static ADConcurrentHashMap<string, IAgentAtomicInteger> getAddToCounterMap()
		{
			return addToCounterMap;
		}

		public static ADConcurrentHashMap<string, ADBoolean> getRegisterLoggerMap()
		{
			return registerLoggerMap;
		}

		public virtual void run()
		{
			long startTime = 0;
			try
			{
				// Nothing is registered, reported or drained while controller communication is
				// inactive, so counters and queued errors carry over to a later run.
				if (!addRegistrationChannel.isControllerCommunicationActive())
				{
					return;
				}
				if (logger.IsDebugEnabled)
				{
					startTime = ClockUtils.getCurrentTime();
				}
				// Skipped once every listed name has an id; until then only names flagged as seen
				// and still lacking an id are sent, so loggers that never fired are not
				// registered.
				if (registeredLoggerMessagesFromController.Count != errorMessageADDs.Length)
				{
					List<ApplicationDiagnosticData> @add = new List<ApplicationDiagnosticData>();
					foreach (string errorMessCounterADD in errorMessageADDs)
					{
						if (!registeredLoggerMessagesFromController.containsKey(errorMessCounterADD) && registerLoggerMap.get(errorMessCounterADD).get())
						{
							@add.Add(ADDs.createAppDiagnosticData(errorMessCounterADD, errorMessCounterADD, errorMessCounterADD, ApplicationDiagnosticDataType.ERROR));
						}
					}
					if (@add.Count > 0)
					{
						ADMap<string, long?> verifiedADDRegisteredWithController = addRegistrationChannel.registerWithController(@add, logger).getVerifiedRegisteredADDs();
						// A null result leaves the names unregistered, so they are sent again on
						// the next run.
						if (verifiedADDRegisteredWithController != null)
						{
							foreach (string err in verifiedADDRegisteredWithController.Keys)
							{
								registeredLoggerMessagesFromController.put(err, new ADLong(verifiedADDRegisteredWithController.get(err)));
							}
							errorProcessor.updateErrorKeyFromControllerToLocalMap(verifiedADDRegisteredWithController);
						}
					}
				}
				// Runs on every pass, even when registration was skipped or returned nothing.
				reportMetrics();
				int queueSize = CollectionHelper.queueSize(errorLogsToProcessQueue);
				if (queueSize == 0)
				{
					return;
				}
				List<IErrorObject> errorObjectsToProcess = new List<IErrorObject>(queueSize);
				errorLogsToProcessQueue.drainTo(errorObjectsToProcess);
				reportMetricsForRegisteredErrors(errorObjectsToProcess);
			}
			catch (System.Exception t)
			{
				// Catches everything, so a failing pass only logs an error.
				logger.Error(t, "Error in Processing logger messages");
			}
			finally
			{
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Total Time taken in processing error messages = {ClockUtils.getCurrentTime() - startTime}");
				}
			}
		}

		private void reportMetricsForRegisteredErrors(IList<IErrorObject> errorObjectsToProcess)
		{
			foreach (IErrorObject errorToProcess in errorObjectsToProcess)
			{
				// Only errors with a positive id are reported; the others have already been
				// drained, so they are not kept for a later pass.
				if (errorToProcess.getId() > 0)
				{
					errorProcessor.reportBTErrorMetricForRegisteredError(errorToProcess);
				}
			}
		}

		private static void incrementMessageCounter(string messageAddKey, int count)
		{
			// The fast path reads the counter. When it is missing, putIfAbsent decides between
			// concurrent creators: a null result means this new counter was stored, otherwise the
			// counter another thread stored first is used, so no increment is lost.
			IAgentAtomicInteger countToIncrement = addToCounterMap.get(messageAddKey);
			if (countToIncrement == null)
			{
				IAgentAtomicInteger addCounterToSet = new AgentAtomicIntegerImpl(0);
				countToIncrement = addToCounterMap.putIfAbsent(messageAddKey, addCounterToSet);
				if (countToIncrement == null)
				{
					countToIncrement = addCounterToSet;
				}
			}
			countToIncrement.getAndAdd(count);
		}

		public static void incrementLoggerMessageCounter(string loggerMessageADD, int count)
		{
			// Empty names are ignored. Any other name, listed or not, is flagged as seen and
			// counted, but run only registers listed names.
			if (StringOperations.isEmpty(loggerMessageADD))
			{
				return;
			}
			registerLoggerMap.put(loggerMessageADD, new ADBoolean(true));
			incrementMessageCounter(loggerMessageADD, count);
		}

		public static void incrementLoggerMessageCounter(string loggerMessageADD)
		{
			incrementLoggerMessageCounter(loggerMessageADD, 1);
		}

		public static void incrementDotNetLoggerErrorMessageCounter()
		{
			incrementLoggerMessageCounter(DOTNET_LOGGER_ERROR_MESSAGE_ADD);
		}

		public static void incrementDotNetLoggerFatalMessageCounter()
		{
			incrementLoggerMessageCounter(DOTNET_LOGGER_FATAL_MESSAGE_ADD);
		}

		private void reportMetrics()
		{
			ApplicationMetricReporter applicationMetricReporter = TransactionMonitoringService.getTransactionMonitor().getApplicationMetricReporter();
			ADIterator<string> errorMessageADDs = registeredLoggerMessagesFromController.keySetIterator();
			while (errorMessageADDs.hasNext())
			{
				string errorMessageADD = errorMessageADDs.next();
				// getAndSet(0) reads and clears in one step, so each report covers the count since
				// the previous run: three increments between runs report 3 for that id and leave
				// 0. Each name is sent for registration only after incrementLoggerMessageCounter
				// has flagged it, the same call that creates its counter.
				applicationMetricReporter.reportError(registeredLoggerMessagesFromController.get(errorMessageADD).get().Value, addToCounterMap.get(errorMessageADD).getAndSet(0));
			}
		}

		public virtual bool queue(IErrorObject errorObject)
		{
			// Returns whether the bounded queue accepted the object.
			return errorLogsToProcessQueue.offer(errorObject);
		}

		public virtual void onTransactionMonitorHotDisable()
		{
			// Drops pending error objects; counters, flags and registered ids stay as they are.
			errorLogsToProcessQueue.clear();
			addRegistrationChannel.hotDisable();
		}

		public virtual void onTransactionMonitorHotEnable()
		{
		}
	}
}
