using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{
	/// <summary>
	/// This is mostly since all POJO configurables
	/// implement it and kernel only checks for its instance
	/// to set initial configuration.
	/// </summary>
	public class ErrorSafetyConfiguration : com.alvirel.ee.agent.appagent.kernel.spi.IServicePropertyListener
	{
		private static ILogger logger = new LazyLogger("com.alvirel.errorsafety.ErrorSafetyConfiguration");

		/// <summary>
		/// Static singleton instance
		/// </summary>
		private static readonly ErrorSafetyConfiguration INSTANCE = new ErrorSafetyConfiguration();

		public const int DISABLED_VALUE = -1;
		public const int DEFAULT_LOG_ERROR_THRESHOLD = 5;
		public const int DEFAULT_RULE_ERROR_THRESHOLD = 500;
		public const bool DEFAULT_RATIO_TRACKING_ENABLED_STATUS = true;
		public const bool DEFAULT_BREAK_NEUTRALIZATION_ENABLED = false;

		/// <summary>
		/// reTransformSupported is the server property that is used for evaluation for break-neutralization, not to be toggled at the moment.
		/// </summary>
		public const string LOG_ERROR_THRESHOLD = "error-safety-log-error-threshold";
		public const string RULE_ERROR_THRESHOLD = "error-safety-rule-error-threshold";

		/// <summary>
		/// should only get used in the context of this class, hence protected
		/// Mutators are MX HotDisable Only
		/// </summary>
		protected internal volatile int logErrorThreshold = DEFAULT_LOG_ERROR_THRESHOLD;

		protected internal volatile int ruleErrorThreshold = DEFAULT_RULE_ERROR_THRESHOLD;
		private volatile bool failureRatioTrackingEnabled = DEFAULT_RATIO_TRACKING_ENABLED_STATUS;
		private volatile bool breakNeutralizationEnabled = DEFAULT_BREAK_NEUTRALIZATION_ENABLED;

		public static ErrorSafetyConfiguration getInstance()
		{
			return INSTANCE;
		}

		/// <summary>
		/// breakNeutralizationEnabled is only ever turned on here, never reset to its default.
		/// </summary>
		internal virtual void initialize()
		{
			logErrorThreshold = DEFAULT_LOG_ERROR_THRESHOLD;
			if (!isReTransformSupported())
			{
				breakNeutralizationEnabled = true;
			}

			ruleErrorThreshold = DEFAULT_RULE_ERROR_THRESHOLD;

			failureRatioTrackingEnabled = DEFAULT_RATIO_TRACKING_ENABLED_STATUS;
		}

		internal virtual void registerConfigProperties(IConfigManager configManager)
		{
			// Only these two thresholds get change callbacks; other settings take no live update.
			var propNames = new string[] { LOG_ERROR_THRESHOLD, RULE_ERROR_THRESHOLD };
			configManager.registerConfigPropertyChangeListener("TransactionMonitoringService", propNames, this);
		}

		public virtual bool isReTransformSupported()
		{
			return AgentEntryPoint.reTransformSupported;
		}

		public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
		{
			if (propertyName.Equals(LOG_ERROR_THRESHOLD))
			{
				// A value that does not parse falls back to the default instead of keeping the
				// previous setting.
				logErrorThreshold = StringOperations.safeParseInteger(newPropertyValue, DEFAULT_LOG_ERROR_THRESHOLD);
				logger.Info($"Setting {LOG_ERROR_THRESHOLD} to {logErrorThreshold}");
				return;
			}

			if (propertyName.Equals(RULE_ERROR_THRESHOLD))
			{
				int propValue = StringOperations.safeParseInteger(newPropertyValue, DEFAULT_RULE_ERROR_THRESHOLD);
				// Switching to -1 from an active threshold also stops ratio tracking and undoes
				// every neutralization; ratio tracking is not switched back on by a later positive
				// value.
				if (propValue == DISABLED_VALUE && ruleErrorThreshold > 0)
				{
					logger.Info("Rule suppression disabled, will be reverting previously disabled instrumentation");
					ruleErrorThreshold = propValue;
					failureRatioTrackingEnabled = false;
					revertAllInstrumentationNeutralization();
				}
				else if (propValue > ruleErrorThreshold && ruleErrorThreshold > 0)
				{
					logger.Info("Rule suppression threshold increased, will be reverting previously disabled instrumentation");
					ruleErrorThreshold = propValue;
					revertAllInstrumentationNeutralization();
				}
				else
				{
					// Covers lowering, -1 when already disabled, and any value while the threshold
					// is zero or negative; nothing is reverted.
					ruleErrorThreshold = propValue;
					logger.Info($"Setting {RULE_ERROR_THRESHOLD} to {ruleErrorThreshold}");
				}
			}
			// Other properties don't need an immediate handler for them.
		}

		/// <summary>
		/// Reverts all instrumentation neutralization done so far
		/// 
		/// Method is not static, so it can be mocked for verifying initialization (messy at the moment), hence protected
		/// </summary>
		protected internal virtual void revertAllInstrumentationNeutralization()
		{
			InterceptorStatusMediator.getNeutralizer().revertAllInstrumentationNeutralization();
		}

		/// <returns> the ruleErrorThreshold </returns>
		public virtual int getRuleErrorThreshold()
		{
			return ruleErrorThreshold;
		}

		/// <summary>
		/// Any value of zero or below, not just DISABLED_VALUE, turns suppression off.
		/// </summary>
		public virtual bool isRuleErrorSuppressionEnabled()
		{
			return ruleErrorThreshold > 0;
		}

		/// <returns> the logErrorThreshold </returns>
		public virtual int getLogErrorThreshold()
		{
			return logErrorThreshold;
		}

		public virtual bool isLogErrorSuppressionEnabled()
		{
			return logErrorThreshold > 0;
		}

		/// <returns> the failureRatioTrackingEnabled </returns>
		public virtual bool isFailureRatioTrackingEnabled()
		{
			return failureRatioTrackingEnabled;
		}

		/// <returns> the breakNeutralizationEnabled </returns>
		public virtual bool isBreakNeutralizationEnabled()
		{
			return breakNeutralizationEnabled;
		}

		/// <summary>
		/// Unlike the property path, this leaves ratio tracking enabled.
		/// </summary>
		public virtual void disableRuleSuppression()
		{
			ruleErrorThreshold = DISABLED_VALUE;
			revertAllInstrumentationNeutralization();
		}
	}
}
