/*
 * Base of the logger interceptors: on each tracked logger call it decides whether to report an
 * error, and reports at most one while the request's logger context is marked captured.
 * onMethodBeginTracked does nothing when controller communication is inactive or the context is
 * already captured. Otherwise it resolves the logger name, applies exclusion prefixes and
 * delegates to the subclass hook. A non-null error marks the context captured and becomes the
 * state handed to onMethodEndTracked, which clears the flag. Exclusion lists are static and set
 * from outside; a per-business-transaction map overrides the global array.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
	using System;
	using com.alvirel.ee.util.stringop;
	using AlviRel.Utils.Collections;
	using AFastTrackedMethodInterceptor = com.alvirel.ee.agent.appagent.services.bciengine.AFastTrackedMethodInterceptor;
	using IBTContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.IBTContext;
	using com.alvirel.ee.util.spi;
	using com.alvirel.ee.util.csspecific.atomic;
	using IErrorObject = com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.IErrorObject;

	public abstract class ALoggerInterceptor : AFastTrackedMethodInterceptor
	{

		protected internal const string alviRelLogNamePrefix = "com.alvirel";

		public const string CONTEXT_SEPARATOR = "::";
		internal static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.tm.error.logger.ALoggerInterceptor");
		public const string UNKNOWN_LOGGER = "<Unknown Logger>";

		protected internal static string[] excludeLoggerNames;
		/// <summary>
		/// The map is swapped as a whole by setEntityExcludeLoggerNames, and readers take a single
		/// snapshot with get.
		/// </summary>
		protected internal static IAgentAtomicReference<ConcurrentHashMap<long?, string[]>> entityExcludeLoggerNameMap = new AgentAtomicReferenceImpl<ConcurrentHashMap<long?, string[]>>();

		public override bool shouldPassParamsToOnMethodBegin()
		{
			// Parameters must be passed because subclasses read the logger name, message and
			// exception out of paramValues.
			return true;
		}

		public override bool shouldCallOnMethodEnd()
		{
			// The end callback must run, because it is the only place the capture flag is reset.
			return true;
		}

		public override object onMethodBeginTracked(object invokedObject, string className, string methodName, object[] paramValues, int transformationId)
		{
			if (!TransactionMonitoringService.getTransactionMonitor().getConfigChannel().isControllerCommunicationActive())
			{
				return null;
			}
			IBTContext btContext = TransactionMonitoringService.getTransactionMonitor().getBTContext();
			RequestLogContext loggerContext = btContext.getLoggerContext();
			// While an earlier call on this request still holds the capture flag, this call
			// reports nothing.
			if (!loggerContext.isCaptured())
			{
				string loggerName = getLoggerName(invokedObject, paramValues);
				long btId = btContext.fetchBusinessTransactionId();
				// An empty name becomes UNKNOWN_LOGGER and skips the exclusion check entirely, so
				// unnamed loggers can never be excluded.
				if (StringOperations.isEmpty(loggerName))
				{
					loggerName = UNKNOWN_LOGGER;
				}
				else if (checkIfLogNameToBeExcluded(loggerName, btId))
				{
					return null;
				}
				IErrorObject errorObject = onLoggerMethodBeginTracked(btContext, loggerName, invokedObject, className, methodName, paramValues, transformationId);
				if (errorObject != null)
				{
					if (logger.IsDebugEnabled)
					{
						logger.Debug("Reported from Logger " + errorObject);
					}
					// Returning the context makes it the state passed to onMethodEndTracked, which
					// pairs this set with the later reset.
					loggerContext.setCaptured(true);
					return loggerContext;
				}
			}
			return null;
		}

		protected internal abstract IErrorObject onLoggerMethodBeginTracked(IBTContext btContext, string loggerName, object invokedObject, string className, string methodName, object[] paramValues, int transformationId);

		protected internal abstract string getLoggerName(object invokedObject, object[] paramValues);

		public override void onMethodEndTracked(object state, object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationId)
		{
			// Null state means this call reported nothing, so the flag belongs to another call and
			// must not be cleared here.
			if (state == null)
			{
				return;
			}
			((RequestLogContext)state).setCaptured(false);
		}

		public static void setExcludeLoggerNames(string[] excludeLoggerNames)
		{
			ALoggerInterceptor.excludeLoggerNames = excludeLoggerNames;
		}

		public static void setEntityExcludeLoggerNames(ConcurrentHashMap<long?, string[]> entityExcludeNameMap)
		{
			entityExcludeLoggerNameMap.set(entityExcludeNameMap);
		}

		protected internal virtual string getDefaultLoggerName(object invokedObject)
		{
			return ALoggerInterceptorHelper.getLoggerDefaultName(invokedObject);
		}

		protected internal virtual bool checkIfLogNameToBeExcluded(string name, long btId)
		{
			ConcurrentHashMap<long?, string[]> entityExcludeLoggerNames = entityExcludeLoggerNameMap.get();
			// An entry for this business transaction replaces the global list rather than adding
			// to it. For example, if the map holds 7 -> ["org.x"], transaction 7 checks only
			// "org.x", while every other id uses the global array.
			if (entityExcludeLoggerNames != null && entityExcludeLoggerNames.containsKey(btId))
			{
				return shouldExcludeLogger(name, entityExcludeLoggerNames.get(btId));
			}
			return shouldExcludeLogger(name, excludeLoggerNames);
		}

		protected internal virtual bool shouldExcludeLogger(string name, string[] excludeLoggerNames)
		{
			// A null name or a null list means nothing is excluded.
			if (name != null && excludeLoggerNames != null)
			{
				foreach (string excludeLoggerName in excludeLoggerNames)
				{
					// The match is by prefix, so the entry "com.alvirel" excludes "com.alvirel.tm"
					// and any other name starting with those characters.
					if (name.StartsWith(excludeLoggerName))
					{
						return true;
					}
				}
			}
			return false;
		}
	}

}
