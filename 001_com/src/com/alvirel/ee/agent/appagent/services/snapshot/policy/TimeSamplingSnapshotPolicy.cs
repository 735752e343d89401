/*
 * Takes at most one snapshot per configured period for each business transaction, with a global
 * cap of ten sampled snapshots per minute. configure builds a per-transaction period table;
 * startSnapshot checks the cap and then checkAndSetSnapshotStatus, which keeps a next sampling
 * time per transaction. A scheduled task resets the minute counter every sixty seconds, starting
 * sixty seconds after construction. The first sighting of a transaction only schedules a random
 * first sample within its period, spreading the samples of many transactions apart.
 */
using System;

namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	using com.alvirel.ee.util.csspecific.collections;
	using ADInteger = com.alvirel.ee.agent.util.javalang.ADInteger;
	using ConfigurationChannel = com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel;
	using BTConfigurations = com.alvirel.ee.rest.controller.request.BTConfigurations;
	using ICurrentTransactionContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext;
	using AgentAtomicIntegerImpl = com.alvirel.ee.util.csspecific.atomic.AgentAtomicIntegerImpl;
	using IAgentRunnable = com.alvirel.ee.util.csspecific.threads.IAgentRunnable;
	using ClockUtils = com.alvirel.ee.util.clock.ClockUtils;
	using SnapshotCollectionPolicy = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.SnapshotCollectionPolicy;
	using SnapshotPolicy = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotPolicy;
	using IAgentAtomicInteger = com.alvirel.ee.util.spi.IAgentAtomicInteger;
	using IAgentScheduledExecutorService = com.alvirel.ee.util.spi.IAgentScheduledExecutorService;
	using AgentTimeUnit = com.alvirel.ee.util.spi.AgentTimeUnit;


	public class TimeSamplingSnapshotPolicy : ISnapshotPolicy
	{
		public const int MAX_SAMPLES_PER_MINUTE = 10;
		private ConfigurationChannel configurationChannel;

		private readonly ADConcurrentHashMap<long?, TransactionSamplingStatus> transactionSnapshotCollectionTimes = new ADConcurrentHashMap<long?, TransactionSamplingStatus>();
		private readonly Random random = new Random();
		private IAgentAtomicInteger samplesInThisMinute = new AgentAtomicIntegerImpl(0);
		/// <summary>
		/// Period in minutes per transaction id, filled only for transactions with every-N-minutes
		/// collection enabled; a missing entry means the transaction is not time sampled.
		/// </summary>
		private ADConcurrentHashMap<long?, ADInteger> samplingRateConfiguration = new ADConcurrentHashMap<long?, ADInteger>();

		public TimeSamplingSnapshotPolicy(ConfigurationChannel configChannel, IAgentScheduledExecutorService scheduler)
		{
			configurationChannel = configChannel;
			scheduler.scheduleAtFixedRate(new TimeSamplesResetter(this), 60, 60, AgentTimeUnit.SECONDS);
		}

		internal class TimeSamplesResetter : IAgentRunnable
		{
			private readonly TimeSamplingSnapshotPolicy outerInstance;

			internal TimeSamplesResetter(TimeSamplingSnapshotPolicy outerInstance)
			{
				this.outerInstance = outerInstance;
			}

			public virtual void run()
			{
				outerInstance.samplesInThisMinute.set(0);
			}
		}

		private class TransactionSamplingStatus
		{
			internal long nextSamplingTime;

			internal TransactionSamplingStatus(long nextSamplingTime)
			{
				this.nextSamplingTime = nextSamplingTime;
			}
		}

		public virtual void configure(BTConfigurations globalSnapshotConfig)
		{
			// Clearing before refilling makes a transaction whose sampling was disabled lose its
			// period; its existing sampling status then never triggers, because the locked branch
			// below requires a period.
			samplingRateConfiguration.clear();
			foreach (long? btId in globalSnapshotConfig.getConfigurations().Keys)
			{
				SnapshotCollectionPolicy snapshotConfig = globalSnapshotConfig.getConfigurations().get(btId).getPolicy();
				if (snapshotConfig.isCollectSnapshotForEveryNMinutesEnabled())
				{
					samplingRateConfiguration.put(btId, new ADInteger(snapshotConfig.getMinuteFrequency()));
				}
			}
		}

		public virtual Nullable<SnapshotPolicy> getName()
		{
			return SnapshotPolicy.TIME_SAMPLING;
		}

		public virtual SnapshotTrigger startSnapshot(ICurrentTransactionContext currentTransactionContext, long transactionId)
		{
			// Checked before any per-transaction work, so once ten samples were taken this minute
			// every transaction is skipped until the resetter sets the counter back to zero.
			if (samplesInThisMinute.get() >= MAX_SAMPLES_PER_MINUTE)
			{
				return SnapshotTrigger.EMPTY_TRIGGER;
			}


			long candidateTransaction = -1;
			long currentTimeMillis = ClockUtils.getCurrentTime();
			SnapshotTrigger message = SnapshotTrigger.EMPTY_TRIGGER;

			message = checkAndSetSnapshotStatus(transactionId,currentTimeMillis);
			if (message.isTriggerSnapshot())
			{
				candidateTransaction = transactionId;
			}


			if (candidateTransaction != -1)
			{
				if (transactionId != candidateTransaction)
				{
					checkAndSetSnapshotStatus(transactionId,currentTimeMillis);
				}
				return message;
			}
			return SnapshotTrigger.EMPTY_TRIGGER;
		}


		private SnapshotTrigger checkAndSetSnapshotStatus(long transactionId, long currentTimeMillis)
		{
			TransactionSamplingStatus transactionSamplingStatus = transactionSnapshotCollectionTimes.get(transactionId);
			if (transactionSamplingStatus == null)
			{

				ADInteger tmp = samplingRateConfiguration.get(transactionId);
				int snapshotPeriodInMinutes = tmp == null ? -1 : tmp.get();

				if (snapshotPeriodInMinutes != -1)
				{
					// generate a number between 0 and the sampling rate
					transactionSamplingStatus = new TransactionSamplingStatus(currentTimeMillis + random.Next(snapshotPeriodInMinutes * 60 * 1000));
					transactionSnapshotCollectionTimes.put(transactionId,transactionSamplingStatus);
				}

			}
			else if(currentTimeMillis >= transactionSamplingStatus.nextSamplingTime)
			{
				// Locking on the status object and rechecking the time lets only one concurrent
				// caller advance nextSamplingTime and emit the trigger; the others see the
				// advanced time and fall through to EMPTY_TRIGGER.
				lock (transactionSamplingStatus)
				{
					ADInteger tmp = samplingRateConfiguration.get(transactionId);
					if (tmp != null && currentTimeMillis >= transactionSamplingStatus.nextSamplingTime)
					{
						int snapshotPeriodInMinutes = tmp.get();
						// After a trigger the next sample is one full period later, e.g. now plus
						// 300000 ms for a 5-minute period, and this sample counts against the
						// per-minute cap.
						transactionSamplingStatus.nextSamplingTime = currentTimeMillis + (snapshotPeriodInMinutes * 60 * 1000);
						samplesInThisMinute.incrementAndGet();
						return new SnapshotTrigger(true,SnapshotMessageGenerator.getMessageForTimeSampling(snapshotPeriodInMinutes, getSkewAdjustedTime(transactionSamplingStatus)));
					}
				}
			}
			return SnapshotTrigger.EMPTY_TRIGGER;
		}

		private long getSkewAdjustedTime(TransactionSamplingStatus status)
		{
			// Called after nextSamplingTime was advanced, so the message carries the next
			// scheduled sample time, converted through the configuration channel's skew handler.
			return configurationChannel.getSkewHandler().adjustWithSkew(status.nextSamplingTime);
		}
	}


}
