using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.util.csspecific.atomic;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{
	/// <summary>
	/// Track success/failure and report whether the ratio is within threshold
	/// </summary>
	internal class ErrorRatioTracker : com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety.ATracker
	{
		/// <summary>
		/// Per-instrumentation-point threshold breach flags, lazily initialized.
		/// We do not reset counters outside of Agent lifecycle events (eg. restart or hot disable)
		/// </summary>
		public readonly AgentAtomicBooleanImpl[] THRESHOLD_BREACHED = new AgentAtomicBooleanImpl[TRANSFORMATION_LIMIT + 1];

		/// <summary>
		/// Applies the flag for success/failure counters concurrent updates and contention
		/// If you decide to move to an alternative implementation, you may want to create a factory or go back to eager initialization
		/// </summary>
		public readonly AgentAtomicIntegerImpl[] SUCCESS_COUNTERS = new AgentAtomicIntegerImpl[TRANSFORMATION_LIMIT + 1];
		public readonly AgentAtomicIntegerImpl[] FAILURE_COUNTERS = new AgentAtomicIntegerImpl[TRANSFORMATION_LIMIT + 1];

		/// <summary>
		/// The cast to short is fine only while TRANSFORMATION_LIMIT stays at or below 32767.
		/// </summary>
		public virtual short getTransformationLimit()
		{
			return TRANSFORMATION_LIMIT;
		}

		private static readonly ILogger logger = new LazyLogger("com.alvirel.errorsafety.ErrorRatioTracker");
		private const double DEFAULT_ERROR_RATIO_THRESHOLD = 0.5;

		/// <summary>
		/// weight of success requests in denominator
		/// </summary>
		public const short SUCCESS_WEIGHT = 50;
		/// <summary>
		/// Returned for ids out of range, so callers can tell it from a real count, which is never
		/// negative.
		/// </summary>
		public const int INVALID_COUNT = -1;
		/// <summary>
		/// Negative so that an invalid id never reaches the 0.5 threshold.
		/// </summary>
		public const double INVALID_RATIO = -0.1;

		/// <summary>
		/// Checks if the ratio of failures to success is greater than default error threshold
		/// </summary>
		/// <param name="transformationId"> ErrorTransformation Identifier, already generated </param>
		/// <returns> TRUE if error ratio is above threshold </returns>
		public virtual bool isRatioGreaterThanDefault(int transformationId)
		{
			double ratio = getRatio(transformationId);
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"[transformationId, ratio]=[{transformationId},{ratio}]");
			}

			// Greater-or-equal: with no successes, 25 failures give 25 / (0 + 50) = 0.5 and
			// already count as above threshold.
			return ratio >= DEFAULT_ERROR_RATIO_THRESHOLD;
		}

		/// <summary>
		/// Returns the success/failure error ratio for a specific instrumentation point
		/// </summary>
		/// <param name="transformationId"> ErrorTransformation Identifier, already generated </param>
		/// <returns> ratio </returns>
		private double getRatio(int transformationId)
		{
			if (!isValidTransformationId(transformationId))
			{
				return INVALID_RATIO;
			}

			// get is atomic in a class that returns atomic types - lower level
			int locationSuccessCount = getSuccessCounter(transformationId).get();
			// Success and failure are read separately, so under concurrent updates the pair may
			// not come from one instant.
			double locationFailureCount = getFailureCounter(transformationId).get();
			// SUCCESS_WEIGHT keeps the divisor above zero and damps early ratios; e.g. 30 failures
			// and 10 successes give 30 / 60 = 0.5.
			double ratio = locationFailureCount / (locationSuccessCount + SUCCESS_WEIGHT);
			// we cannot expect all locations/transformation Ids to have > 0 success rate for various reasons
			// so defaulting to SUCCESS_WEIGHT rather than just handling 0.
			return ratio;
		}

		/// <summary>
		/// Returns the success count for a specific instrumentation point
		/// </summary>
		/// <param name="transformationId"> ErrorTransformation Identifier, already generated </param>
		/// <returns> success count </returns>
		public virtual int getSuccessCount(int transformationId)
		{
			if (!isValidTransformationId(transformationId))
			{
				return INVALID_COUNT;
			}

			return getSuccessCounter(transformationId).get();
		}

		/// <summary>
		/// Returns the failure count for a specific instrumentation point
		/// </summary>
		/// <param name="transformationId"> ErrorTransformation Identifier, already generated </param>
		/// <returns> failure count </returns>
		public virtual int getFailureCount(int transformationId)
		{
			if (!isValidTransformationId(transformationId))
			{
				return INVALID_COUNT;
			}

			return getFailureCounter(transformationId).get();
		}

		/// <summary>
		/// Checks if the threshold has been breached for a specific instrumentation point
		/// </summary>
		/// <param name="transformationId"> ErrorTransformation Identifier, already generated </param>
		/// <returns> TRUE if threshold has been reached </returns>
		public virtual bool isThresholdBreached(int transformationId)
		{
			if (!isValidTransformationId(transformationId))
			{
				return false;
			}

			// get is atomic in a class that returns atomic types - lower level
			return getThresholdBreachedFlag(transformationId).get();
		}

		/// <summary>
		/// Reports the threshold breach for a specific instrumentation point
		/// </summary>
		/// <param name="transformationId"> ErrorTransformation Identifier, already generated </param>
		public virtual void reportThresholdBreach(int transformationId)
		{
			if (!isValidTransformationId(transformationId))
			{
				return;
			}

			// The flag is only ever set here; it goes back to false only when init drops the
			// arrays on hot disable.
			getThresholdBreachedFlag(transformationId).set(true);
		}

		/// <summary>
		/// Reports successful agent operation for an instrumentation point
		/// </summary>
		/// <param name="transformationId"> ErrorTransformation Identifier, already generated </param>
		public virtual void reportSuccess(int transformationId)
		{
			if (!isValidTransformationId(transformationId))
			{
				return;
			}

			getSuccessCounter(transformationId).incrementAndGet();
		}

		/// <summary>
		/// Reports erroroneous agent operation for an instrumentation point
		/// </summary>
		/// <param name="transformationId"> ErrorTransformation Identifier, already generated </param>
		public virtual void reportFailure(int transformationId)
		{
			if (!isValidTransformationId(transformationId))
			{
				return;
			}

			getFailureCounter(transformationId).incrementAndGet();
		}

		/// <summary>
		/// Double-checked lazy creation; the lock on the array keeps two threads from creating two
		/// objects for one id and losing counts.
		/// </summary>
		private AgentAtomicBooleanImpl getThresholdBreachedFlag(int transformationId)
		{
			if (THRESHOLD_BREACHED[transformationId] == null)
			{
				lock (THRESHOLD_BREACHED)
				{
					if (THRESHOLD_BREACHED[transformationId] == null)
					{
						THRESHOLD_BREACHED[transformationId] = new AgentAtomicBooleanImpl();
					}
				}
			}

			return THRESHOLD_BREACHED[transformationId];
		}

		private AgentAtomicIntegerImpl getSuccessCounter(int transformationId)
		{
			if (SUCCESS_COUNTERS[transformationId] == null)
			{
				lock (SUCCESS_COUNTERS)
				{
					if (SUCCESS_COUNTERS[transformationId] == null)
					{
						SUCCESS_COUNTERS[transformationId] = new AgentAtomicIntegerImpl(0);
					}
				}
			}

			return SUCCESS_COUNTERS[transformationId];
		}

		private AgentAtomicIntegerImpl getFailureCounter(int transformationId)
		{
			if (FAILURE_COUNTERS[transformationId] == null)
			{
				lock (FAILURE_COUNTERS)
				{
					if (FAILURE_COUNTERS[transformationId] == null)
					{
						FAILURE_COUNTERS[transformationId] = new AgentAtomicIntegerImpl(0);
					}
				}
			}

			return FAILURE_COUNTERS[transformationId];
		}

		public override void onTransactionMonitorHotDisable()
		{
			init();
		}

		private void init()
		{
			// Nulling the slots lets the getters create fresh zeroed objects, so counts and breach
			// flags start over after hot disable.
			for (int i = 0; i <= TRANSFORMATION_LIMIT; i++)
			{
				THRESHOLD_BREACHED[i] = null;
				SUCCESS_COUNTERS[i] = null;
				FAILURE_COUNTERS[i] = null;
			}
		}

		public override void onTransactionMonitorHotEnable()
		{
			// Do nothing, need to implement to satisfy interface, ignored until used.
		}
	}
}
