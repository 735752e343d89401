/*
 * Helpers and per-error bookkeeping for interceptor error safety. getTransformationId finds the
 * current transformation id by asking the fast delegator boot, then the regular one, and falls
 * back to int.MaxValue. getAgentErrorProcessor reaches the shared processor through the
 * transaction monitor's error registry. ErrorValue holds the counts for one error: a total and a
 * per-minute counter, plus a concurrent map from transformation id to TransformationErrorCount.
 * Its report method bumps all three, sets the to-be-registered flag and the per-transformation
 * disabled flag when thresholds are crossed, and returns the new per-transformation count.
 */
using com.alvirel.ee.agent.appagent.entrypoint.bciengine;




namespace com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety
{


	using FastMethodInterceptorDelegatorBoot = com.alvirel.ee.agent.appagent.entrypoint.bciengine.FastMethodInterceptorDelegatorBoot;
	using MethodInterceptorDelegatorBoot = com.alvirel.ee.agent.appagent.entrypoint.bciengine.MethodInterceptorDelegatorBoot;
	using TransactionMonitoringService = com.alvirel.ee.agent.appagent.services.transactionmonitor.TransactionMonitoringService;
	using ADInteger = com.alvirel.ee.agent.util.javalang.ADInteger;

	using AgentAtomicIntegerImpl = com.alvirel.ee.util.csspecific.atomic.AgentAtomicIntegerImpl;
	using com.alvirel.ee.util.csspecific.collections;


	internal class ErrorSafetyUtil
	{

		/// <summary>
		/// A value of 0 from a boot means it has no id. For example, if both boots return 0 the
		/// result is int.MaxValue, and if the fast boot returns 0 and the other returns 42 the
		/// result is 42.
		/// </summary>
		public static int getTransformationId()
		{
			int transformationId = FastMethodInterceptorDelegatorBoot.getTransformationId();
			if (transformationId == 0)
			{
				transformationId = MethodInterceptorDelegatorBoot.getTransformationId();
				if (transformationId == 0)
				{
					transformationId = int.MaxValue;
				}
			}
			return transformationId;
		}

		public static AgentErrorProcessor getAgentErrorProcessor()
		{
			return TransactionMonitoringService.getTransactionMonitor().getErrorMonitor().getErrorRegistry().getAgentErrorProcessor();
		}

	}


	/// <summary>
	/// Thread-safe accumulator for one error: the counters are atomic, the map is concurrent and
	/// the flags are volatile.
	/// </summary>
	public class ErrorValue
	{
		private com.alvirel.ee.util.spi.IAgentAtomicInteger totalErrorCounter;
		private com.alvirel.ee.util.spi.IAgentAtomicInteger perMinuteErrorCounter;
		private ADConcurrentHashMap<ADInteger, TransformationErrorCount> transformationIdVsCounters;
		/// <summary>
		/// The registration flags are volatile so other threads see changes without locking. report
		/// only ever sets toBeRegistered to true and never clears it.
		/// </summary>
		private volatile bool registered;
		private volatile bool toBeRegistered;

		public ErrorValue()
		{
			totalErrorCounter = new AgentAtomicIntegerImpl(0);
			perMinuteErrorCounter = new AgentAtomicIntegerImpl(0);
			transformationIdVsCounters = new ADConcurrentHashMap<ADInteger, TransformationErrorCount>();
		}

		public virtual com.alvirel.ee.util.spi.IAgentAtomicInteger getTotalErrorCounter()
		{
			return totalErrorCounter;
		}

		public virtual com.alvirel.ee.util.spi.IAgentAtomicInteger getPerMinuteErrorCounter()
		{
			return perMinuteErrorCounter;
		}

		public virtual ADConcurrentHashMap<ADInteger, TransformationErrorCount> getTransformationIdVsCounters()
		{
			return transformationIdVsCounters;
		}

		public virtual int report(int transformationId, int logSuppressionThreshold, int ruleSuppressionThreshold, AgentErrorProcessor errorProcessor)
		{
			totalErrorCounter.incrementAndGet();
			perMinuteErrorCounter.incrementAndGet();

			// The log threshold is compared with the total count across all transformations, not
			// the per-transformation count. With a threshold of 5, the fifth interceptor error of
			// any mix of ids sets the flag.
			if (AgentErrorProcessor.isInterceptorError(transformationId) && totalErrorCounter.get() >= logSuppressionThreshold)
			{
				toBeRegistered = true;
			}

			ADInteger transformation = new ADInteger(transformationId);
			// Uses get, then putIfAbsent, so two racing threads end up sharing one entry. The
			// value returned by putIfAbsent is the entry that won, and only the thread whose
			// insert succeeded increments the processor's error count. That count therefore grows
			// once per distinct transformation id.
			TransformationErrorCount errorCount = transformationIdVsCounters.get(transformation);
			if (errorCount == null)
			{
				TransformationErrorCount newErrorCount = new TransformationErrorCount();
				errorCount = transformationIdVsCounters.putIfAbsent(transformation, newErrorCount);
				if (errorCount == null)
				{
					errorCount = newErrorCount;

					if (errorProcessor != null)
					{
						errorProcessor.getErrorCount().incrementAndGet();
					}
				}
			}

			// Worked example: with ruleSuppressionThreshold 3, the fourth report for an id returns
			// 4 and disables it. Later reports keep counting, and the entry stays disabled.
			int ruleCount = errorCount.getCounter().incrementAndGet();

			if (ruleCount > ruleSuppressionThreshold)
			{
				errorCount.setDisabled(true);
			}
			return ruleCount;
		}

		public virtual bool isRegistered()
		{
			return registered;
		}

		public virtual bool isToBeRegistered()
		{
			return toBeRegistered;
		}

		public virtual void setRegistered(bool registered)
		{
			this.registered = registered;
		}
	}


}
