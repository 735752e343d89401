/*
 * Collects what one request records about its outgoing exit calls, SQL queries, error log messages
 * and user data, keeping it alive while the request runs. Exit calls are either saved whole in a
 * list, capped by two limits, or folded into per-component summaries by
 * retainExitCallSummaryIfNotSaved. That method skips any call already flagged saved by
 * saveExitCallInternal or addQueryInternal, so a call is counted one way only. SQL queries are
 * merged by component id and detail string inside a lazily created SqlQueryMapsHolder. The user
 * data gatherer starts as a shared empty sentinel and is replaced on first write.
 */
using AlviRel.Log;
using com.alvirel.apm.appagent.api;
using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata.pojo;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.util.collection;
using com.alvirel.ee.agent.util.thread;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.thread;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common{
	/// <summary>
	/// Besides the request data, tracks which thread currently owns the request and how often
	/// ownership has moved.
	/// </summary>
	public class RequestDataStore : ARequestThread, IRequestDataStore, IRequestThread {
  
		private static readonly ILogger logger  = new LazyLogger("com.alvirel.tm.RequestDataStore");
  
		/// <summary>
		/// Separate from globalExitCallCounter; its value is appended to the user data keys that
		/// SnapshotExitCallLocal builds.
		/// </summary>
		private readonly AgentAtomicIntegerImpl correlatedExitCallCounter = new AgentAtomicIntegerImpl(0);

		/// <summary>
		/// Sizes the per-component array in unsavedExitTypes, which is indexed by the exit type's
		/// integer value.
		/// </summary>
		private static int NUM_EXIT_POINT_TYPES = TransactionExitPointTypeHelperLanguageSpecific.getNumExitPoints();
    
		/// <summary>
		/// The exit call in progress. The retain methods summarize it, addQueryInternal flags it
		/// saved, and SnapshotExitCallLocal writes its detail string.
		/// </summary>
		private CurrentExitCall currentExitCall;

		/// <summary>
		/// Compared by reference against EMPTY_DATA_GATHERER; each writer calls
		/// initUserDataGatherer first, so the shared sentinel itself is never written to.
		/// </summary>
		private POJODataGatherer pojoDataGatherer = POJODataGatherer.EMPTY_DATA_GATHERER;

		/// <summary>
		/// Null until the first exit call is saved; getSavedExitCalls returns an empty list in that
		/// case.
		/// </summary>
		protected internal IList<CurrentExitCall> savedExitCalls;
  
		/// <summary>
		/// Checked against the snapshot service's max exit calls in isExitCallLimitReached;
		/// addQueryInternal lowers it by one for each merged duplicate query.
		/// </summary>
		private readonly IAgentAtomicInteger globalExitCallCounter = new AgentAtomicIntegerImpl(0);
  
		private String correlatedSequenceString;
			
		internal SnapshotExitCall oneSnapshotExitCall;
  
		private volatile int errorLogMessageCounter=0;

		private Thread ownerThread=null;

		/// <summary>
		/// Raised on every setOwnerThread call, even when the same thread is set again.
		/// </summary>
		private volatile int threadSwitchCounter;

		/// <summary>
		/// Counts distinct queries added by addQueryInternal; merged repeats do not raise it. Once
		/// it reaches the snapshot service's per-snapshot JDBC maximum, new queries are dropped.
		/// </summary>
		private int numberOfUniqueSQLQueries=0;

		private readonly ADMap<RequestDataStoreMetadataType?, ITranslationPlaceHolder> metadataMap;

		internal SqlQueryMapsHolder sqlQueryMapsHolder;

		/// <summary>
		/// Slot positions inside each int[5] summary that retainStronglyTypedExit keeps per
		/// component and exit type.
		/// </summary>
		public const int NUMBER_OF_CALLS_INDEX = 0;
		public const int TOTAL_TIME_INDEX = 1;
		public const int EXIT_TYPE_ORDINAL_INDEX = 2;   
		public const int ERROR_COUNT_INDEX = 3;
		public const int EXIT_CALL_COUNTER_INDEX = 4;
		/// <summary>
		/// Component id to an array indexed by exit type, each slot null or an int[5] laid out by
		/// the constants above; created on first use.
		/// </summary>
		private ADMap<String, int[][]> unsavedExitTypes = null;
		/// <summary>
		/// Component id to exit subtype to summed stats, used for generic exit types in place of
		/// the int arrays.
		/// </summary>
		private ADMap<String, ADMap<String, ExitCallStats>> backendIdVsExitSubTypeVsExitStats = null;

		/// <summary>
		/// Bounded by txMonitor.getMaxDeferredExitCallCount through
		/// incrementDeferredExitCallCounterIfPossible.
		/// </summary>
		private int deferredExitCallCount = 0;

		private int nHotspotLearningDumps = 0;
      
		private long nextHotspotLearningDumpTime = 0;
    
		private int nAsyncActivityHandOffs = 0;

		private int nNestedAsyncCallsInsideCustomExits = 0;
    
		private bool isCustomActivityLimitWarnAlreadyLogged = false;
			
		private IList<IRequestDataGatherer> dataGatherers;

		private readonly ITransactionMonitor txMonitor;

		private IList<IRequestDataGatherer> customDataGatherers;

		/// <summary>
		/// The transaction monitor is looked up once here and reused by every limit check below.
		/// </summary>
		public RequestDataStore(Thread ownerThread) {
			this.ownerThread = ownerThread;

			txMonitor = TransactionMonitoringService.getTransactionMonitor();

			metadataMap = new ADHashMap<RequestDataStoreMetadataType?, ITranslationPlaceHolder>();
		}


		public override Thread getOwnerThread() {
			return ownerThread;
		}

		public override void setOwnerThread(Thread t) {
			threadSwitchCounter++;
			ownerThread = t;
		}

		public override int getThreadSwitchCounter() {
			return this.threadSwitchCounter;
		}

		public virtual CurrentExitCall getCurrentExitCall() {
			return currentExitCall;
		}

		public virtual bool isPojoDataGathererLimitReached() {
			return pojoDataGatherer.isMethodDataLimitReached();
		}

		public virtual void setDataGatherers(IList<IRequestDataGatherer> dataGatherers) {
			this.dataGatherers = dataGatherers;
		}

		public virtual IList<IRequestDataGatherer> getDataGatherers() {
			return dataGatherers;
		}

		private const String RESET_EXIT_CALL = "!RESET!";

		/// <summary>
		/// Summarizes only a current exit call that has a component id, has no exit call info, is
		/// not yet flagged saved, and belongs to a transaction whose snapshot is disabled. Generic
		/// exit types go to the nested map, all others to the int arrays.
		/// </summary>
		public virtual void retainExitCallSummaryIfNotSaved(bool isError, ICurrentTransactionContext context) {
			if (((currentExitCall != null) && !StringOperations.isEmpty(currentExitCall.getComponentID())) &&	((currentExitCall.getExitCallInfo() == null)) && (!currentExitCall.isCecSaved()) && ((context != null) && (!context.isSnapshotEnabled()))) {
				String compId = currentExitCall.getComponentID();
				
				TransactionExitPointType? type = currentExitCall.getExitType();

				String subType = currentExitCall.getExitSubtype();

				if (ExitTypeConfiguration.isGenericExitType(type, subType)){
					this.retainUnsavedGenericExit(isError, compId);
				} else {
					this.retainStronglyTypedExit(isError, compId);
				}

				
			}
		}

		/// <summary>
		/// Example: the first call to a component with 30 ms creates info with total 30, which the
		/// shared increment raises to count 1. A second call with 20 ms gives total 50 and count 2.
		/// The exit call counter stays the one from the first call.
		/// </summary>
		private void retainStronglyTypedExit(bool isError, String compId){
			
			if (unsavedExitTypes == null) {
				unsavedExitTypes = new ADHashMap<String, int[][]>();
			}

			int[][] exitTypeInfo = unsavedExitTypes.get(compId);
			if (exitTypeInfo == null) {
				exitTypeInfo = new int[NUM_EXIT_POINT_TYPES][];
				unsavedExitTypes.put(compId, exitTypeInfo);
			}

			// The exit type's integer value picks the slot, so it must be below
			// NUM_EXIT_POINT_TYPES.
			int exitordinal = (int)currentExitCall.getExitType();
			int[] info = exitTypeInfo[exitordinal];
			if (info == null) {
				info = new int[5];
				info[NUMBER_OF_CALLS_INDEX] = 0;
				info[TOTAL_TIME_INDEX] = currentExitCall.getElapsedTime();
				// Holds the id that ExitTypeNameMapping returns for the exit name, set once when
				// the slot is created.
				info[EXIT_TYPE_ORDINAL_INDEX] = ExitTypeNameMapping.getInstance().getIdForName(currentExitCall.getExitName());
				info[ERROR_COUNT_INDEX] = 0;
				info[EXIT_CALL_COUNTER_INDEX] = currentExitCall.getExitCallCounter();					
				exitTypeInfo[exitordinal] = info;
			} else {
				info[TOTAL_TIME_INDEX] = info[TOTAL_TIME_INDEX] + currentExitCall.getElapsedTime();
			}
			// Count starts at 0 and is raised here for both new and existing slots, so each call
			// adds exactly one.
			info[NUMBER_OF_CALLS_INDEX]++;
			if (isError) {
				info[ERROR_COUNT_INDEX]++;
			}

		}

		/// <summary>
		/// Same accumulation as retainStronglyTypedExit, keyed by component id and then exit
		/// subtype. The first call seeds the elapsed time, and later calls add theirs.
		/// </summary>
		private void retainUnsavedGenericExit(bool isError, String compId){
			if(this.backendIdVsExitSubTypeVsExitStats == null){
				backendIdVsExitSubTypeVsExitStats = new ADHashMap<String, ADMap<String, ExitCallStats>>();			
			}

			ADMap<String, ExitCallStats> exitSubTypeVsExitStats = backendIdVsExitSubTypeVsExitStats.get(compId);
			if(exitSubTypeVsExitStats == null){
				exitSubTypeVsExitStats = new ADHashMap<String, ExitCallStats>();
				backendIdVsExitSubTypeVsExitStats.put(compId, exitSubTypeVsExitStats);
			}

			String exitSubType = currentExitCall.getExitSubtype();
			ExitCallStats unSavedgenericExit = exitSubTypeVsExitStats.get(exitSubType);

			if(unSavedgenericExit == null){
				unSavedgenericExit = new ExitCallStats();
				unSavedgenericExit.setCallCount(0);
				unSavedgenericExit.setTotalTimeMs(currentExitCall.getElapsedTime());
				unSavedgenericExit.setErrorCount(0);
				unSavedgenericExit.setExitCallCounter(currentExitCall.getExitCallCounter());
				exitSubTypeVsExitStats.put(exitSubType, unSavedgenericExit);

			}else{
				unSavedgenericExit.setTotalTimeMs(unSavedgenericExit.getTotalTimeMs()+currentExitCall.getElapsedTime());
			}
			unSavedgenericExit.incrementCallCount();
			if (isError) {
				unSavedgenericExit.incrementErrorCount();
			}
		}
		
		public virtual void setCurrentExitCall(CurrentExitCall currentExitCall) {
			this.currentExitCall = currentExitCall;
		}

		/// <summary>
		/// True once the global counter reaches the snapshot service's maximum;
		/// saveExitCallInternal then stops saving.
		/// </summary>
		public virtual bool isExitCallLimitReached() {
			return (globalExitCallCounter.get() >= txMonitor.getSnapshotService().getMaxExitCalls());
		}

		public virtual int incrementGlobalExitCallCounter() {
			return globalExitCallCounter.incrementAndGet();
		}

		public virtual int getGlobalExitCallCounter() {
			return globalExitCallCounter.get();
		}
		
		/// <summary>
		/// Moves the live query maps into the CRC slots and clears the live slots, so queries added
		/// afterwards start new maps. Both sets are still returned together by getQueries.
		/// </summary>
		public virtual void saveCRCQueries() {
			SqlQueryMapsHolder queryMapHolder = getSqlQueryMapsHolder();
			queryMapHolder.setCrcQueriesMap(queryMapHolder.getSqlQueriesMap(false));
			queryMapHolder.setPsBatchCrcQueriesMap(queryMapHolder.getPsBatchSqlQueriesMap(false));

			queryMapHolder.setSqlQueriesMap(null);
			queryMapHolder.setPsBatchSqlQueriesMap(null);
		}

		/// <summary>
		/// Returns the shared empty list when neither CRC map exists, so the result may not be
		/// writable.
		/// </summary>
		public virtual IList<SnapshotExitCall> getCRCQueries() {
			SqlQueryMapsHolder queryMapHolder = getSqlQueryMapsHolder();
			if (queryMapHolder.getCrcQueriesMap() == null && queryMapHolder.getPsBatchCrcQueriesMap() == null) {
				return AgentCollectionHelper.emptyList<SnapshotExitCall>();
			}
			return map2list(queryMapHolder.getCrcQueriesMap(), queryMapHolder.getPsBatchCrcQueriesMap());
		}

		/// <summary>
		/// Flattens two component-to-query maps into one list, the first map's entries before the
		/// second's; either map may be null.
		/// </summary>
		private List<SnapshotExitCall> map2list(ADMap<String, ADMap<String, SnapshotExitCall>> map, ADMap<String, ADMap<String, SnapshotExitCall>> map2) {
			List<SnapshotExitCall> list = new List<SnapshotExitCall>( 1);
			if (map != null) {
				foreach (ADMap<String, SnapshotExitCall> tmpMap in map.values()) {
					list.AddRange(tmpMap.values());
				}
			}
			if (map2 != null) {	
				foreach (ADMap<String, SnapshotExitCall> tmpMap in map2.values()) {
					list.AddRange(tmpMap.values());
				}
			}
			return list;
		}

		/// <summary>
		/// Recycles the holder and drops it; the next getSqlQueryMapsHolder call builds a fresh
		/// one.
		/// </summary>
		public virtual void recycleSqlQueryMaps() {
			if (sqlQueryMapsHolder != null) {
				sqlQueryMapsHolder.recycle();
			}
			sqlQueryMapsHolder = null;
		}

		/// <summary>
		/// Created on demand, with map pooling switched on or off by the transaction monitor.
		/// </summary>
		public virtual SqlQueryMapsHolder getSqlQueryMapsHolder() {
			if (sqlQueryMapsHolder == null) {
				sqlQueryMapsHolder = new SqlQueryMapsHolder(txMonitor.isPoolableHashMapEnabled());
			}
			return sqlQueryMapsHolder;
		}

		public virtual bool isSQLCaptureLimitReached() {
			return (numberOfUniqueSQLQueries >= txMonitor.getSnapshotService().getMaxJDBCCallsPerSnapshot());	
		}
		public virtual void addQuery(SnapshotExitCall query) {
			if (query.isPreparedStmtBatch()) {
				addQueryInternal(query, true);
			} else {
				addQueryInternal(query, false);
			}
		}

		/// <summary>
		/// Queries with no detail string or target component are ignored, as is any new query once
		/// the unique-query cap is reached; in these cases the current exit call stays unflagged.
		/// </summary>
		private void addQueryInternal(SnapshotExitCall query, bool getPSBatchSqlQueriesMap) {

			if (query.getDetailString() == null) {
				return ;
			}
			if (query.getToComponentId() == null) { 
				return ;
			}

			if (numberOfUniqueSQLQueries >= txMonitor.getSnapshotService().getMaxJDBCCallsPerSnapshot()) {
				return;
			}
			ADMap<String, ADMap<String, SnapshotExitCall>> queriesMap = getSqlQueriesMap(getPSBatchSqlQueriesMap);
			ADMap<String, SnapshotExitCall> compQueryMap = getComponentQueryMap(query, queriesMap);
			SnapshotExitCall existing = compQueryMap.get(query.getDetailString());
			// The first query for a component and detail string is stored as given and counts as
			// one unique query.
			if (existing == null) {
				compQueryMap.put(query.getDetailString(), query);
				this.numberOfUniqueSQLQueries++;
			} else {
				// The stored query is copied once, marked cloned, and put in its place, so merging
				// never changes the first caller's object. Later repeats merge straight into the
				// clone.
				if (!existing.isCloned()) {
					SnapshotExitCall cloned = new SnapshotExitCall(existing);
					cloned.setCloned(true);
					cloned.setDetailString(query.getDetailString());
					if (existing.hasBindVariables()) {
						cloned.addBindVariables(existing.getListOfBindVariables());
					}
					cloned.setPreparedStmtBatch(existing.isPreparedStmtBatch());
					cloned.setQueryDroppedCount(existing.getQueryDroppedCount());
					compQueryMap.put(query.getDetailString(), cloned);
					existing = cloned;

				}
				// Example: stored 5 ms with count 1, plus a repeat of 7 ms with count 1, gives 12
				// ms and count 2. Errors, batch counts, bind variables and dropped counts are
				// summed the same way.
				existing.addTimeTaken(query.getTimeTakenInMillis());
				existing.incrementCount(query.getCount());
				existing.incrementErrorCount(query.getErrorCount());
				existing.setAddBatchCountForPS(existing.getAddBatchCountForPS() + query.getAddBatchCountForPS());
				if (query.hasBindVariables())
				{
					existing.addBindVariables(query.getListOfBindVariables());
				}
				existing.setQueryDroppedCount(existing.getQueryDroppedCount() + query.getQueryDroppedCount());
				globalExitCallCounter.decrementAndGet();

			}
			// Flags the exit call as saved so retainExitCallSummaryIfNotSaved does not also count
			// it.
			if (currentExitCall != null) {
				currentExitCall.setCecSaved(true);
			}
		}

		/// <summary>
		/// Gets or creates the inner map for the query's target component, taken from the pool when
		/// the holder uses pooling maps.
		/// </summary>
		private ADMap<String, SnapshotExitCall> getComponentQueryMap(SnapshotExitCall query, ADMap<String, ADMap<String, SnapshotExitCall>> sqlQueriesMap) {
			ADMap<String, SnapshotExitCall> queryMap = sqlQueriesMap.get(query.getToComponentId());
			if (queryMap == null) {
				if(getSqlQueryMapsHolder().isUsePoolingMaps()) {
					queryMap = RequestDataStoreHelper.checkoutComponentQueryMap();
				}else {
					queryMap = CollectionHelper.createHashMap<String, SnapshotExitCall>();
				}
				sqlQueriesMap.put(query.getToComponentId(), queryMap);
			}
			return queryMap;
		}

		/// <summary>
		/// Passes true, unlike the read paths, which pass false and then test the result for null.
		/// </summary>
		private ADMap<String, ADMap<String, SnapshotExitCall>> getSqlQueriesMap(bool getPSBatchSqlQueriesMap) {
			SqlQueryMapsHolder queryMapHolder = getSqlQueryMapsHolder();
			if (getPSBatchSqlQueriesMap) {
				return queryMapHolder.getPsBatchSqlQueriesMap(true);
			}
			return queryMapHolder.getSqlQueriesMap(true);
		}

		public virtual void saveExitCall(CurrentExitCall exitCall, IErrorObject errorObject) {

			saveExitCallInternal(exitCall, errorObject);
		}

		/// <summary>
		/// Also saves each nested async call recorded when no snapshot is enabled, each with its
		/// own error object.
		/// </summary>
		public virtual void saveCurrentExitCall(IErrorObject errorObject) {
			saveExitCallInternal(currentExitCall, errorObject);
			if(currentExitCall!=null){
				IList<CurrentExitCall> asyncActivityExitCall = currentExitCall.getNestedAsyncCallsWhenNoSnapshotIsEnabled();
				if(asyncActivityExitCall!=null){
					for (int i = 0; i < asyncActivityExitCall.Count; i++) {
						saveExitCallInternal(asyncActivityExitCall[i], asyncActivityExitCall[i].getErrorObject());
					}
				}
			}
		}

		public virtual void removeSavedExitCall(CurrentExitCall exitCall) {
			if (savedExitCalls != null) {
				savedExitCalls.Remove(exitCall);
			}
		}

		public virtual void setSavedExitCalls(IList<CurrentExitCall> list) {
			savedExitCalls = list;
		}

		/// <summary>
		/// Returns the shared empty list while nothing has been saved.
		/// </summary>
		public virtual IList<CurrentExitCall> getSavedExitCalls() {
			if (savedExitCalls != null) {
				return savedExitCalls;
			}
			return AgentCollectionHelper.emptyList<CurrentExitCall>();
		}

		public virtual ADMap<String, int[][]> getUnSavedExitCalls() {
			if (unsavedExitTypes != null) {
				return unsavedExitTypes;
			}
			return AgentCollectionHelper.emptyMap<String, int[][]>();
		}

		public virtual ADMap<String, ADMap<String, ExitCallStats>> getUnSavedGenericExitCalls() {
			if (backendIdVsExitSubTypeVsExitStats != null) {
				return backendIdVsExitSubTypeVsExitStats;
			}
			return AgentCollectionHelper.emptyMap<String, ADMap<String, ExitCallStats>>();
		}

		/// <summary>
		/// Returns true and counts one more deferred exit call while below the monitor's maximum,
		/// otherwise false with no change.
		/// </summary>
		public virtual bool incrementDeferredExitCallCounterIfPossible() {
			if (deferredExitCallCount < txMonitor.getMaxDeferredExitCallCount()) {
				deferredExitCallCount++;
				return true;
			}
			return false;
		}


		/// <summary>
		/// Falls back to the CRC queries alone when no live maps exist; otherwise lists live
		/// queries, then CRC queries.
		/// </summary>
		public virtual IList<SnapshotExitCall> getQueries() {
			SqlQueryMapsHolder queryMapHolder = getSqlQueryMapsHolder();
			if (queryMapHolder.getSqlQueriesMap(false) == null && queryMapHolder.getPsBatchSqlQueriesMap(false) == null) {
				return getCRCQueries();
			}
			List<SnapshotExitCall> list = map2list(queryMapHolder.getSqlQueriesMap(false), queryMapHolder.getPsBatchSqlQueriesMap(false));
			list.AddRange(getCRCQueries());
			return list;
		}

		/// <summary>
		/// Hands the query maps to the helper and drops this store's reference to the holder
		/// without recycling it.
		/// </summary>
		public virtual ADMap<String, ADMap<String, SnapshotExitCall>>[] getQueryMaps() {
			ADMap<String, ADMap<String, SnapshotExitCall>>[] retVal = RequestDataStoreHelper.getArrayGenericQueryMap(this);
			sqlQueryMapsHolder = null;
			return retVal;
		}

		public virtual int getCorrelatedExitCallCounter() {
			return this.correlatedExitCallCounter.get();
		}

		public virtual int incrementAndGetExitCallCounter() {
			return this.correlatedExitCallCounter.incrementAndGet();
		}

		/// <summary>
		/// Saves only while the global limit is not reached, the call is non-null, the saved-call
		/// maximum is positive and the list is below it. Example: with a maximum of 3, a fourth
		/// call is skipped and stays unflagged, so it can still be summarized.
		/// </summary>
		private void saveExitCallInternal(CurrentExitCall exitCall, IErrorObject errorObject) {

			int maxExitCalls = txMonitor.getMaxSavedExitCalls();
			if ((!isExitCallLimitReached()) && (exitCall != null) && (maxExitCalls > 0) && ((savedExitCalls == null) || (savedExitCalls.Count < maxExitCalls))) {
				exitCall.setErrorObject(errorObject);
				if (savedExitCalls == null) {
					savedExitCalls = new List<CurrentExitCall>();
				}

				// When enabled, attaches a stack sample taken from this request's thread, stamped
				// with the exit call's start time.
				if (txMonitor.getSnapshotService().isEnableSampleForSavedExitCalls()) {
					CallStackSample	callStackSample = new CallStackSample(exitCall.getStartTime(), ThreadUtil.getStackTrace(this));
					exitCall.setStackTrace(callStackSample);
				}
				savedExitCalls.Add(exitCall);
				exitCall.setCecSaved(true);
			}
		}
			
		/// <summary>
		/// Callers test for the sentinel without locking; the re-check inside the lock means only
		/// one new gatherer replaces it.
		/// </summary>
		private void initUserDataGatherer() {
			lock (this) {
				if (pojoDataGatherer == POJODataGatherer.EMPTY_DATA_GATHERER) {
					pojoDataGatherer = new POJODataGatherer();
				}
			}
		}

		public virtual ADMap<String, String> getUserData() {
			return pojoDataGatherer.getUserData();
		}

		public virtual String getCorrelatedSequenceString() {
			return this.correlatedSequenceString;
		}

		public virtual void setCorrelatedSequenceString(String sequenceString) {
			this.correlatedSequenceString = sequenceString;
		}

		/// <summary>
		/// The single snapshot exit call handed out by getSnapshotExitCall. Setting its detail
		/// string updates the current exit call and records a user data entry.
		/// </summary>
		internal class SnapshotExitCallLocal : SnapshotExitCall {
			private readonly RequestDataStore rds;

			internal SnapshotExitCallLocal(RequestDataStore rds) {
				this.rds = rds;
			}

			public override void setDetailString(String detailString) {
				// Does nothing when no exit call is in progress or the method data limit is
				// reached.
				if (rds.currentExitCall == null || rds.pojoDataGatherer.isMethodDataLimitReached()) {
					return;
				}
				// The reset value clears the current call's detail string and is not recorded as
				// user data.
				if (detailString == RESET_EXIT_CALL)
				{
					rds.currentExitCall.setDetailString(null);
					return;
				}
				rds.currentExitCall.setDetailString(detailString);
				StringBuilder key = new StringBuilder();
				// Example: exit name HTTP with counter 3 gives key "Exit HTTP3" and value "detail,
				// time taken (ms) = 12".
				key.Append("Exit ").Append(rds.currentExitCall.getExitName()).Append(rds.getCorrelatedExitCallCounter());
				StringBuilder value = new StringBuilder();
				value.Append(detailString).Append(", time taken (ms) = ").Append(rds.currentExitCall.getElapsedTime());

				if (rds.pojoDataGatherer == POJODataGatherer.EMPTY_DATA_GATHERER) {
					rds.initUserDataGatherer();
				}
				rds.pojoDataGatherer.addData(key.ToString(), value.ToString());
			}

			public virtual bool isWirePropagated() {
				return false;
			}
		}

		/// <summary>
		/// Reuses one instance per store. With reset, the reset value clears the current exit
		/// call's detail and the properties are set to null; on first creation no reset is applied.
		/// </summary>
		public virtual SnapshotExitCall getSnapshotExitCall(bool reset) {
			if (this.oneSnapshotExitCall == null) {
				this.oneSnapshotExitCall = new SnapshotExitCallLocal(this);
			} else {
				if (reset) {
					this.oneSnapshotExitCall.setDetailString(RESET_EXIT_CALL);
					this.oneSnapshotExitCall.setProperties((ADMap<String, String>)null);
				}
			}
			return this.oneSnapshotExitCall;
		}

		public virtual bool addDataForMethod(Object invokedObject, String className, String methodName, Object[] paramValues, Exception thrownException, Object returnValue, int transformationID) {
			if (pojoDataGatherer == POJODataGatherer.EMPTY_DATA_GATHERER) {
				initUserDataGatherer();
			}
			return pojoDataGatherer.addDataForMethod(invokedObject, className, methodName, paramValues, thrownException, returnValue, transformationID);
		}

		public virtual void addInfoPointData(String informationPointID, int timeTaken) {
			if (txMonitor.getSnapshotService().isEnableInfoPointDataInSnapshots()) {
				if (pojoDataGatherer == POJODataGatherer.EMPTY_DATA_GATHERER) {
					initUserDataGatherer();
				}
				pojoDataGatherer.addInfoPointData(informationPointID, timeTaken);
			}
		}

		/// <summary>
		/// Reports the error only when a transaction is current and the counter is within the
		/// monitor's per-snapshot maximum; otherwise it returns null. The counter is advanced by
		/// getNextErrorLogMessageCounter, not here.
		/// </summary>
		public virtual IErrorObject addErrorLogMessage(IErrorObject error) {
			ICurrentTransactionContext context = txMonitor.getCurrentTransaction();
			if (context != null) {
				if (errorLogMessageCounter <= txMonitor.getMaxLogMessagesPerSnapshot()) {
					ErrorMonitor em = txMonitor.getErrorMonitor();
					error.setIsTransactionError(em.isMarkTransactionAsErrorOnErrorMessageLog());

					ErrorProcessor processor = em.getErrorRegistry().getErrorProcessor();
					error.setId(processor.getErrorId(error));
					context.reportError(error);
					em.getErrorRegistry().queueForLogErrorProcessing(error);
					return error;
				}
			}
			return null;
		}

		public virtual int getNextErrorLogMessageCounter() {
			this.errorLogMessageCounter++;
			return errorLogMessageCounter;
		}

		/// <summary>
		/// Returns "RDS" followed by the saved calls and the four query maps, but only when there
		/// are saved calls or a non-empty live or CRC SQL map. Prepared-statement batch maps are
		/// included but never trigger a result on their own.
		/// </summary>
		public virtual Object[] getExitCallsForBackendMonitoring() {
			SqlQueryMapsHolder queryMapHolder = this.getSqlQueryMapsHolder();
			if ((savedExitCalls != null && savedExitCalls.Count > 0) || 
				((queryMapHolder.getSqlQueriesMap(false) != null && queryMapHolder.getSqlQueriesMap(false).Count > 0) || (queryMapHolder.getCrcQueriesMap()!= null && queryMapHolder.getCrcQueriesMap().Count >0 ))) {
				Object[] objects = new Object[] { "RDS", savedExitCalls, queryMapHolder.getSqlQueriesMap(false), queryMapHolder.getCrcQueriesMap(), queryMapHolder.getPsBatchSqlQueriesMap(false), queryMapHolder.getPsBatchCrcQueriesMap() };
				queryMapHolder = null;
				return objects;
			}
			return null;
		}

		/// <summary>
		/// Always false for this store.
		/// </summary>
		virtual public bool canTakeAdHocHotspotLearningThreadDump()
		{
			return false;
		}

		

		public virtual int getNumOfCustomActivityHandOffs(){
			return nAsyncActivityHandOffs;
		}

		public virtual void incrementNumOfCustomActivityHandOffs(){
			nAsyncActivityHandOffs++;
		}

		public virtual void decrementNumOfCustomActivityHandOffs() {
			nAsyncActivityHandOffs--;
		}

		/// <summary>
		/// Records the hand-off by raising the count.
		/// </summary>
		public virtual void addCustomActivityHandOff(SnapshotExitCall customActivity) {
			this.incrementNumOfCustomActivityHandOffs();
		}

		public virtual bool isCustomActivityHandOffWarnAlreadyLogged() {
			return this.isCustomActivityLimitWarnAlreadyLogged;
		}

		public virtual void setCustomActivityHandOffWarnAlreadyLogged(bool value) {
			this.isCustomActivityLimitWarnAlreadyLogged = value;
		}

		public virtual void incrementNestedAsyncCallsInsideCustomExits() {
			this.nNestedAsyncCallsInsideCustomExits++;
		}

		public virtual int getNumOfNestedAsyncCallsInsideCustomExits() {
			return this.nNestedAsyncCallsInsideCustomExits;
		}

		/// <summary>
		/// Creates the custom gatherer list on first use.
		/// </summary>
		public virtual void addCustomDataGatherer(IRequestDataGatherer customDataGatherer) {
			getCustomDataGatherers().Add(customDataGatherer);
		}

		public virtual IList<IRequestDataGatherer> getCustomDataGatherers() {
			if (customDataGatherers == null) {
				customDataGatherers = new List<IRequestDataGatherer>();
			}
			return customDataGatherers;
		}

		public virtual ITranslationPlaceHolder getRequestDataStoreMetadata(RequestDataStoreMetadataType? rdsKey) {
			return metadataMap.get(rdsKey);
		}

		public virtual bool containsRequestDataStoreMetadataKey(RequestDataStoreMetadataType? rdsKey) {
			if (metadataMap.containsKey(rdsKey)) {
				return true;
			}
			return false;
		}

		public virtual ITranslationPlaceHolder removeRequestDataStoreMetadataKey(RequestDataStoreMetadataType? rdsKey) {
			return metadataMap.remove(rdsKey);
		}

		public virtual void setRequestDataStoreMetadata(RequestDataStoreMetadataType? rdsKey, ITranslationPlaceHolder metadata) {
			metadataMap.put(rdsKey, metadata);
		}

		/// <summary>
		/// Adds the value only when the scopes include snapshots, creating the gatherer if needed,
		/// and reports whether it did.
		/// </summary>
		public virtual bool addCustomSnapshotData(String key, Object value, ADHashSet<DataScope> dataScopes) {
			
			bool retVal = false;
			if (dataScopes.contains(DataScope.SNAPSHOTS)) {
				if (pojoDataGatherer == POJODataGatherer.EMPTY_DATA_GATHERER) {
					initUserDataGatherer();
				}
				pojoDataGatherer.addData(key, value);
				retVal = true;
			}
			return retVal;
		}

		/// <summary>
		/// Returns true whenever the scopes include analytics, even when no interceptor or
		/// analytics gatherer is available to receive the data.
		/// </summary>
		public virtual bool addCustomAnalyticsData(String key, Object value, ADHashSet<DataScope> dataScopes)
		{
		
			bool retVal = false;
			if (dataScopes.contains(DataScope.ANALYTICS)) {
				POJODataGathererInterceptor pojoDgi = POJODataGathererHelper.getPojoDgInterceptorInstance();
				if (pojoDgi != null) {
					AnalyticsPojoDataGatherer analyticsPojoDg = pojoDgi.getAnalyticsPojoDataGatherer();
					if (analyticsPojoDg != null) {
						analyticsPojoDg.addData(key, value);
					}
				}
				retVal = true;
			}
			return retVal;
		}

		/// <summary>
		/// Makes sure a real gatherer exists, then lets it transform the object and store the
		/// result.
		/// </summary>
		public virtual bool invokeTransformObjectAndAddData(Object data, MethodInvocationDataGathererConfig invocationTransformerConfig, DataGathererErrorCheck result) {
			if (pojoDataGatherer == POJODataGatherer.EMPTY_DATA_GATHERER) {
				initUserDataGatherer();
			}
			return pojoDataGatherer.transformObjectAndAddData(data, invocationTransformerConfig, result);
		}
	}
}
