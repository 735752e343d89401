/*
 * Static hub that routes interceptor execution status to the current strategy. All state is
 * static: the neutralizer, the strategy (NoOpStrategy until initialize runs), the useRatioTracking
 * and errorOccurred flags, the configuration and the error processor. A report has no effect
 * unless setErrorOccurred(true) came first. When the agent error flag is raised, the mediator
 * reports a failure and resets that flag; otherwise it reports a success only while ratio tracking
 * is on. initialize, hot enable and reset install a fresh FailureCountStrategy, hot disable
 * installs NoOpStrategy, and these swaps lock on the type.
 */
using System;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;




namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{

	using LazyLogger = AlviRel.Log.LazyLogger;
	using MethodExecutionEnvironment = com.alvirel.ee.agent.appagent.entrypoint.bciengine.MethodExecutionEnvironment;
	using com.alvirel.ee.util.csspecific.collections;

	public class InterceptorStatusMediator
	{
		private static readonly LazyLogger logger = new LazyLogger("com.alvirel.errorsafety.InterceptorStatusMediator");
		internal protected static volatile Neutralizer neutralizer;

		/// <summary>
		/// Volatile, so report paths can read the current strategy without taking the lock that
		/// writers hold.
		/// </summary>
		internal protected static volatile InterceptorStatusMediatorStrategy mediatorStrategy = NoOpStrategy.INSTANCE;
		internal protected static volatile bool useRatioTracking = false;
		internal protected static volatile bool errorOccurred = false;
		/// <summary>
		/// Not volatile. Both fields are written in initialize under the type lock.
		/// </summary>
		internal protected static ErrorSafetyConfiguration errorSafetyConfiguration;
		internal protected static AgentErrorProcessor errorProcessor;

		public static Neutralizer getNeutralizer()
		{
			return neutralizer;
		}

		/// <summary>
		/// errorOccurred is cleared only when the processor reports that the alert was accepted. A
		/// null processor, before initialize, leaves the flag as it is.
		/// </summary>
		internal static void alertErrorsNeutralized(int errorsNeutralized, ADConcurrentSet<int?> transformationIds)
		{
			if (errorProcessor != null && errorProcessor.alertErrorsNeutralized(errorsNeutralized, transformationIds))
			{
				errorOccurred = false;
			}
		}

		internal static void alertErrorNeutralized(int transformationId)
		{
			if (errorProcessor != null && errorProcessor.alertErrorNeutralized(transformationId))
			{
				errorOccurred = false;
			}
		}

		public static void safeReportStatus(string className, string methodName, int transformationId, System.Type clazz)
		{
			try
			{
				if (!errorOccurred)
				{
					return;
				}
				// This overload clears errorOccurred before dispatching, so each
				// setErrorOccurred(true) causes at most one report here. The env overload below
				// does not clear it.
				errorOccurred = false;
				if (AgentErrorHandler.safeIsErrorFlagRaised())
				{
					// The failure is reported before the flag reset.
					// FailureCountStrategy.handleFailure checks the same flag and returns early if
					// it has already been reset.
					mediatorStrategy.safeReportStatus(false, className, methodName, transformationId, clazz);
					AgentErrorHandler.safeResetRuleSuppressionThresholdFlag();
				}
				else
				{
					// Successes are forwarded only under ratio tracking. Only FailureRatioStrategy
					// does anything with them.
					if (!useRatioTracking)
					{
						return;
					}
					mediatorStrategy.safeReportStatus(true, className, methodName, transformationId, clazz);
				}
			}
			catch (Exception t)
			{
				try
				{
					logger.Error(t, "Error occurred while attempting to report Interceptor execution status");
				}
				catch (Exception)
				{
				}
			}
		}

		public static void safeReportStatus(MethodExecutionEnvironment env)
		{
			try
			{
				if (!errorOccurred)
				{
					return;
				}

				if (AgentErrorHandler.safeIsErrorFlagRaised())
				{
					mediatorStrategy.safeReportStatus(false, env);
					AgentErrorHandler.safeResetRuleSuppressionThresholdFlag();
				}
				else
				{
					if (!useRatioTracking)
					{
						return;
					}
					mediatorStrategy.safeReportStatus(true, env);
				}
			}
			catch (Exception t)
			{
				try
				{
					logger.Error(t, "Error occurred while attempting to report Interceptor execution status");
				}
				catch (Exception)
				{
				}
			}
		}

		internal static void transitionToRatioTrackingStrategy()
		{
			// The type check under the lock means only the first caller builds the ratio strategy.
			// Later calls, including ones from the old strategy, do nothing.
			lock (typeof(InterceptorStatusMediator))
			{
			if (!(mediatorStrategy is FailureRatioStrategy))
			{
				logger.Info("Transitioning to failure ratio tracking");
				useRatioTracking = true;
				// The new strategy reuses the same neutralizer and configuration, so blacklisting
				// keeps the same NeutralizerStrategy.
				mediatorStrategy = new FailureRatioStrategy(neutralizer, errorSafetyConfiguration);
			}
			}
		}

		public static void setMediatorStrategy(InterceptorStatusMediatorStrategy newMediatorStrategy)
		{
			lock (typeof(InterceptorStatusMediator))
			{
			mediatorStrategy = newMediatorStrategy;
			}
		}

		public static InterceptorStatusMediatorStrategy getMediatorStrategy()
		{
			return mediatorStrategy;
		}

		internal static void initialize(AgentErrorProcessor errorProcessorInstance)
		{
			lock (typeof(InterceptorStatusMediator))
			{
				errorProcessor = errorProcessorInstance;
				neutralizer = new Neutralizer();
				errorSafetyConfiguration = ErrorSafetyConfiguration.getInstance();
				mediatorStrategy = new FailureCountStrategy(neutralizer, errorSafetyConfiguration);
			}
		}

		/// <summary>
		/// useRatioTracking is left unchanged here. While NoOpStrategy is installed, reports have
		/// no effect whatever the flag says.
		/// </summary>
		public static void onTransactionMonitorHotDisable()
		{
			lock (typeof(InterceptorStatusMediator))
			{
				if (neutralizer != null)
				{
					neutralizer.onTransactionMonitorHotDisable();
				}
				if (mediatorStrategy != null)
				{
					mediatorStrategy = NoOpStrategy.INSTANCE;
				}
				errorOccurred = false;
			}
		}

		public static void onTransactionMonitorHotEnable()
		{
			lock (typeof(InterceptorStatusMediator))
			{
				// Always installs count tracking, even if ratio tracking was active before the
				// disable.
				mediatorStrategy = new FailureCountStrategy(neutralizer, errorSafetyConfiguration);
			}
		}

		public static void setErrorOccurred(bool hasErrorOccurred)
		{
			errorOccurred = hasErrorOccurred;
		}

		/// <summary>
		/// mediatorStrategy starts as NoOpStrategy and the writes shown never set it to null, so
		/// the strategy branch normally runs. errorOccurred is cleared in every case.
		/// </summary>
		public static void reset()
		{
			lock (typeof(InterceptorStatusMediator))
			{
				if (mediatorStrategy != null)
				{
					mediatorStrategy = new FailureCountStrategy(neutralizer, errorSafetyConfiguration);
					useRatioTracking = false;
				}
				errorOccurred = false;
			}
		}

	}
}
