/*
 * Default strategy for reacting to interceptor execution status. Successes are ignored. A failure
 * acts only while the agent error handler's error flag is raised. It then either asks
 * InterceptorStatusMediator to switch to FailureRatioStrategy, when failure-ratio tracking is
 * enabled in configuration, or blacklists the instrumentation point through the Neutralizer. Every
 * exception raised while reporting is caught and logged, so it does not reach the instrumented
 * code.
 */
using System;
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;




namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{

	using LazyLogger = AlviRel.Log.LazyLogger;
	using MethodExecutionEnvironment = com.alvirel.ee.agent.appagent.entrypoint.bciengine.MethodExecutionEnvironment;
	using IBTDataLifecycleListener = com.alvirel.ee.agent.appagent.services.transactionmonitor.IBTDataLifecycleListener;


	internal class FailureCountStrategy : InterceptorStatusMediatorStrategy, IBTDataLifecycleListener
	{

		private static readonly LazyLogger logger = new LazyLogger("com.alvirel.errorsafety.FailureCountStrategy");

		protected internal Neutralizer neutralizer;
		protected internal ErrorSafetyConfiguration errorSafetyConfiguration;

		public FailureCountStrategy(Neutralizer neutralizer, ErrorSafetyConfiguration errorSafetyConfiguration)
		{
			this.neutralizer = neutralizer;
			this.errorSafetyConfiguration = errorSafetyConfiguration;
		}

		/// <summary>
		/// The outer catch keeps reporting failures away from the caller. The inner catch also
		/// swallows any failure of the logger itself.
		/// </summary>
		public virtual void safeReportStatus(bool success, string className, string methodName, int transformationId, System.Type clazz)
		{
			try
			{
				if (success)
				{
					handleSuccess(className, methodName, transformationId);
					return;
				}
				handleFailure(className, methodName, transformationId, clazz);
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

		protected internal virtual void handleSuccess(string className, string methodName, int transformationId)
		{
			//No op
		}

		/// <summary>
		/// Subclasses override this to replace the threshold rule. FailureRatioStrategy skips the
		/// error-flag check completely.
		/// </summary>
		protected internal virtual void handleFailure(string className, string methodName, int transformationId, System.Type clazz)
		{
			if (!isRuleSuppressionThresholdBreached())
			{
				return;
			}

			// After a switch, the current failure is not blacklisted. Later failures go to the new
			// ratio strategy that the mediator installs.
			if (errorSafetyConfiguration.isFailureRatioTrackingEnabled())
			{
				transitionToRatioTrackingStrategy();
				return;
			}

			neutralizer.blacklistInstrumentationPoint(className, methodName, transformationId);
		}

		private void transitionToRatioTrackingStrategy()
		{
			InterceptorStatusMediator.transitionToRatioTrackingStrategy();
		}

		/// <summary>
		/// Reads the same error flag that InterceptorStatusMediator checks before dispatching. The
		/// mediator resets the flag only after this strategy returns.
		/// </summary>
		protected internal virtual bool isRuleSuppressionThresholdBreached()
		{
			return AgentErrorHandler.safeIsErrorFlagRaised();
		}

		/// <summary>
		/// Passes null for the type. The id comes from ErrorSafetyUtil, so it may be int.MaxValue
		/// when no boot supplied one.
		/// </summary>
		public virtual void safeReportStatus(bool success, MethodExecutionEnvironment env)
		{
			int transformationId = ErrorSafetyUtil.getTransformationId();
			this.safeReportStatus(success, env.getClassName(), env.getMethodName(), transformationId, null);
		}

		public virtual void setErrorSafetyConfiguration(ErrorSafetyConfiguration errorSafetyConfiguration)
		{
			this.errorSafetyConfiguration = errorSafetyConfiguration;
		}

		internal virtual void setNeutralizer(Neutralizer neutralizer)
		{
			this.neutralizer = neutralizer;
		}

		/// <summary>
		/// The null check covers a neutralizer cleared through setNeutralizer.
		/// </summary>
		public virtual void onTransactionMonitorHotDisable()
		{
			if (neutralizer != null)
			{
				neutralizer.onTransactionMonitorHotDisable();
			}
		}

		public virtual void onTransactionMonitorHotEnable()
		{
			//Do nothing
		}
	}

}
