/*
 * Fires a snapshot on every Nth occurrence of a business transaction, with a cap of ten sampled
 * snapshots per minute shared by all transactions. configure fills a per-BT rate map from the
 * snapshot configuration. startSnapshot counts each call per BT and fires when the count is a
 * multiple of that BT's rate. A resetter scheduled every 60 seconds zeroes the shared per-minute
 * counter.
 */
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;
using System;

namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	public class OccurrenceSamplingSnapshotPolicy : ISnapshotPolicy
	{
		public const int MAX_SAMPLES_PER_MINUTE = 10;

		private ADConcurrentHashMap<System.Nullable<long>, ADInteger> samplingRateMap = new ADConcurrentHashMap<System.Nullable<long>, ADInteger>();

		private ADConcurrentHashMap<System.Nullable<long>, IAgentAtomicLong> btOccurrenceMap = new ADConcurrentHashMap<System.Nullable<long>, IAgentAtomicLong>();

		private IAgentAtomicInteger samplesInThisMinute = new AgentAtomicIntegerImpl(0);

		public OccurrenceSamplingSnapshotPolicy(IAgentScheduledExecutorService scheduler)
		{
			scheduler.scheduleAtFixedRate(new OccurrenceSamplesResetter(this), 60, 60, AgentTimeUnit.SECONDS);
		}

		public virtual SnapshotPolicy? getName()
		{
			return SnapshotPolicy.OCCURRENCE_SAMPLING;
		}

		public virtual void configure(BTConfigurations globalSnapshotConfig)
		{
			// Clearing first drops the rate of any BT whose occurrence collection is now off.
			// Occurrence counters in btOccurrenceMap are not cleared, so counting carries on from
			// earlier values.
			samplingRateMap.clear();
			foreach (long? btId in globalSnapshotConfig.getConfigurations().Keys)
			{
				var collectionPolicy = globalSnapshotConfig.getConfigurations().get(btId).getPolicy();
				if (collectionPolicy.isOccuranceSnapshotCollectionEnabled())
				{
					samplingRateMap.put(btId, new ADInteger(collectionPolicy.getNthOccurance()));
				}
			}
		}

		public virtual SnapshotTrigger startSnapshot(ICurrentTransactionContext currentTransactionContext, long btID)
		{
			var nthOccurrence = samplingRateMap.get(btID);
			// -1 marks a BT with no configured rate, and such a BT never triggers here.
			var rate = nthOccurrence == null ? -1 : nthOccurrence.get();
			if (rate != -1)
			{
				var counter = btOccurrenceMap.get(btID);
				if (counter == null)
				{
					counter = new AgentAtomicLongImpl(0);
					IAgentAtomicLong otherAtomicLong = btOccurrenceMap.putIfAbsent(btID, counter);
					if (otherAtomicLong != null)
					{
						counter = otherAtomicLong;
					}
				}
				counter.incrementAndGet();
				// Example: with a rate of 5, occurrences 5, 10, 15 and so on fire, but only while
				// fewer than ten samples have been taken in the current minute.
				if (counter.get() % rate == 0 && samplesInThisMinute.get() < MAX_SAMPLES_PER_MINUTE)
				{
					samplesInThisMinute.incrementAndGet();
					return new SnapshotTrigger(true, SnapshotMessageGenerator.getMessageForOccurrenceSampling(rate));
				}
			}
			return SnapshotTrigger.EMPTY_TRIGGER;
		}

		public override string ToString()
		{
			return "OccurrenceSamplingSnapshotPolicy{" + "samplingRateMap=" + samplingRateMap + ", btOccurrenceMap=" + btOccurrenceMap + ", samplesInThisMinute=" + samplesInThisMinute + '}';
		}

		/// <summary>
		/// Runnable that zeroes the owning policy's per-minute sample count when the scheduler runs
		/// it.
		/// </summary>
		internal class OccurrenceSamplesResetter : IAgentRunnable
		{
			private readonly OccurrenceSamplingSnapshotPolicy ossp;

			internal OccurrenceSamplesResetter(OccurrenceSamplingSnapshotPolicy ossp)
			{
				this.ossp = ossp;
			}

			public virtual void run()
			{
				ossp.samplesInThisMinute.set(0);
			}
		}
	}

}
