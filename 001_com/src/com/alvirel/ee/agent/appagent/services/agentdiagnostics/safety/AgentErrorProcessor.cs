/*
 * Counts agent errors per diagnostic name and per transformation id, and tells callers through a
 * two-bit mask whether logging and the instrumentation rule should stay on. reportError finds or
 * installs an ErrorValue for the key's name in addNameVsCounter and records that name under the
 * transformation id in transformationIdVsAddNameSet. It then compares the count that
 * ErrorValue.report returns against the log and rule thresholds. Names whose values still need
 * registering are handed to the base class through getAddToRegister. When neutralizations bring
 * errorCount to exactly zero, reset clears all this state; otherwise only the affected
 * transformations' trackers are purged.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.add;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using System;
using System.Collections.Generic;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{
	public class AgentErrorProcessor : AMessageProcessor, com.alvirel.ee.agent.appagent.services.transactionmonitor.IBTDataLifecycleListener
	{
		/// <summary>
		/// One static logger for every instance; getLogger hands it to the base class.
		/// </summary>
		private static readonly ILogger logger = new LazyLogger("com.alvirel.errorsafety.AgentErrorProcessor");
		private ErrorSafetyConfiguration errorSafetyConfiguration = ErrorSafetyConfiguration.getInstance();
		/// <summary>
		/// Each ErrorValue holds per-transformation counters. An entry is dropped when purgeTracker
		/// removes its last counter, or with everything else by reset and hot disable.
		/// </summary>
		private ADConcurrentHashMap<string, ErrorValue> addNameVsCounter = new ADConcurrentHashMap<string, ErrorValue>();
		/// <summary>
		/// Reverse index from transformation id to the names reported under it, so that
		/// purgeTracker and getTransformationErrorCount can reach the right ErrorValues without
		/// scanning addNameVsCounter.
		/// </summary>
		private ADConcurrentHashMap<ADInteger, ADConcurrentSet<string>> transformationIdVsAddNameSet = new ADConcurrentHashMap<ADInteger, ADConcurrentSet<string>>();
		/// <summary>
		/// Maps a name to its controller id and is exposed to the base class through its getter;
		/// unregisterAddIds removes entries by id.
		/// </summary>
		private ADConcurrentHashMap<string, ADLong> registeredADDsFromControllerContextVsId = new ADConcurrentHashMap<string, ADLong>();
		private ADDRegistrationChannel addRegistrationChannel;
		/// <summary>
		/// Incremented once for each ErrorValue that reportError newly installs, and set back to 0
		/// by reset and hot disable.
		/// </summary>
		private AgentAtomicIntegerImpl unregisteredCount = new AgentAtomicIntegerImpl(0);
		/// <summary>
		/// Only decremented in this class, by alertErrorsNeutralized, where reaching exactly zero
		/// triggers reset; getErrorCount returns this live counter.
		/// </summary>
		private AgentAtomicIntegerImpl errorCount = new AgentAtomicIntegerImpl(0);
		protected internal static void setInitialized(bool initialized)
		{
			AgentErrorProcessor.initialized = initialized;
		}
		/// <summary>
		/// Static, so it is shared by all instances; only the public constructor and setInitialized
		/// change it.
		/// </summary>
		protected internal static bool initialized = false;
		/// <summary>
		/// Value 3 has bit 0 (log enabled) and bit 1 (rule enabled) both set, so by default both
		/// logging and the rule stay on.
		/// </summary>
		public const short DEFAULT_MASK = 3;

		public const short LOG_ENABLED_BIT_POS = 0;
		public const short RULE_ENABLED_BIT_POS = 1;
		/// <summary>
		/// Errors from these logger contexts never clear the rule bit, though they can still clear
		/// the log bit.
		/// </summary>
		private static readonly ADHashSet<string> excludedLoggerContexts = new ADHashSet<string>();
		static AgentErrorProcessor()
		{
			excludedLoggerContexts.add("com.alvirel.HTTPDataGatherer");
			excludedLoggerContexts.add("com.alvirel.inconsistency.ResourceConsumptionHandler");
			excludedLoggerContexts.add(com.alvirel.ee.agent.appagent.services.transactionmonitor.jms.message.JMSMessageReflector.REWRITING_LOGGER_CONTEXT);
			excludedLoggerContexts.add("com.alvirel.analytics.AnalyticsCollectorFactory");
		}

		/// <summary>
		/// Registers no config properties and sets no registration channel, so
		/// getRegistrationChannel returns null and hot disable skips the channel; the initialized
		/// flag is left as it was.
		/// </summary>
		protected internal AgentErrorProcessor() : base()
		{
			errorSafetyConfiguration.initialize();
			InterceptorStatusMediator.initialize(this);
		}

		/// <summary>
		/// Config properties are registered only after initialize, and initialized is set last,
		/// once the mediator has been given this instance.
		/// </summary>
		public AgentErrorProcessor(IConfigManager configManager, ErrorProcessor errorProcessor, com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager scheduler, ADDRegistrationChannel registrationChannel) : base(configManager.getIConfigChannel(), errorProcessor, scheduler)
		{
			errorSafetyConfiguration.initialize();
			errorSafetyConfiguration.registerConfigProperties(configManager);
			this.addRegistrationChannel = registrationChannel;
			InterceptorStatusMediator.initialize(this);
			initialized = true;
		}

		public static bool isInitialized()
		{
			return initialized;
		}

		/// <summary>
		/// Counts one neutralization. If that reset everything, the trackers are already gone, so
		/// only the false branch purges this transformation.
		/// </summary>
		public virtual bool alertErrorNeutralized(int transformationId)
		{
			bool retval = alertErrorsNeutralized(1);
			if (!retval)
			{
				purgeTracker(transformationId);
			}

			return retval;
		}

		/// <summary>
		/// Purges every listed transformation only when the count did not reach zero. Each entry
		/// must hold a value, since .Value on a null entry throws.
		/// </summary>
		public virtual bool alertErrorsNeutralized(int numErrorsNeutralized, ADConcurrentSet<int?> transformationIds)
		{
			bool retVal = alertErrorsNeutralized(numErrorsNeutralized);
			if (retVal == false)
			{
				ADIterator<int?> it = transformationIds.itemsIterator();
				while (it.hasNext())
				{
					int transformationId = it.next().Value;
					purgeTracker(transformationId);
				}
			}
			return retVal;
		}

		/// <summary>
		/// A zero or negative count returns false without touching errorCount. With errorCount 3,
		/// neutralizing 3 gives addAndGet(-3) = 0, so reset runs and true is returned; neutralizing
		/// 2 leaves 1 and returns false. Only an exact zero resets.
		/// </summary>
		private bool alertErrorsNeutralized(int numErrorsNeutralized)
		{
			if (numErrorsNeutralized <= 0)
			{
				return false;
			}
			int neutralized = numErrorsNeutralized * -1;
			if (errorCount.addAndGet(neutralized) == 0)
			{
				reset();
				return true;
			}
			return false;
		}

		public virtual com.alvirel.ee.util.spi.IAgentAtomicInteger getErrorCount()
		{
			return errorCount;
		}

		protected internal override ILogger getLogger()
		{
			return logger;
		}

		protected internal override ADDRegistrationChannel getRegistrationChannel()
		{
			return addRegistrationChannel;
		}

		protected internal override ADConcurrentHashMap<string, ADLong> getRegisteredADDsFromControllerContextVsId()
		{
			return registeredADDsFromControllerContextVsId;
		}

		protected internal override ADConcurrentHashMap<string, ErrorValue> getAddNameVsCounter()
		{
			return addNameVsCounter;
		}

		protected internal override com.alvirel.ee.util.spi.IAgentAtomicInteger getUnregisteredCount()
		{
			return unregisteredCount;
		}

		protected internal override String getImplementationName()
		{
			return "AgentErrorProcessor";
		}

		/// <summary>
		/// Retrieve the agent-side Agent Error Diagnostic ADD name/id (currently unique).
		/// </summary>
		/// <returns> agent-defined Agent Error Diagnostic ADD name/id combinations to be registered with the Controller </returns>
		protected internal override System.Collections.Generic.IList<com.alvirel.ee.controller.api.dto.ApplicationDiagnosticData> getAddToRegister()
		{
			System.Collections.Generic.List<com.alvirel.ee.controller.api.dto.ApplicationDiagnosticData> retval = new System.Collections.Generic.List<com.alvirel.ee.controller.api.dto.ApplicationDiagnosticData>();

			foreach (string addName in addNameVsCounter.getAllKeys())
			{
				ErrorValue errValue = addNameVsCounter.get(addName);
				if (!errValue.isRegistered() && errValue.isToBeRegistered())
				{
					retval.Add(com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ADDs.createAppDiagnosticData(addName, addName, addName, ApplicationDiagnosticDataType.ERROR));
				}
			}
			return retval;
		}

		/// <summary>
		/// A null or empty set returns at once; otherwise each name whose stored id is in the set
		/// is dropped.
		/// </summary>
		public override void unregisterAddIds(ADHashSet<long?> addIds)
		{
			if (addIds == null || addIds.isEmpty())
			{
				return;
			}
			foreach (string addName in registeredADDsFromControllerContextVsId.getAllKeys())
			{
				ADLong id = registeredADDsFromControllerContextVsId.get(addName);
				if (addIds.contains(id.get()))
				{
					registeredADDsFromControllerContextVsId.remove(addName);
				}
			}
		}

		/// <summary>
		/// Go through a Dynamic Instrumentation Error Suppression and increment any values that is attached within.
		/// </summary>
		internal virtual short reportError(ErrorClassKey key, int transformationId, LogLevel? level)
		{
			int threshold = errorSafetyConfiguration.getLogErrorThreshold();
			int ruleErrorThreshold = errorSafetyConfiguration.getRuleErrorThreshold();

			return reportError(key, transformationId, threshold, ruleErrorThreshold, level);
		}

		/// <summary>
		/// Removes the transformation's name set first, then that transformation's counter from
		/// each named ErrorValue, and drops an ErrorValue once it has no counters left.
		/// </summary>
		public virtual void purgeTracker(int transformationId)
		{
			ADInteger transformationIdInteger = new ADInteger(transformationId);
			ADConcurrentSet<string> addNames = transformationIdVsAddNameSet.remove(transformationIdInteger);
			if (addNames == null)
			{
				return;
			}
			ADIterator<string> i = addNames.itemsIterator();
			while (i.hasNext())
			{
				string addName = i.next();
				ErrorValue errorValue = addNameVsCounter.get(addName);
				if (errorValue == null)
				{
					return;
				}
				errorValue.getTransformationIdVsCounters().remove(transformationIdInteger);
				if (errorValue.getTransformationIdVsCounters().isEmpty())
				{
					addNameVsCounter.remove(addName);
				}
			}
		}

		public virtual void purgeTrackers(System.Collections.Generic.IList<ADInteger> transformationIds)
		{
			foreach (ADInteger transformationId in transformationIds)
			{
				purgeTracker(transformationId.get());
			}
		}

		/// <summary>
		/// Builds the mask from DEFAULT_MASK. With logErrorThreshold 5 and errReported 6, the log
		/// bit is cleared (3 becomes 2). If ruleErrorThreshold is 10, errReported is 11, the id is
		/// an interceptor error and the context is not excluded, the rule bit is cleared as well.
		/// The warnings are logged only when neither bit was cleared.
		/// </summary>
		protected internal virtual short reportError(ErrorClassKey key, int transformationId, int logErrorThreshold, int ruleErrorThreshold, LogLevel? level)
		{
			ErrorValue errValue = addNameVsCounter.get(key.getAddName());
			if (errValue == null)
			{
				//key not in map, create new and see if we hit that race condition where someone else
				//is also putting and winning
				ErrorValue isNew = new ErrorValue();
				// putIfAbsent returns null when isNew was installed, or else the value another
				// thread put first, which is then used instead.
				errValue = addNameVsCounter.putIfAbsent(key.getAddName(), isNew);
				if (errValue == null)
				{
					//null indicates isNew was installed and we will be the sole
					//updater of this value for the time being
					errValue = isNew;
					//increment the unregisteredCount too
					unregisteredCount.incrementAndGet();
				}
			}

			// The name is indexed under the transformation before counting, so that purgeTracker
			// and getTransformationErrorCount can find this error's counter.
			updateTransformationVsAddNameSet(key, transformationId);

			int errReported = errValue.report(transformationId, logErrorThreshold, ruleErrorThreshold, this);
			bool notify = true;

			short retVal = DEFAULT_MASK;

			// A threshold of -1 turns that check off.
			if (logErrorThreshold != -1 && errReported > logErrorThreshold)
			{
				retVal = setLogDisabledBit(retVal);
				notify = false;
			}
			// Only errors tied to a real transformation (see isInterceptorError) can disable the
			// rule.
			if (ruleErrorThreshold != - 1 && isInterceptorError(transformationId) && errReported > ruleErrorThreshold && !excludedLoggerContexts.contains(key.getLoggerContext()))
			{
				retVal = setRuleDisabledBit(retVal);
				notify = false;
			}

			if (notify)
			{
				// With logErrorThreshold 5 and errReported 3, the message reports 2 remaining. A
				// threshold of -1 gives a negative remainder, so that message is skipped.
				int remainingLogErrors = logErrorThreshold - errReported;
				int remainingRuleErrors = ruleErrorThreshold - errReported;
				StringBuilder msg = new StringBuilder("Agent error occurred, [name,transformId]=[");
				msg.Append(key.getAddName()).Append(",").Append(transformationId).Append("]");
				logger.Warn(msg.ToString());
				if (remainingLogErrors >= 0)
				{
					logger.Warn($"{remainingLogErrors} instance(s) remaining before error log is silenced");
				}
				if (remainingRuleErrors >= 0 && isInterceptorError(transformationId))
				{
					logger.Warn($"{remainingRuleErrors} instance(s) remaining before instrumentation point is targeted for neutralization");
				}
			}

			return retVal;
		}

		/// <summary>
		/// Ids 0 and int.MaxValue are not counted as interceptor errors.
		/// </summary>
		public static bool isInterceptorError(int transformationId)
		{
			return transformationId != 0 && transformationId != int.MaxValue;
		}

		private void updateTransformationVsAddNameSet(ErrorClassKey key, int transformationId)
		{
			/*
			 * Performance optimization, do not update transformationVsADDNameSet every-time.
			 * Only update when ADD name is not found in transformationVsADDNameSet.
			 */
			ADInteger trasnformationIdObj = new ADInteger(transformationId);
			ADConcurrentSet<string> addNames = transformationIdVsAddNameSet.get(trasnformationIdObj);
			if (addNames == null)
			{
				//key not in map, create new and see if we hit that race condition
				//where someone else is also putting and winning
				ADConcurrentSet<string> isNew = new ADConcurrentSet<string>();
				addNames = transformationIdVsAddNameSet.putIfAbsent(trasnformationIdObj, isNew);
				if (addNames == null)
				{
					//null indicates isNew was installed and we will be the sole
					//updater of this value for the time being
					addNames = isNew;
				}
			}
			// Adding to the set is idempotent, so repeated reports of one name under one id leave
			// a single entry.
			addNames.add(key.getAddName());
		}

		public static bool isLoggable(short n)
		{
			// Tests bit 0, the log-enabled bit of a mask returned by reportError.
			return BinaryUtils.isShortBitSet(n, LOG_ENABLED_BIT_POS);
		}

		public static short setLogDisabledBit(short n)
		{
			return BinaryUtils.clearShortBit(n, LOG_ENABLED_BIT_POS);
		}

		public static bool isRuleEnabled(short n)
		{
			// Tests bit 1, the rule-enabled bit.
			return BinaryUtils.isShortBitSet(n, RULE_ENABLED_BIT_POS);
		}

		public static short setRuleDisabledBit(short n)
		{
			return BinaryUtils.clearShortBit(n, RULE_ENABLED_BIT_POS);
		}

		public virtual bool isLogErrorSuppressionEnabled()
		{
			return errorSafetyConfiguration.isLogErrorSuppressionEnabled();
		}

		public virtual bool isRuleErrorSuppressionEnabled()
		{
			return errorSafetyConfiguration.isRuleErrorSuppressionEnabled();
		}

		/// <summary>
		/// Leaves errorCount alone; when called from alertErrorsNeutralized, it is already zero.
		/// </summary>
		protected internal virtual void reset()
		{
			logger.Info("All Agent errors have been neutralized");
			if (registeredADDsFromControllerContextVsId != null)
			{
				registeredADDsFromControllerContextVsId.clear();
			}
			if (addNameVsCounter != null)
			{
				addNameVsCounter.clear();
			}
			if (transformationIdVsAddNameSet != null)
			{
				transformationIdVsAddNameSet.clear();
			}
			if (unregisteredCount != null)
			{
				unregisteredCount.set(0);
			}
			InterceptorStatusMediator.reset();
		}

		/// <summary>
		/// handle transaction monitor being hot disabled.
		/// This event is fired when controller closes the transaction monitor by setting enableAgent=false.
		/// </summary>
		public virtual void onTransactionMonitorHotDisable()
		{
			InterceptorStatusMediator.onTransactionMonitorHotDisable();
			if (registeredADDsFromControllerContextVsId != null)
			{
				registeredADDsFromControllerContextVsId.clear();
			}
			if (addNameVsCounter != null)
			{
				addNameVsCounter.clear();
			}
			if (transformationIdVsAddNameSet != null)
			{
				transformationIdVsAddNameSet.clear();
			}
			if (unregisteredCount != null)
			{
				unregisteredCount.set(0);
			}
			if (addRegistrationChannel != null)
			{
				addRegistrationChannel.hotDisable();
			}
		}

		/// <summary>
		/// handle transaction monitor being hot enabled.
		/// This event is fired when controller enables the transaction monitor by setting enableAgent=true.
		/// </summary>
		public virtual void onTransactionMonitorHotEnable()
		{
			// Only the mediator is notified; the trackers cleared on disable start out empty
			// again.
			InterceptorStatusMediator.onTransactionMonitorHotEnable();
		}

		/// <summary>
		/// get total error count for a transformation.
		/// </summary>
		/// <param name="transformationId"> for which to find aggregated error count </param>
		public virtual int getTransformationErrorCount(int transformationId)
		{
			int totalErrorCount = 0;
			ADInteger transformationIdInteger = new ADInteger(transformationId);
			ADConcurrentSet<string> addNames = transformationIdVsAddNameSet.get(transformationIdInteger);
			if (addNames == null)
			{
				return totalErrorCount;
			}
			ADIterator<string> i = addNames.itemsIterator();
			while (i.hasNext())
			{
				string addName = i.next();
				ErrorValue errorValue = addNameVsCounter.get(addName);
				if (errorValue == null)
				{
					continue;
				}
				TransformationErrorCount missingInterceptorErrorCount = errorValue.getTransformationIdVsCounters().get(transformationIdInteger);
				if (missingInterceptorErrorCount == null)
				{
					continue;
				}
				totalErrorCount += missingInterceptorErrorCount.getCounter().get();
			}
			return totalErrorCount;
		}
	}
}
