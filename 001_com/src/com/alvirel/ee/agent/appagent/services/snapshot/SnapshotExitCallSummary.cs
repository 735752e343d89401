using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;

namespace com.alvirel.ee.agent.appagent.services.snapshot
{
	using SnapshotExitCall = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall;
	using LifeCycleManager = com.alvirel.ee.agent.appagent.kernel.LifeCycleManager;
	using ServiceComponent = com.alvirel.ee.agent.appagent.kernel.ServiceComponent;
	using ITransactionSnapshotService = com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi.ITransactionSnapshotService;
	using SQLNormalizer = com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.SQLNormalizer;
	using RawSQLData = com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.RawSQLData;
	using CurrentSegmentDataProcessorLanguageSpecific = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentSegmentDataProcessorLanguageSpecific;
	using ADInteger = com.alvirel.ee.agent.util.javalang.ADInteger;
	using AgentCollectionHelper = com.alvirel.ee.agent.util.collection.AgentCollectionHelper;
	using EntryExitPointTypeUtils = com.alvirel.ee.agent.util.transactionmonitor.EntryExitPointTypeUtils;
	using com.alvirel.ee.agent.util.bounded.collections;
	using com.alvirel.ee.util.csspecific.collections;
	using CollectionHelper = com.alvirel.ee.util.collections.CollectionHelper;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;

    using Serializable = AlviRel.Utils.Wrappers.Serializable;

	/// <summary>
	/// Initially, the exit call summary is stored in a SnapShotExitCall list,
	/// database exit calls are merged into a map instead.
	/// </summary>
	public class SnapshotExitCallSummary : Serializable
	{
		private const long serialVersionUID = 1L;

        /// <summary>
        /// The one shared instance is returned whenever nothing was collected.
        /// </summary>
        private static readonly SnapshotExitCall[] EMPTY_SNAPSHOT_EXIT_CALL_ARRAY = new SnapshotExitCall[0];

		/// <summary>
		/// all exit calls that should not be normalized
		/// </summary>
		[NonSerialized]
		private List<SnapshotExitCall> exitCallList;
		/// <summary>
		/// number of JDBC calls truncated from the snapshot
		/// </summary>
		[NonSerialized]
		private int dataTruncationCount;

		/// <summary>
		/// Working state used while collecting. Only the array, the flag, the message and the maps
		/// are meant to be sent.
		/// </summary>
		[NonSerialized]
		private int jdbcCallsOfSignificanceNotReported;

		/// <summary>
		/// list of exit calls from the service segment
		/// array form that can be serialized/transferred
		/// </summary>
		private SnapshotExitCall[] exitCalls;

		private bool dataTruncated;
		private string dataTruncationMessage;

		/// <summary>
		/// map key:  endpoint
		/// value:  map key: query
		///                value: SnapshotExitCall
		/// </summary>
		private ADMap<string, ADMap<string, SnapshotExitCall>> sqlExitCallsMap;

		/// <summary>
		/// All fast call data is stored in this map.
		/// key: snapshot exit call object
		/// value: count and total time
		/// </summary>
		private ADMap<SnapshotExitCall, CountTimeTaken> mapTurboExitCall;

		private readonly ITransactionSnapshotService snapshotService;

		/// <summary>
		/// all sql exit call maps 
		/// each map represents a different thread in DATA store
		/// these cannot be serialized
		/// </summary>
		[NonSerialized]
		private IList<ADMap<string, ADMap<string, SnapshotExitCall>>> sqlExitCallsMapsFromRDS;

		public SnapshotExitCallSummary(ITransactionSnapshotService snapshotService)
		{
			this.snapshotService = snapshotService;
		}

		/// <returns> the ServiceComponent for the agent running 
		/// used to access the configuration for the agent. </returns>
		protected internal virtual ServiceComponent getServiceComponent()
		{
			// May return null. Callers check for that and then skip normalization and detail
			// string rebuilding.
			return LifeCycleManager.getInjector();
		}

		public virtual bool isDataTruncated()
		{
			return dataTruncated;
		}

		/// <summary>
		/// lets us know if SQL calls of significant time were not reported in the list
		/// due to exceeding the set maximum.
		/// </summary>
		public virtual void incrementJDBCCallsOfSignificanceNotReported()
		{
			jdbcCallsOfSignificanceNotReported++;
		}

