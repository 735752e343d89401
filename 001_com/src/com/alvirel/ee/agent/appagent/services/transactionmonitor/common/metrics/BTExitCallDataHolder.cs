/*
 * Caches GeneralPerformanceDataHolder objects for exit calls and builds each one on first use from
 * metric aggregators obtained through the shared btPerformanceDataHolder. Holders are keyed either
 * by an ExitCallInfo (the unregistered maps) or by a destination component id string (the
 * registered maps). Under each key sits either an array indexed by exit type ordinal or, when
 * ExitTypeConfiguration reports a generic exit type, an inner map keyed by exit point name.
 * Concurrent callers converge on one stored container through get followed by putIfAbsent, and
 * array slots are published under a lock on the array. The class also serves as an
 * IResourceMetricAggregatorFactory, building a metric path for a resource and asking the same
 * btPerformanceDataHolder for its aggregator.
 */
using System;
using System.Collections.Generic;

using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.metrics.boot;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.resources.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{
	public class BTExitCallDataHolder : IResourceMetricAggregatorFactory
	{
		/// <summary>
		/// Source of every metric aggregator this class attaches, and of the BT id used in resource
		/// metric paths.
		/// </summary>
		private readonly BTPerformanceDataHolder btPerformanceDataHolder;
		/// <summary>
		/// Per ExitCallInfo, one slot per exit type; a slot stays null until that exit type is
		/// first seen for the key.
		/// </summary>
		private readonly ADConcurrentHashMap<ExitCallInfo, GeneralPerformanceDataHolder[]> unregisteredExitCallAggregators;
		/// <summary>
		/// Per ExitCallInfo, holders for generic exit types, keyed by exit point name instead of by
		/// exit type ordinal.
		/// </summary>
		private readonly ADConcurrentHashMap<ExitCallInfo, ADConcurrentHashMap<string, GeneralPerformanceDataHolder>> subtypeUnregisteredExitCallAggregators;
		/// <summary>
		/// Registered outgoing and incoming lookups share this map, so for a given toCompId and
		/// exit type the first caller decides which counter class the holder's eager aggregators
		/// came from.
		/// </summary>
		private readonly ADConcurrentHashMap<string, GeneralPerformanceDataHolder[]> registeredExitCallAggregators;
		/// <summary>
		/// Like the map above, this is shared by the outgoing and incoming subtype lookups, keyed
		/// by toCompId and then by exit point name.
		/// </summary>
		private readonly ADConcurrentHashMap<string, ADConcurrentHashMap<string, GeneralPerformanceDataHolder>> subtypeRegisteredExitCallAggregators;

		public BTExitCallDataHolder(BTPerformanceDataHolder btPerformanceDataHolder)
		{
			this.btPerformanceDataHolder = btPerformanceDataHolder;
			// Each of the four maps is a BoundedConcurrentHashMap with a capacity of 5000 and two
			// label strings; what happens at that capacity is decided inside
			// BoundedConcurrentHashMap.
			this.unregisteredExitCallAggregators = new BoundedConcurrentHashMap<ExitCallInfo, GeneralPerformanceDataHolder[]>(5000, "TransactionMonitoringService", "BTPerformanceDataHolder-unregisteredExitCallAggregators-limit");
			this.subtypeUnregisteredExitCallAggregators = new BoundedConcurrentHashMap<ExitCallInfo, ADConcurrentHashMap<string, GeneralPerformanceDataHolder>>(5000, "TransactionMonitoringService", "BTPerformanceDataHolder-subtypeUnregisteredExitCallAggregators-limit");
			this.registeredExitCallAggregators = new BoundedConcurrentHashMap<string, GeneralPerformanceDataHolder[]>(5000, "TransactionMonitoringService", "BTPerformanceDataHolder-registeredExitCallAggregators-limit");
			this.subtypeRegisteredExitCallAggregators = new BoundedConcurrentHashMap<string, ADConcurrentHashMap<string, GeneralPerformanceDataHolder>>(5000, "TransactionMonitoringService", "BTPerformanceDataHolder-subtypeRegisteredExitCallAggregators-limit");
		}

		/// <summary>
		/// Drops both the typed array and the subtype map for the key, so the next lookup for it
		/// starts with empty containers and builds new holders; registered maps are not touched.
		/// </summary>
		protected internal virtual void removeUnregisteredExitCallInfo(ExitCallInfo exitCallInfo)
		{
			unregisteredExitCallAggregators.remove(exitCallInfo);
			subtypeUnregisteredExitCallAggregators.remove(exitCallInfo);
		}

		/// <summary>
		/// Walks only the two registered maps and passes the factory to every holder found; holders
		/// in the unregistered maps are not visited here.
		/// </summary>
		protected internal virtual void unregisterAggregators(com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi.IMetricReporterFactory aggregatorFactory)
		{
			ADIterator<GeneralPerformanceDataHolder[]> it = registeredExitCallAggregators.valuesIterator();
			while (it.hasNext())
			{
				GeneralPerformanceDataHolder[] perfDataHolders = it.next();
				foreach (GeneralPerformanceDataHolder let in perfDataHolders)
				{
					// Slots are filled lazily per exit type, so most arrays have null entries that
					// must be skipped.
					if (let != null)
					{
						let.unregisterAggregators(aggregatorFactory);
					}
				}
			}

			{
				ADIterator<ADConcurrentHashMap<string, GeneralPerformanceDataHolder>> it2 = subtypeRegisteredExitCallAggregators.valuesIterator();
				while (it2.hasNext())
				{
					ADConcurrentHashMap<string, GeneralPerformanceDataHolder> subtypePerfDataHolderMap = it2.next();
					// Iterates keys and fetches each value, and the null check below guards the
					// fetched value.
					ADIterator<string> subtypeIt = subtypePerfDataHolderMap.keySetIterator();
						while (subtypeIt.hasNext())
						{
							string subtype = subtypeIt.next();
							GeneralPerformanceDataHolder let = subtypePerfDataHolderMap.get(subtype);
							if (let != null)
							{
								let.unregisterAggregators(aggregatorFactory);
							}
						}
				}
			}
		}

		/// <summary>
		/// Chooses the subtype path for generic exit types, where many exit point names share one
		/// exit type and need separate holders; otherwise one holder per exit type ordinal is
		/// enough.
		/// </summary>
		protected internal GeneralPerformanceDataHolder getUnregisteredExitCallPerfDataHolder(ExitCallInfo exitCallInfo, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, string exitPointName, bool isElapsedTimeInNanos, AExitComponent exitComponent, long componentID)
		{
			if (ExitTypeConfiguration.isGenericExitType(exitType, exitPointName))
			{
				return getSubtypeUnregisteredExitCallPerfDataHolder(exitCallInfo, exitType, callerChain, exitPointName, isElapsedTimeInNanos, exitComponent, componentID);
			}
			return getTypedUnregisteredExitCallPerfDataHolder(exitCallInfo, exitType, callerChain, exitPointName, isElapsedTimeInNanos, exitComponent, componentID);
		}

		protected internal GeneralPerformanceDataHolder getSubtypeUnregisteredExitCallPerfDataHolder(ExitCallInfo exitCallInfo, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, string exitPointName, bool isElapsedTimeInNanos, AExitComponent exitComponent, long componentID)
		{
			GeneralPerformanceDataHolder perfDataHolder;

			// Fast path: an existing inner map is used without allocating a new one.
			ADConcurrentHashMap<string, GeneralPerformanceDataHolder> subtypePerfDataHolderMap = subtypeUnregisteredExitCallAggregators.get(exitCallInfo);
			if (subtypePerfDataHolderMap == null)
			{
				ADConcurrentHashMap<string, GeneralPerformanceDataHolder> newSubtypePerfDataHolderMap = new ADConcurrentHashMap<string, GeneralPerformanceDataHolder>();
					// putIfAbsent returns the value already stored, or null when this call
					// inserted; on null the new map is the stored one, otherwise this thread
					// adopts the winner's map, so every thread ends up working on a single inner
					// map per key.
					subtypePerfDataHolderMap = subtypeUnregisteredExitCallAggregators.putIfAbsent(exitCallInfo, newSubtypePerfDataHolderMap);
					if (subtypePerfDataHolderMap == null)
					{
						subtypePerfDataHolderMap = newSubtypePerfDataHolderMap;
					}
			}

			perfDataHolder = subtypePerfDataHolderMap.get(exitPointName);
			if (perfDataHolder == null)
			{
				// The holder and its aggregators are built before the insert; if another thread
				// inserted first, this new holder is left unused and the stored one is returned.
				GeneralPerformanceDataHolder newPerfDataHolder = createBTExitCallPerfDataHolderFromExitCallInfo(exitCallInfo, exitType, callerChain, exitPointName, exitComponent, componentID);
				perfDataHolder = subtypePerfDataHolderMap.putIfAbsent(exitPointName, newPerfDataHolder);
				if (perfDataHolder == null)
				{
					perfDataHolder = newPerfDataHolder;
				}
			}

			// Runs on every lookup, not just on creation, so a holder created without a nanosecond
			// aggregator receives one the first time a caller reports nanosecond timing.
			updateNanosecondAggregator(perfDataHolder, exitCallInfo, exitType, callerChain, exitPointName, isElapsedTimeInNanos, exitComponent, componentID);
			return perfDataHolder;
		}

		protected internal GeneralPerformanceDataHolder getTypedUnregisteredExitCallPerfDataHolder(ExitCallInfo exitCallInfo, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, string exitPointName, bool isElapsedTimeInNanos, AExitComponent exitComponent, long componentID)
		{
			GeneralPerformanceDataHolder perfDataHolder;

			GeneralPerformanceDataHolder[] perfDataHolders = unregisteredExitCallAggregators.get(exitCallInfo);
			if (perfDataHolders == null)
			{
				// The array length comes from getNumExitPoints and the slot from the exit type
				// ordinal, so every ordinal must be below that length; with a length of 10 and an
				// ordinal of 3, the holder lands in slot 3.
				perfDataHolders = new GeneralPerformanceDataHolder[TransactionExitPointTypeHelperLanguageSpecific.getNumExitPoints()];
				GeneralPerformanceDataHolder[] existingPerfDataHolders = unregisteredExitCallAggregators.putIfAbsent(exitCallInfo,perfDataHolders);
				if (existingPerfDataHolders!=null)
				{
					perfDataHolders = existingPerfDataHolders;
				}
			}

			// exitType must be non-null here, because converting a null TransactionExitPointType?
			// to int throws InvalidOperationException.
			int exitTypeOrdinal = (int) exitType;
			// Double-checked fill: the unlocked check skips the lock once the slot is set, the
			// holder is built outside the lock, and the locked recheck keeps the first writer's
			// holder if two threads race.
			if (perfDataHolders[exitTypeOrdinal] == null)
			{
				GeneralPerformanceDataHolder newPerfDataHolder = createBTExitCallPerfDataHolderFromExitCallInfo(exitCallInfo, exitType, callerChain, exitPointName, exitComponent, componentID);
				lock (perfDataHolders)
				{
					if (perfDataHolders[exitTypeOrdinal] == null)
					{
						perfDataHolders[exitTypeOrdinal] = newPerfDataHolder;
					}
				}
			}

			// Read after the lock so that a thread whose holder lost the race still returns the
			// stored one.
			perfDataHolder = perfDataHolders[exitTypeOrdinal];

			updateNanosecondAggregator(perfDataHolder, exitCallInfo, exitType, callerChain, exitPointName, isElapsedTimeInNanos, exitComponent, componentID);

			return perfDataHolder;
		}

		/// <summary>
		/// Attaches the nanosecond response-time aggregator at most once per holder, and only when
		/// the caller reports nanosecond timing; if safeGetMetricAggregator returns null the slot
		/// stays empty and the next lookup tries again.
		/// </summary>
		private void updateNanosecondAggregator(GeneralPerformanceDataHolder dataHolder, ExitCallInfo exitCallInfo, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, string exitPointName, bool isElapsedTimeInNanos, AExitComponent exitComponent, long componentID)
		{
			if ((isElapsedTimeInNanos) && (dataHolder.getAvgResponseTimeInNanosAggregator() == null))
			{
				long overriddenComponentID = componentID;

				IMetricAggregator resultAggregators = btPerformanceDataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(overriddenComponentID, BTPerformanceCounterType.AVERAGE_RESPONSE_TIME_IN_NANOS, callerChain, exitType, exitPointName, exitCallInfo, exitComponent));

				if (resultAggregators != null)
				{
					dataHolder.setAvgResponseTimeInNanosAggregator(resultAggregators);
				}
			}
		}

		/// <summary>
		/// Requests the average response time, calls per minute and errors per minute aggregators
		/// right away, while heap and network aggregators are handed off as creator objects
		/// carrying the same identifying values.
		/// </summary>
		private GeneralPerformanceDataHolder createBTExitCallPerfDataHolderFromExitCallInfo(ExitCallInfo exitCallInfo, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, string exitPointName, AExitComponent exitComponent, long componentID)
		{
			IMetricAggregator avgResTimeAggregator = btPerformanceDataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(componentID, BTPerformanceCounterType.AVERAGE_RESPONSE_TIME, callerChain, exitType, exitPointName, exitCallInfo, exitComponent));
			IMetricAggregator callsPerMinAggregator = btPerformanceDataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(componentID, BTPerformanceCounterType.CALLS_PER_MIN, callerChain, exitType, exitPointName, exitCallInfo, exitComponent));
			IMetricAggregator errorsPerMinAggregator = btPerformanceDataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(componentID, BTPerformanceCounterType.ERRORS_PER_MIN, callerChain, exitType, exitPointName, exitCallInfo, exitComponent));
			IHeapAllocationsAggregatorCreator heapAggregatorCreator = new BTExitCallPerformanceCounterHeapCreator(btPerformanceDataHolder, callerChain, exitType, exitPointName, exitCallInfo, exitComponent);

			return new GeneralPerformanceDataHolder(avgResTimeAggregator, callsPerMinAggregator, errorsPerMinAggregator, heapAggregatorCreator, new ExitCallInfoNetworkMetricAggregatorCreator(btPerformanceDataHolder, exitPointName, callerChain, exitType, exitCallInfo, exitComponent));
		}

		/// <summary>
		/// Same split between generic and typed exit types as the unregistered path, but keyed by
		/// destination component id.
		/// </summary>
		protected internal virtual GeneralPerformanceDataHolder getRegisteredExitCallPerfDataHolder(string toCompId, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, string exitPointName, bool isElapsedTimeInNanos, AExitComponent exitComponent, long componentID)
		{
			if (ExitTypeConfiguration.isGenericExitType(exitType, exitPointName))
			{
				return getSubtypeRegisteredExitCallPerfDataHolder(toCompId, exitType, callerChain, exitPointName, isElapsedTimeInNanos, exitComponent, componentID);
			}
			return getTypedRegisteredExitCallPerfDataHolder(toCompId, exitType, callerChain, exitPointName, isElapsedTimeInNanos, exitComponent, componentID);
		}

		/// <summary>
		/// Incoming variant: holders it creates take their three eager aggregators and their
		/// nanosecond aggregator from BTIncomingExitCallPerformanceCounter rather than
		/// BTExitCallPerformanceCounter.
		/// </summary>
		protected internal virtual GeneralPerformanceDataHolder getRegisteredIncomingExitCallPerfDataHolder(string toCompId, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, string exitPointName, bool isElapsedTimeInNanos, AExitComponent exitComponent, long componentID)
		{
			if (ExitTypeConfiguration.isGenericExitType(exitType, exitPointName))
            {
				return getSubtypeRegisteredIncomingExitCallPerfDataHolder(toCompId, exitType, callerChain, exitPointName, isElapsedTimeInNanos, exitComponent, componentID);
			}
			return getTypedRegisteredIncomingExitCallPerfDataHolder(toCompId, exitType, callerChain, exitPointName, isElapsedTimeInNanos, exitComponent, componentID);

		}

		protected internal virtual GeneralPerformanceDataHolder getSubtypeRegisteredExitCallPerfDataHolder(string toCompId, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, string exitPointName, bool isElapsedTimeInNanos, AExitComponent exitComponent, long componentID)
		{
			GeneralPerformanceDataHolder perfDataHolder = null;

			// If the incoming subtype lookup created the holder first, this outgoing lookup
			// returns that existing holder unchanged.
			ADConcurrentHashMap<string, GeneralPerformanceDataHolder> subtypePerfDataHolderMap = subtypeRegisteredExitCallAggregators.get(toCompId);
			if (subtypePerfDataHolderMap == null)
			{
				// Inserts an empty inner map for toCompId, or returns the one another thread
				// stored first.
				subtypePerfDataHolderMap = getExistingSubTypePerformanceDataHolder(toCompId);
			}

			perfDataHolder = subtypePerfDataHolderMap.get(exitPointName);
			if (perfDataHolder == null)
			{
				GeneralPerformanceDataHolder newPerfDataHolder = createBTExitCallPerfDataHolderFromCompId(toCompId, exitType, callerChain, exitPointName, exitComponent, componentID);
				perfDataHolder = subtypePerfDataHolderMap.putIfAbsent(exitPointName, newPerfDataHolder);
				if (perfDataHolder == null)
				{
					perfDataHolder = newPerfDataHolder;
				}
			}
			// Uses the toCompId overload, so the nanosecond counter is a
			// BTExitCallPerformanceCounter keyed by the component id string.
			updateNanosecondAggregator(perfDataHolder, toCompId, exitType, callerChain, exitPointName, isElapsedTimeInNanos, exitComponent, componentID);
			return perfDataHolder;
		}

		protected internal virtual GeneralPerformanceDataHolder getSubtypeRegisteredIncomingExitCallPerfDataHolder(string toCompId, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, string exitPointName, bool isElapsedTimeInNanos, AExitComponent exitComponent, long componentID)
		{
			GeneralPerformanceDataHolder perfDataHolder = null;

			ADConcurrentHashMap<string, GeneralPerformanceDataHolder> subtypePerfDataHolderMap = subtypeRegisteredExitCallAggregators.get(toCompId);
			if (subtypePerfDataHolderMap == null)
			{
				subtypePerfDataHolderMap = getExistingSubTypePerformanceDataHolder(toCompId);
			}

			perfDataHolder = subtypePerfDataHolderMap.get(exitPointName);
			if (perfDataHolder == null)
			{
				GeneralPerformanceDataHolder newPerfDataHolder = createIncomingBTExitCallPerfDataHolderFromCompId(toCompId, exitType, callerChain, exitPointName, exitComponent, componentID);
				perfDataHolder = subtypePerfDataHolderMap.putIfAbsent(exitPointName, newPerfDataHolder);
				if (perfDataHolder == null)
				{
					perfDataHolder = newPerfDataHolder;
				}
			}
			// Attaches the nanosecond aggregator inline with the incoming counter class instead of
			// calling updateNanosecondAggregator, which would build an outgoing counter.
			if ((isElapsedTimeInNanos) && (perfDataHolder.getAvgResponseTimeInNanosAggregator() == null))
			{
				IMetricAggregator resultAggregators = btPerformanceDataHolder.safeGetMetricAggregator(new BTIncomingExitCallPerformanceCounter(componentID, BTPerformanceCounterType.AVERAGE_RESPONSE_TIME_IN_NANOS, callerChain, exitType, exitPointName, toCompId, exitComponent));

				if (resultAggregators != null)
				{
					perfDataHolder.setAvgResponseTimeInNanosAggregator(resultAggregators);
				}
			}
			return perfDataHolder;
		}

		/// <summary>
		/// Always allocates a fresh inner map and returns whichever map putIfAbsent leaves stored
		/// under toCompId, so callers get the shared instance even when they lose a race.
		/// </summary>
		private ADConcurrentHashMap<string, GeneralPerformanceDataHolder> getExistingSubTypePerformanceDataHolder(string toCompId)
		{
			ADConcurrentHashMap<string, GeneralPerformanceDataHolder> newSubtypePerfDataHolderMap = new ADConcurrentHashMap<string, GeneralPerformanceDataHolder>();
			ADConcurrentHashMap<string, GeneralPerformanceDataHolder> subtypePerfDataHolderMap = subtypeRegisteredExitCallAggregators.putIfAbsent(toCompId, newSubtypePerfDataHolderMap);
			if (subtypePerfDataHolderMap == null)
			{
				subtypePerfDataHolderMap = newSubtypePerfDataHolderMap;
			}
			return subtypePerfDataHolderMap;
		}

		protected internal virtual GeneralPerformanceDataHolder getTypedRegisteredExitCallPerfDataHolder(string toCompId, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, string exitPointName, bool isElapsedTimeInNanos, AExitComponent exitComponent, long componentID)
		{
			GeneralPerformanceDataHolder perfDataHolder;

			// Typed lookups for both outgoing and incoming calls use this same array, indexed by
			// exit type ordinal.
			GeneralPerformanceDataHolder[] perfDataHolders = registeredExitCallAggregators.get(toCompId);

			if (perfDataHolders == null)
			{
				perfDataHolders = getExistingTypePerformanceDataHolders(toCompId);
			}

			// As in the unregistered path, exitType must be non-null and its ordinal must be below
			// getNumExitPoints.
			int exitTypeOrdinal = (int) exitType;
			if (perfDataHolders[exitTypeOrdinal] == null)
			{
				GeneralPerformanceDataHolder newPerfDataHolder = createBTExitCallPerfDataHolderFromCompId(toCompId, exitType, callerChain, exitPointName, exitComponent, componentID);
				lock(perfDataHolders)
				{
				  if (perfDataHolders[exitTypeOrdinal] == null)
				  {
					  perfDataHolders[exitTypeOrdinal] = newPerfDataHolder;
				  }
		        }
			}

			perfDataHolder = perfDataHolders[exitTypeOrdinal];

			// The inline attach and the updateNanosecondAggregator call below build the same
			// counter; the second only makes another request when the first returned null.
			if ((isElapsedTimeInNanos) && (perfDataHolder.getAvgResponseTimeInNanosAggregator() == null))
			{
				IMetricAggregator resultAggregators = btPerformanceDataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(componentID, BTPerformanceCounterType.AVERAGE_RESPONSE_TIME_IN_NANOS, callerChain, exitType, exitPointName, toCompId, exitComponent));

				if (resultAggregators != null)
				{
					perfDataHolder.setAvgResponseTimeInNanosAggregator(resultAggregators);
				}
			}

			updateNanosecondAggregator(perfDataHolder, toCompId, exitType, callerChain, exitPointName, isElapsedTimeInNanos, exitComponent, componentID);

			return perfDataHolder;
		}

		protected internal virtual GeneralPerformanceDataHolder getTypedRegisteredIncomingExitCallPerfDataHolder(string toCompId, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, string exitPointName, bool isElapsedTimeInNanos, AExitComponent exitComponent, long componentID)
		{
			GeneralPerformanceDataHolder perfDataHolder;

			GeneralPerformanceDataHolder[] perfDataHolders = registeredExitCallAggregators.get(toCompId);
			if (perfDataHolders == null)
			{
				perfDataHolders = getExistingTypePerformanceDataHolders(toCompId);
			}

			int exitTypeOrdinal = (int) exitType;
			if (perfDataHolders[exitTypeOrdinal] == null)
			{
				// Builds the holder from incoming counters, but only if no holder is stored yet;
				// an outgoing lookup may already have filled this slot.
				GeneralPerformanceDataHolder newPerfDataHolder = createIncomingBTExitCallPerfDataHolderFromCompId(toCompId, exitType, callerChain, exitPointName, exitComponent, componentID);
				lock(perfDataHolders)
				{
					if (perfDataHolders[exitTypeOrdinal] == null)
					{
						perfDataHolders[exitTypeOrdinal] = newPerfDataHolder;
					}
				}
			}

			perfDataHolder = perfDataHolders[exitTypeOrdinal];

			// Tries the incoming nanosecond counter first.
			if ((isElapsedTimeInNanos) && (perfDataHolder.getAvgResponseTimeInNanosAggregator() == null))
			{
				IMetricAggregator resultAggregators = btPerformanceDataHolder.safeGetMetricAggregator(new BTIncomingExitCallPerformanceCounter(componentID, BTPerformanceCounterType.AVERAGE_RESPONSE_TIME_IN_NANOS, callerChain, exitType, exitPointName, toCompId, exitComponent));

				if (resultAggregators != null)
				{
					perfDataHolder.setAvgResponseTimeInNanosAggregator(resultAggregators);
				}
			}

			// Runs only when the incoming request above returned null, and then tries the outgoing
			// counter class for the same holder.
			updateNanosecondAggregator(perfDataHolder, toCompId, exitType, callerChain, exitPointName, isElapsedTimeInNanos, exitComponent, componentID);

			return perfDataHolder;
		}

		/// <summary>
		/// Same insert-or-adopt pattern as the subtype helper, but for the per-exit-type array; the
		/// returned array is the one stored under toCompId.
		/// </summary>
		private GeneralPerformanceDataHolder[] getExistingTypePerformanceDataHolders(string toCompId)
		{
			GeneralPerformanceDataHolder[] newPerfDataHolders = new GeneralPerformanceDataHolder[TransactionExitPointTypeHelperLanguageSpecific.getNumExitPoints()];
			GeneralPerformanceDataHolder[] perfDataHolders = registeredExitCallAggregators.putIfAbsent(toCompId, newPerfDataHolders);
			if (perfDataHolders != null)
			{
				newPerfDataHolders = perfDataHolders;
			}
			return newPerfDataHolders;
		}

		/// <summary>
		/// Differs from createBTExitCallPerfDataHolderFromExitCallInfo only in keying the counters
		/// and creators by toCompId rather than ExitCallInfo.
		/// </summary>
		private GeneralPerformanceDataHolder createBTExitCallPerfDataHolderFromCompId(string toCompId, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, string exitPointName, AExitComponent exitComponent, long componentID)
		{
			IMetricAggregator avgResTimeAggregator = btPerformanceDataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(componentID, BTPerformanceCounterType.AVERAGE_RESPONSE_TIME, callerChain, exitType, exitPointName, toCompId, exitComponent));
			IMetricAggregator callsPerMinAggregator = btPerformanceDataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(componentID,BTPerformanceCounterType.CALLS_PER_MIN, callerChain, exitType, exitPointName, toCompId, exitComponent));
			IMetricAggregator errorsPerMinAggregator = btPerformanceDataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(componentID,BTPerformanceCounterType.ERRORS_PER_MIN, callerChain, exitType, exitPointName, toCompId, exitComponent));
			IHeapAllocationsAggregatorCreator heapAggregatorCreator = new CompIdPerformanceCounterHeapCreator(btPerformanceDataHolder, callerChain, exitType, exitPointName, toCompId, exitComponent);

			return new GeneralPerformanceDataHolder(avgResTimeAggregator, callsPerMinAggregator, errorsPerMinAggregator, heapAggregatorCreator, new CompIdNetworkMetricAggregatorCreator(btPerformanceDataHolder, exitPointName, callerChain, exitType, toCompId, exitComponent));
		}

		/// <summary>
		/// Identical to createBTExitCallPerfDataHolderFromCompId except that the three eager
		/// aggregators come from BTIncomingExitCallPerformanceCounter; the heap and network
		/// creators are the same classes.
		/// </summary>
		private GeneralPerformanceDataHolder createIncomingBTExitCallPerfDataHolderFromCompId(string toCompId, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, string exitPointName, AExitComponent exitComponent, long componentID)
		{
			IMetricAggregator avgResTimeAggregator = btPerformanceDataHolder.safeGetMetricAggregator(new BTIncomingExitCallPerformanceCounter(componentID,BTPerformanceCounterType.AVERAGE_RESPONSE_TIME, callerChain, exitType, exitPointName, toCompId, exitComponent));
			IMetricAggregator callsPerMinAggregator = btPerformanceDataHolder.safeGetMetricAggregator(new BTIncomingExitCallPerformanceCounter(componentID,BTPerformanceCounterType.CALLS_PER_MIN, callerChain, exitType, exitPointName, toCompId, exitComponent));
			IMetricAggregator errorsPerMinAggregator = btPerformanceDataHolder.safeGetMetricAggregator(new BTIncomingExitCallPerformanceCounter(componentID, BTPerformanceCounterType.ERRORS_PER_MIN, callerChain, exitType, exitPointName, toCompId, exitComponent));
			IHeapAllocationsAggregatorCreator heapAggregatorCreator = new CompIdPerformanceCounterHeapCreator(btPerformanceDataHolder, callerChain, exitType, exitPointName, toCompId, exitComponent);
			
			return new GeneralPerformanceDataHolder(avgResTimeAggregator, callsPerMinAggregator, errorsPerMinAggregator, heapAggregatorCreator, new CompIdNetworkMetricAggregatorCreator(btPerformanceDataHolder, exitPointName, callerChain, exitType, toCompId, exitComponent));
		}

		/// <summary>
		/// Overload for registered holders; the counter identifies the destination by toCompId, and
		/// the conditions and retry-on-null behavior match the ExitCallInfo overload.
		/// </summary>
		private void updateNanosecondAggregator(GeneralPerformanceDataHolder dataHolder, string toCompId, TransactionExitPointType? exitType, IList<ComponentLink> callerChain, string exitPointName, bool isElapsedTimeInNanos, AExitComponent exitComponent, long componentID)
		{
			if ((isElapsedTimeInNanos) && (dataHolder.getAvgResponseTimeInNanosAggregator() == null))
			{
				long overriddenComponentID = componentID;

				IMetricAggregator resultAggregators = btPerformanceDataHolder.safeGetMetricAggregator(new BTExitCallPerformanceCounter(overriddenComponentID, BTPerformanceCounterType.AVERAGE_RESPONSE_TIME_IN_NANOS, callerChain, exitType, exitPointName, toCompId, exitComponent));

				if (resultAggregators != null)
				{
					dataHolder.setAvgResponseTimeInNanosAggregator(resultAggregators);
				}
			}
		}

		/// <summary>
		/// Returns null when no raw metric identifier is built; otherwise the aggregator comes from
		/// btPerformanceDataHolder just as for exit call holders.
		/// </summary>
		public virtual IMetricAggregator createAggregator(IResource resource, string metricType, string toCompId, TransactionExitPointType? exitPointType, string asyncActivityAddId)
		{
			IMetricAggregator aggregator = null;
			AgentRawMetricIdentifier rawMetricId = getExitCallMetricIdentifierForResource(resource, btPerformanceDataHolder.getBtID(), metricType, toCompId, exitPointType);
			if (rawMetricId != null)
			{
				aggregator = btPerformanceDataHolder.safeGetMetricAggregator(rawMetricId);
			}
			return aggregator;
		}

		/// <summary>
		/// Builds an ordered category path under "BTM": "BTs", then "BT" with btID, "Component"
		/// with the agent's component id, "Exit Call" with the exit type name, "To" with toCompId,
		/// and "Resource" with the resource name; for btID 42 the BT link carries "42".
		/// </summary>
		private AgentRawMetricIdentifier getExitCallMetricIdentifierForResource(IResource resource, long btID, string metricType, string toCompId, TransactionExitPointType? exitPointType)
		{
			CategoryNav categoryNav = new CategoryNav("BTM");
			categoryNav.addMetricLink("BTs");
			categoryNav.addMetricLink("BT", Convert.ToString(btID));
			categoryNav.addMetricLink("Component", com.alvirel.ee.agent.appagent.services.transactionmonitor.TransactionMonitoringService.getComponentIDString());
			// exitPointType must be non-null because of the int cast; both the ordinal and the
			// value are passed to EnumHelper.getName.
			categoryNav.addMetricLink("Exit Call", EnumHelper.getName<TransactionExitPointType>((int)exitPointType, exitPointType));
			categoryNav.addMetricLink("To", toCompId);
			// resource must be non-null, since getName is called on it.
			categoryNav.addMetricLink("Resource", resource.getName());

			return createRawMetricIdForResource(categoryNav, metricType);
		}

		/// <summary>
		/// Turns the category path and metric type into a PerformanceCounter string and wraps it
		/// with fixed settings: AVERAGE aggregation and time rollup, COLLECTIVE cluster rollup,
		/// REGULAR_COUNTER hole handling, and null for the fifth argument.
		/// </summary>
		internal virtual AgentRawMetricIdentifier createRawMetricIdForResource(CategoryNav categoryNav, string metricType)
		{
			return new AgentRawMetricIdentifier(new PerformanceCounter(categoryNav, metricType).getStringRepresentation(), MetricAggregatorType.AVERAGE, MetricTimeRollupType.AVERAGE, MetricClusterRollupType.COLLECTIVE, null, MetricHoleHandlingType.REGULAR_COUNTER);
		}
	}

}
