/*
 * Lazily builds and caches one GeneralPerformanceDataHolder per backend, each holding
 * calls-per-minute, average-response-time and errors-per-minute aggregators from the factory.
 * Standard exit types are kept in an array indexed by the enum's integer value; generic exit types
 * are kept in a concurrent map keyed by subtype. A report goes through getBackendTypeAggregator,
 * which creates the holder on first use, then through the private overload that feeds the
 * aggregators. Hot disable unregisters the array holders and clears both stores, so the next
 * report builds new ones; hot enable does nothing.
 */
using System;
using com.alvirel.ee.agent.commonservices.metricgeneration.aggregation.boot;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics
{

	/// <summary>
	/// Holds all performance data for a Transaction Component's backends.
	/// </summary>
	public class BackendPerformanceDataHolder : IBTDataLifecycleListener
	{
		private static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.tm.BackendPerformanceDataHolder");
		private IMetricReporterFactory aggregatorFactory;
		/// <summary>
		/// Sized to the number of exit points; the slot for a standard type is (int)exitType, and
		/// an empty slot means no holder has been created yet.
		/// </summary>
		private volatile GeneralPerformanceDataHolder[] exitCallAggregators = new GeneralPerformanceDataHolder[TransactionExitPointTypeHelperLanguageSpecific.getNumExitPoints()];
		/// <summary>
		/// Generic exit types share one enum value, so they are kept apart here by subtype string.
		/// </summary>
		private ADConcurrentHashMap<string, GeneralPerformanceDataHolder> genericExitCallAggregators = new ADConcurrentHashMap<string, GeneralPerformanceDataHolder>();

		public BackendPerformanceDataHolder(IMetricReporterFactory aggregatorFactory)
		{
			this.aggregatorFactory = aggregatorFactory;
		}

		public virtual void reportBackendExitPointData(Nullable<TransactionExitPointType> exitPointType, string exitPointSubtype, int timeTaken, bool isError)
		{
			GeneralPerformanceDataHolder dataHolder = this.getBackendTypeAggregator(exitPointType, exitPointSubtype);
			reportBackendExitPointData(dataHolder, timeTaken, isError);
		}

		private void reportBackendExitPointData(GeneralPerformanceDataHolder dataHolder, int timeTaken, bool isError)
		{
			// Each call adds 1 to calls per minute and its time to the average. Example: a failed
			// call of 120 ms reports 1, 120, and 1 to errors; a successful one skips the error
			// count.
			dataHolder.getCallsPerMinAggregator().report(1L);
			dataHolder.getAvgResponseTimeAggregator().report((long) timeTaken);

			if (isError)
			{
				dataHolder.getErrorsPerMinAggregator().report(1L);
			}
		}

		private GeneralPerformanceDataHolder getBackendTypeAggregator(Nullable<TransactionExitPointType> exitType, string exitSubtype)
		{
			if (ExitTypeConfiguration.isGenericExitType(exitType, exitSubtype))
			{
				// Lock-free path: if putIfAbsent finds a holder another thread already stored,
				// that one is returned and the one just built is not used.
				GeneralPerformanceDataHolder dataHolder = genericExitCallAggregators.get(exitSubtype);
				if (dataHolder == null)
				{
					GeneralPerformanceDataHolder generalPerformanceDataHolder = createGeneralPerformanceDataHandler(exitType, exitSubtype);
					dataHolder = genericExitCallAggregators.putIfAbsent(exitSubtype, generalPerformanceDataHolder);
					if (dataHolder == null)
					{
						dataHolder = generalPerformanceDataHolder;
					}
				}
				return dataHolder;
			}
			else
			{
				int exitPointIndex = (int)exitType;
				// Checked once without the lock and again inside it. The holder is built outside
				// the lock, so a thread that loses the race drops its own holder; the final read
				// returns whichever holder was stored.
				if (exitCallAggregators[exitPointIndex] == null)
				{
					GeneralPerformanceDataHolder dataHolder = createGeneralPerformanceDataHandler(exitType, exitSubtype);
					lock (exitCallAggregators)
					{
						if (exitCallAggregators[exitPointIndex] == null)
						{
							exitCallAggregators[exitPointIndex] = dataHolder;
						}
					}
				}
				return exitCallAggregators[exitPointIndex];

			}
		}


		private GeneralPerformanceDataHolder createGeneralPerformanceDataHandler(Nullable<TransactionExitPointType> exitType, string exitSubtype)
		{
			IMetricAggregator avgResponseTime = safeGetAggregator(new BackendPerformanceCounter(exitType, exitSubtype, new Nullable<BTPerformanceCounterType>(BTPerformanceCounterType.AVERAGE_RESPONSE_TIME)));
			IMetricAggregator callsPerMin = safeGetAggregator(new BackendPerformanceCounter(exitType, exitSubtype, new Nullable<BTPerformanceCounterType>(BTPerformanceCounterType.CALLS_PER_MIN)));
			IMetricAggregator errorPerMin = safeGetAggregator(new BackendPerformanceCounter(exitType, exitSubtype, new Nullable<BTPerformanceCounterType>(BTPerformanceCounterType.ERRORS_PER_MIN)));

			// Heap and network aggregators are not built here; the creator objects get a reference
			// back to this holder and the exit type so they can be built later through
			// safeGetAggregator.
			IHeapAllocationsAggregatorCreator heapAggregatorCreator = new DataHolderHeapAggregatorCreator(this, exitType, exitSubtype);

			return new GeneralPerformanceDataHolder(avgResponseTime, callsPerMin, errorPerMin, heapAggregatorCreator, new NetworkMetricAggregatorCreator(this, exitType));
		}

		public virtual IMetricAggregator safeGetAggregator(BackendPerformanceCounter counter)
		{
			return aggregatorFactory.safeGetAggregator(counter.generateMetricIdentifier());
		}

		/// <summary>
		/// Builds the six socket read and write aggregators for one exit type. It passes
		/// exitType.ToString() as the subtype, so the generic subtype given to the outer holder is
		/// not used here.
		/// </summary>
		private class NetworkMetricAggregatorCreator : INetworkMetricAggregatorCreator
		{
			private readonly BackendPerformanceDataHolder dataHolder;
			private readonly Nullable<TransactionExitPointType> exitType;

			public NetworkMetricAggregatorCreator(BackendPerformanceDataHolder dataHolder, Nullable<TransactionExitPointType> exitType)
			{
				this.dataHolder = dataHolder;
				this.exitType = exitType;
			}

			public virtual void createNetworkMetrics(GeneralPerformanceDataHolder perfDataHolder)
			{
				IMetricAggregator socketReadCount = dataHolder.safeGetAggregator(new BackendPerformanceCounter(exitType, exitType.ToString(), new Nullable<BTPerformanceCounterType>(BTPerformanceCounterType.SOCKET_READ_COUNT)));
				IMetricAggregator socketReadTime = dataHolder.safeGetAggregator(new BackendPerformanceCounter(exitType, exitType.ToString(), new Nullable<BTPerformanceCounterType>(BTPerformanceCounterType.SOCKET_READ_TIME)));
				IMetricAggregator socketReadBytes = dataHolder.safeGetAggregator(new BackendPerformanceCounter(exitType, exitType.ToString(), new Nullable<BTPerformanceCounterType>(BTPerformanceCounterType.SOCKET_READ_BYTES)));

				IMetricAggregator socketWriteCount = dataHolder.safeGetAggregator(new BackendPerformanceCounter(exitType, exitType.ToString(), new Nullable<BTPerformanceCounterType>(BTPerformanceCounterType.SOCKET_WRITE_COUNT)));
				IMetricAggregator socketWriteTime = dataHolder.safeGetAggregator(new BackendPerformanceCounter(exitType, exitType.ToString(), new Nullable<BTPerformanceCounterType>(BTPerformanceCounterType.SOCKET_WRITE_TIME)));
				IMetricAggregator socketWriteBytes = dataHolder.safeGetAggregator(new BackendPerformanceCounter(exitType, exitType.ToString(), new Nullable<BTPerformanceCounterType>(BTPerformanceCounterType.SOCKET_WRITE_BYTES)));
	

				// All six aggregators are handed to the holder in one call, after all have been
				// requested from the factory.
				perfDataHolder.setNetworkAggregators(socketReadCount, socketReadTime, socketReadBytes, socketWriteCount, socketWriteTime, socketWriteBytes);
			}
		}

		public virtual void onTransactionMonitorHotDisable()
		{
			// Uses the same lock as holder creation, so no slot can be filled while the array is
			// being unregistered and cleared.
			lock (exitCallAggregators)
			{
				foreach (GeneralPerformanceDataHolder holder in exitCallAggregators)
				{
					if (holder != null)
					{
						holder.unregisterAggregators(aggregatorFactory);
					}
				}

				// set all to null
                com.alvirel.ee.util.collections.ArrayUtilsHelper.arrayFillObject(exitCallAggregators, null);
			}

			// Map entries are removed outside the array lock; any later report for a generic
			// subtype builds a new holder.
			genericExitCallAggregators.clear();
		}

		/// <summary>
		/// Intentionally empty: holders are rebuilt lazily by the next reportBackendExitPointData
		/// call.
		/// </summary>
		public virtual void onTransactionMonitorHotEnable()
		{
		}
	}


}