		public virtual void setDataTruncated(bool dataTruncated)
		{
			this.dataTruncated = dataTruncated;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void addToExitCalls(SnapshotExitCall call)
		{
			// Non-database calls are only appended to a list capped at getMaxExitCalls. Database
			// calls are merged right away by endpoint and query text.
			if (!EntryExitPointTypeUtils.isDatabaseType(call.getType()))
			{
				if (exitCallList == null)
				{
					exitCallList = new BoundedArrayList<SnapshotExitCall>(snapshotService.getMaxExitCalls(), "SnapshotService", "Tx-SnapshotExitCallSummary-exitCallList-limit");
				}
				exitCallList.Add(call);
				return;
			}


			if (sqlExitCallsMap == null)
			{
				sqlExitCallsMap = new BoundedHashMap<string, ADMap<string, SnapshotExitCall>>(snapshotService.getMaxExitCalls(), "SnapshotService", "Tx-SnapshotExitCallSummary-sqlExitCallsMap-limit");
			}

			//for sql exit call, merge into the summary map now
			mergeSQLExitCallToMap(sqlExitCallsMap, call);
		}

		/// <summary>
		/// This data is stored in a map, so we do not have to normalize
		/// each individual detail string.
		/// </summary>
		/// <param name="snapshotExitCall"> </param>
		/// <param name="timeTaken"> </param>
		public virtual void addTurboExitCall(SnapshotExitCall snapshotExitCall, int timeTaken)
		{
			if (mapTurboExitCall == null)
			{
				mapTurboExitCall = new ADHashMap<SnapshotExitCall, CountTimeTaken>();
			}

			// Keys that are equal as map keys share one counter. For example, times of 5 and 7
			// give count 2 and time 12.
			CountTimeTaken value = mapTurboExitCall.get(snapshotExitCall);
			if (value == null)
			{
				value = new CountTimeTaken();
				mapTurboExitCall.put(snapshotExitCall, value);
			}
			value.addTime(timeTaken);
		}

		private class CountTimeTaken
		{
			internal int count;
			internal int time;

			internal virtual void addTime(int timeTaken)
			{
				time += timeTaken;
				count++;
			}
		}

		public virtual void addSQLExitCalls(ADMap<string, ADMap<string, SnapshotExitCall>> sqlCallsFromRDS)
		{
			if (sqlExitCallsMapsFromRDS == null)
			{
				// Data store maps are kept as they are until conversion, when they are merged and
				// normalized.
				sqlExitCallsMapsFromRDS = new BoundedArrayList<ADMap<string, ADMap<string, SnapshotExitCall>>>(4, snapshotService.getMaxExitCalls(), "SnapshotService", "Tx-SnapshotExitCallSummary-sqlExitCallsMap-limit");
			}
			sqlExitCallsMapsFromRDS.Add(sqlCallsFromRDS);

			// Ensures a target map exists for the data store merge, even if no database call came
			// through addToExitCalls.
			if (sqlExitCallsMap == null)
			{
				sqlExitCallsMap = new ADHashMap<string, ADMap<string, SnapshotExitCall>>(4);
			}
		}

        public virtual ADMap<string, ADMap<string, SnapshotExitCall>> getSqlExitCallsMap()
		{
			return sqlExitCallsMap;
		}

		public virtual SnapshotExitCall[] getExitCalls()
		{
			return exitCalls;
		}

		public virtual void convertToArray()
		{
			// Must run before the message is built, because optimizing can set dataTruncated and
			// raise dataTruncationCount.
			exitCalls = optimizeExitCallList(exitCallList);

			// The message is built only when truncation was flagged, either here or through
			// setDataTruncated. Each count adds its sentence only when it is above zero.
			if (dataTruncated)
			{
                StringBuilder sb = new StringBuilder("The transaction reached the maximum limit of tracked " + EntryExitPointTypeUtils.getDatabaseExitTypeName().ToString() + " calls.");
                sb.Append("Current limits are '").Append(snapshotService.getMaxJDBCCallSamplesPerCallgraph()).Append("' for 'Callgraph' and '").Append(snapshotService.getMaxJDBCCallsPerSnapshot()).Append("' for 'SQL Calls' view. ");
				if (jdbcCallsOfSignificanceNotReported > 0)
				{
                    sb.Append("'").Append(jdbcCallsOfSignificanceNotReported).Append("' ").Append(EntryExitPointTypeUtils.getDatabaseExitTypeName()).Append(" calls/queries are not reported in callgraph tree view. You may modify value of 'max-jdbc-calls-per-callgraph' property to see all ").Append(EntryExitPointTypeUtils.getDatabaseExitTypeName()).Append("  calls in 'Callgraph'  view.");
				}
				if (dataTruncationCount > 0)
				{
                    sb.Append("'").Append(dataTruncationCount).Append("' unique ").Append(EntryExitPointTypeUtils.getDatabaseExitTypeName()).Append("  calls/queries are not reported in 'SQL Calls' view. You may modify value of 'max-jdbc-calls-per-snapshot' property to see all calls in 'SQL Calls' view.");
				}

				dataTruncationMessage = sb.ToString();
			}
		}

		/// <summary>
		/// Ultimately we want to return an array, but we want to use a collection while processing.
		/// Each thread in data store generates a map of normalized sqls with endpoint
		/// To prevent nested maps, we want to merge each sql map into the main map and then normalize the sqls.
		/// </summary>
		private SnapshotExitCall[] optimizeExitCallList(List<SnapshotExitCall> exitCallList)
		{
			//if all the maps contain zero elements & no exit calls from data store
			if (exitCallList == null || exitCallList.Count == 0)
			{
                // Returns the shared empty array only when all four sources are empty: the plain
                // list, the merged map, the data store maps and the fast call map.
                if (sqlExitCallsMap == null || sqlExitCallsMap.Count == 0)
                {
                    if (sqlExitCallsMapsFromRDS == null || sqlExitCallsMapsFromRDS.Count == 0)
                    {
                        if (mapTurboExitCall == null || mapTurboExitCall.Count == 0)
                        {
                            return EMPTY_SNAPSHOT_EXIT_CALL_ARRAY;
                        }
                    }
                }
			}
			// This must run before the database entries are read below, because it merges the data
			// store maps into sqlExitCallsMap. It also nulls those maps, so a second conversion
			// does not merge them again.
			processSqlQueriesFromRequestDataStore();

			//initialize exitCallList so the fast exit calls can be added
			if (exitCallList == null)
			{
				// This assigns the parameter, which hides the field. When no non-database calls
				// were added, the field stays null and the list lives only for this call.
				exitCallList = new BoundedArrayList<SnapshotExitCall>(snapshotService.getMaxExitCalls(), "SnapshotService", "Tx-SnapshotExitCallSummary-exitCallList-limit");
			}

			//add fast stuff to non-fast list
			if (mapTurboExitCall != null)
			{

                foreach (SnapshotExitCall key in mapTurboExitCall.Keys)
				{
					CountTimeTaken value = mapTurboExitCall.get(key);
					// Each fast call becomes a new copy carrying the totals, so the map keys
					// themselves are left unchanged.
					SnapshotExitCall newSnapshot = new SnapshotExitCall(key);
					newSnapshot.setCount(value.count);
					newSnapshot.setTimeTakenInMillis(value.time);
					exitCallList.Add(newSnapshot);
				}
			}

			// Both names refer to the same list object, so the database entries appended below
			// also go into exitCallList.
			List<SnapshotExitCall> optimizeExitCalls = exitCallList;
            ADMap<string, ADMap<string, SnapshotExitCall>> optimizeExitCallMap = new ADHashMap<string, ADMap<string, SnapshotExitCall>>();
			populateExitCalls(getValuesFrom(sqlExitCallsMap), optimizeExitCallMap, optimizeExitCalls);
			int maxJdbcCallSamples = snapshotService.getMaxJDBCCallsPerSnapshot();

			if (optimizeExitCallMap.Count > 0)
			{
                ICollection<SnapshotExitCall> valuesFrom = getValuesFrom(optimizeExitCallMap);
                // Caps the unique database entries. For example, 120 entries with a maximum of 100
                // add 20 to dataTruncationCount. After sorting, the first 100 are kept. The count
                // adds up over repeated conversions rather than being reset.
                if (valuesFrom.Count > maxJdbcCallSamples)
				{
                    List<SnapshotExitCall> valuesList = new List<SnapshotExitCall>(valuesFrom);
					dataTruncated = true;
                    dataTruncationCount += valuesFrom.Count - maxJdbcCallSamples;

					SnapshotExitCallSummaryHelper.sortSnapshotExitCalls(valuesList);

                    List<SnapshotExitCall> newListFromValuesValuesList = CollectionHelper.subList(valuesList, maxJdbcCallSamples);
					optimizeExitCalls.AddRange(newListFromValuesValuesList);
				}
				else
				{
					optimizeExitCalls.AddRange(valuesFrom);
				}
			}


			return CollectionHelper.collectionToArray(optimizeExitCalls, new SnapshotExitCall[optimizeExitCalls.Count]);
		}

        private IList<SnapshotExitCall> getValuesFrom(ADMap<string, ADMap<string, SnapshotExitCall>> sqlExitCallsMap)
		{
			if (sqlExitCallsMap == null || sqlExitCallsMap.isEmpty())
			{
				return AgentCollectionHelper.emptyList<SnapshotExitCall>();
			}

			// The first pass only sizes the list, so the copy in the second pass does not grow it.
			int totalSize = 0;
            foreach (ADMap<string, SnapshotExitCall> innerMap in sqlExitCallsMap.values())
			{
				totalSize += innerMap.Count;
			}

			List<SnapshotExitCall> sqlQueryList = new List<SnapshotExitCall>(totalSize);
            foreach (ADMap<string, SnapshotExitCall> innerMap in sqlExitCallsMap.values())
			{
				sqlQueryList.AddRange(innerMap.values());
			}
			return sqlQueryList;
		}

		/// <summary>
		/// all the  stuff in the list belongs to the data store thread.
		/// </summary>
		private void processSqlQueriesFromRequestDataStore()
		{
			if (sqlExitCallsMapsFromRDS != null)
			{
				//for non-batch queries we serialize the endpoint
				StringBuilder stringBuilder = new StringBuilder();

				//for batch queries, we serialize the TiD, endpoint & TxId, a prefix to each query
				StringBuilder tidEpStartIdStringBuilder = new StringBuilder();

				//store the TidEpStartId, increments as they occur
				ADMap<string, ADInteger> tidEpStartIdMap = new ADHashMap<string, ADInteger>();

				for (int i = 0; i < sqlExitCallsMapsFromRDS.Count; i++)
				{
					ADMap<string, ADMap<string, SnapshotExitCall>> exitMap = sqlExitCallsMapsFromRDS[i];
                    foreach (ADMap<string, SnapshotExitCall> internalMap in exitMap.values())
					{
						foreach (string key in internalMap.Keys)
						{
                            SnapshotExitCall value = internalMap.get(key);
							// Detail strings are rebuilt only for calls that are cloned or not yet
							// in the call graph. A null service component skips the rebuild, but
							// the call is still merged.
							if (needsDetailStringHandling(value) && getServiceComponent() != null)
							{
								getServiceComponent().getBatchSqlQueryDetailStringUtil().buildAndSetQueryDetailPropertyForSnapshotExitCall(value, stringBuilder, tidEpStartIdStringBuilder, tidEpStartIdMap, false);
							}
							mergeSQLExitCallToMap(sqlExitCallsMap, value);
						}
					}
				}
				// The small-query cleanup runs only when data store maps were added.
				checkIfQueriesAreTooSmall();
			}
			//release
			this.sqlExitCallsMapsFromRDS = null;
		}

		private bool needsDetailStringHandling(SnapshotExitCall sec)
		{
			return sec.isCloned() || !sec.hasBeenAddedToCG();
		}

		/// <summary>
		/// go thru queries and remove those above max & below min
		/// </summary>
		private void checkIfQueriesAreTooSmall()
		{
			//Collect the query details stored in the wrong maps (query less than min query length)
			IList<string> queriesWithTooSmallLength = CurrentSegmentDataProcessorLanguageSpecific.createTempListForSmallQueries(sqlExitCallsMap);
			//Remove queries with >1 max length and <1 min length
			CurrentSegmentDataProcessorLanguageSpecific.removeSmallQueries(snapshotService, sqlExitCallsMap, queriesWithTooSmallLength);
		}

		/// <summary>
		/// convert the map of sql/mongo 
		/// </summary>
		/// <param name="exitCallList"> </param>
		/// <param name="optimizeExitCallMap"> </param>
		/// <param name="optimizeExitCalls"> </param>
		private void populateExitCalls(IList<SnapshotExitCall> exitCallList, ADMap<string, ADMap<string, SnapshotExitCall>> optimizeExitCallMap, List<SnapshotExitCall> optimizeExitCalls)
		{
			foreach (SnapshotExitCall exitCall in exitCallList)
			{
				//only sql queries (from RDS & Agent) are normalized
				if (EntryExitPointTypeUtils.isDatabaseType(exitCall.getType()))
				{
					if (shouldNormalizeQuery(exitCall))
					{
                        // The normalized text replaces the detail string on the call itself. It
                        // then becomes the merge key, so calls whose normalized text matches end
                        // up as one entry.
                        exitCall.setDetailString(SQLNormalizer.getNormalizedQuery(new RawSQLData(exitCall.getDetailString(), null, 0)).getNormalizedQuery());
					}

					mergeSQLExitCallToMap(optimizeExitCallMap, exitCall);
				}
				else
				{
					optimizeExitCalls.Add(exitCall);
				}
			}
		}

		/// <param name="optimizeExitCalls"> </param>
		private void processMongoExitCalls(List<SnapshotExitCall> optimizeExitCalls)
		{
		}


		/// <summary>
		/// check whether calls should be normalized;
		///       since db query normalization is slow, this allows
		///       us to not normalize queries if these checks do not hold.
		///       
		///       We use String matching and the 'prepared statments' jdbc metric
		/// </summary>

		/// <param name="currentExitCall">
		/// @return </param>
		private bool shouldNormalizeQuery(SnapshotExitCall currentExitCall)
		{
			// Checked in order: with no service component nothing is normalized, and the
			// configuration flag forces normalization of every query. Otherwise only a "String"
			// statement type, substituted prepared values, or a blank detail string lead to
			// normalization.
			ServiceComponent component = getServiceComponent();
			if (component == null)
			{
				return false;
			}
			if (component.getJDBCConfiguration().isNormalizePreparedStatements())
			{
				return true;
			}
            if (currentExitCall.containsProperty("Statement Type", "String"))
			{
				return true;
			}
            if (currentExitCall.isPrepStmtValuesSubstituted())
			{
				return true;
			}
			//finally substitute if and only if we have an empty detail string
			return StringOperations.isEmptyAfterTrim(currentExitCall.getDetailString());
		}

		/// <summary>
		/// merge the main exit call map with the parameter - based on detail string
		/// </summary>
		/// <param name="exitCallMap"> </param>
		/// <param name="callToMerge"> </param>
		private void mergeSQLExitCallToMap(ADMap<string, ADMap<string, SnapshotExitCall>> exitCallMap, SnapshotExitCall callToMerge)
		{
			// Entries are grouped first by target component id and then by detail string. Two
			// calls merge only when both keys match.
			ADMap<string, SnapshotExitCall> internalMap = exitCallMap.get(callToMerge.getToComponentId());
			if (internalMap == null)
			{
				internalMap = new ADHashMap<string, SnapshotExitCall>();
				exitCallMap.put(callToMerge.getToComponentId(), internalMap);
			}

			SnapshotExitCall existingExitCall = internalMap.get(callToMerge.getDetailString());
			if (existingExitCall == null)
			{
				internalMap.put(callToMerge.getDetailString(), callToMerge);
				return;
			}
			// The first merge into an entry copies the stored call and marks the copy cloned, so
			// the object first put in the map is never changed. Later merges find the clone and
			// add to it directly. For example, a stored call A and an incoming B with the same
			// endpoint and text give a clone of A carrying A's and B's time, count and error
			// count.
			if (!existingExitCall.isCloned())
			{
				//set cloned when putting the object back so we can also
				//set it false when we merge it back in
				SnapshotExitCall result = new SnapshotExitCall(existingExitCall);
				result.setCloned(true);
				internalMap.put(callToMerge.getDetailString(), result);
				existingExitCall = result;
			}
			existingExitCall.addTimeTaken(callToMerge.getTimeTakenInMillis());
			existingExitCall.incrementCount(callToMerge.getCount());
			existingExitCall.incrementErrorCount(callToMerge.getErrorCount());
		}

		public virtual string getDataTruncationMessage()
		{
			return dataTruncationMessage;
		}
	}

}
