/*
 * Failure strategy that blacklists by error ratio instead of by error-flag threshold. Every
 * success and failure for a transformation id is recorded in an ErrorRatioTracker. After each
 * recorded failure, the point is blacklisted if the tracker reports a ratio above its default
 * limit. Hot enable and disable events go to the tracker.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{

	using MethodExecutionEnvironment = com.alvirel.ee.agent.appagent.entrypoint.bciengine.MethodExecutionEnvironment;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using IBTDataLifecycleListener = com.alvirel.ee.agent.appagent.services.transactionmonitor.IBTDataLifecycleListener;


	internal class FailureRatioStrategy : FailureCountStrategy
	{

		private ErrorRatioTracker ratioTracker;

		public FailureRatioStrategy(Neutralizer neutralizer, ErrorSafetyConfiguration errorSafetyConfiguration) : base(neutralizer, errorSafetyConfiguration)
		{
			ratioTracker = new ErrorRatioTracker();
		}

		protected internal override void handleFailure(string className, string methodName, int transformationId, Type clazz)
		{
			// Negative ids are neither counted nor checked. Successes are still recorded for every
			// id.
			if (transformationId < 0)
			{
				return;
			}

			// The failure is recorded before the check, so it counts toward the ratio being
			// tested.
			ratioTracker.reportFailure(transformationId);
			handleRatioCheck(className, methodName, transformationId);
		}

		protected internal override void handleSuccess(string className, string methodName, int transformationId)
		{
			ratioTracker.reportSuccess(transformationId);
		}

		private void handleRatioCheck(string className, string methodName, int transformationId)
		{
			if (ratioTracker.isRatioGreaterThanDefault(transformationId))
			{
				neutralizer.blacklistInstrumentationPoint(className, methodName, transformationId);
			}
		}

		/// <summary>
		/// The base method is not called, so the neutralizer receives no hot-disable notice from
		/// this strategy.
		/// </summary>
		public override void onTransactionMonitorHotDisable()
		{
			ratioTracker.onTransactionMonitorHotDisable();
		}

		public override void onTransactionMonitorHotEnable()
		{
			ratioTracker.onTransactionMonitorHotEnable();
		}

	}

}
