/*
 * Declares the per-request store that instrumentation reaches through IRequestThread. It gathers
 * exit-call tracking, captured SQL queries, counters, user data, data gatherers, custom activity
 * hand-offs and typed metadata slots behind one contract. Exit calls move in two steps: one
 * current exit call is set, then saved with an error object into a saved list, and that list can
 * also be replaced as a whole. Counters come in correlated, global and deferred forms, and each
 * has its own limit check. Metadata is stored under nullable RequestDataStoreMetadataType keys as
 * ITranslationPlaceHolder values.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi
{

	using System;
	using System.Collections.Generic;
	using CurrentExitCall = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall;
	using ExitCallStats = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.ExitCallStats;
	using IRequestDataGatherer = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.IRequestDataGatherer;
	using RequestDataStoreMetadataType = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.RequestDataStoreMetadataType;
	using IErrorObject = com.alvirel.ee.agent.appagent.services.transactionmonitor.spi.IErrorObject;
	using DataScope = com.alvirel.apm.appagent.api.DataScope;
	using DataGathererErrorCheck = com.alvirel.ee.agent.util.reflect.DataGathererErrorCheck;
	using SnapshotExitCall = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotExitCall;
	using MethodInvocationDataGathererConfig = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.MethodInvocationDataGathererConfig;
	using com.alvirel.ee.util.csspecific.collections;

	/// <summary>
	/// Extends IRequestThread, so any store also meets that thread-level contract and can be passed
	/// wherever one is expected.
	/// </summary>
	public interface IRequestDataStore : com.alvirel.ee.util.thread.IRequestThread
	{
	// BT/EUM Correlation
	  void setCurrentExitCall(CurrentExitCall currentExitCall);

	  CurrentExitCall getCurrentExitCall();

	  /// <summary>
	  /// Takes only the error object and no exit call, unlike saveExitCall below, which names the
	  /// call to save explicitly.
	  /// </summary>
	  void saveCurrentExitCall(IErrorObject errorObject);

	  void saveExitCall(CurrentExitCall exitCall, IErrorObject errorObject);

	  void removeSavedExitCall(CurrentExitCall exitCallToRemove);

	  void setSavedExitCalls(IList<CurrentExitCall> list);

	  IList<CurrentExitCall> getSavedExitCalls();
	  void addQuery(SnapshotExitCall snapshotExitCall);

	  IList<SnapshotExitCall> getQueries();

	  /// <summary>
	  /// Returns an array of two-level maps: an outer string key leads to an inner string key,
	  /// which leads to a SnapshotExitCall. The signature does not fix the array's length.
	  /// </summary>
	  ADMap<string, ADMap<string, SnapshotExitCall>>[] getQueryMaps();
	  void saveCRCQueries();

	  IList<SnapshotExitCall> getCRCQueries();

	  int getCorrelatedExitCallCounter();
	  /// <summary>
	  /// Unlike getCorrelatedExitCallCounter, this changes the count and returns it in one call, so
	  /// callers that need the new value can use the result instead of a second read.
	  /// </summary>
	  int incrementAndGetExitCallCounter();

	  bool isExitCallLimitReached();
	  int incrementGlobalExitCallCounter();

	  int getGlobalExitCallCounter();

	  ADMap<string, string> getUserData();

	  string getCorrelatedSequenceString();

	  void setCorrelatedSequenceString(string sequenceString);


	  SnapshotExitCall getSnapshotExitCall(bool reset);

	  /// <summary>
	  /// Receives everything seen at one intercepted method call: the target object, class and
	  /// method names, arguments, any thrown exception, the return value and a transformation ID.
	  /// It reports a bool result.
	  /// </summary>
	  bool addDataForMethod(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, int transformationID);

	  void addInfoPointData(string informationPointID, int timeTaken);

	  IErrorObject addErrorLogMessage(IErrorObject error);

	  int getNextErrorLogMessageCounter();

	  bool isSQLCaptureLimitReached();

	  void recycleSqlQueryMaps();

	  object[] getExitCallsForBackendMonitoring();

	  /// <summary>
	  /// Takes the current transaction context as an argument instead of reading it from the store,
	  /// together with a flag for a thrown exception.
	  /// </summary>
	  void retainExitCallSummaryIfNotSaved(bool thrownException, ICurrentTransactionContext context);

	  /// <summary>
	  /// Unsaved exit calls are keyed by string and hold jagged int arrays. The generic variant
	  /// below adds a second string key that leads to ExitCallStats.
	  /// </summary>
	  ADMap<string, int[][]> getUnSavedExitCalls();

	  ADMap<string, ADMap<string, ExitCallStats>> getUnSavedGenericExitCalls();

	  bool incrementDeferredExitCallCounterIfPossible();

	  int getNumOfCustomActivityHandOffs();
	  void incrementNumOfCustomActivityHandOffs();

	  void decrementNumOfCustomActivityHandOffs();

	  void addCustomActivityHandOff(SnapshotExitCall customActivity);

	  bool isCustomActivityHandOffWarnAlreadyLogged();

	  void setCustomActivityHandOffWarnAlreadyLogged(bool value);


	  void incrementNestedAsyncCallsInsideCustomExits();

	  int getNumOfNestedAsyncCallsInsideCustomExits();

	  bool isPojoDataGathererLimitReached();

	  void setDataGatherers(IList<IRequestDataGatherer> dataGatherers);

	  IList<IRequestDataGatherer> getDataGatherers();


	  void addCustomDataGatherer(IRequestDataGatherer customDataGatherer);

	  IList<IRequestDataGatherer> getCustomDataGatherers();

	  /// <summary>
	  /// Keys are nullable enum values, so null is a legal argument at compile time for all four
	  /// metadata methods.
	  /// </summary>
	  ITranslationPlaceHolder getRequestDataStoreMetadata(RequestDataStoreMetadataType? rdsKey);

	  void setRequestDataStoreMetadata(RequestDataStoreMetadataType? rdsKey, ITranslationPlaceHolder metadata);

	  bool containsRequestDataStoreMetadataKey(RequestDataStoreMetadataType? rdsKey);

	  ITranslationPlaceHolder removeRequestDataStoreMetadataKey(RequestDataStoreMetadataType? rdsKey);

	  bool addCustomSnapshotData(string key, object value, ADHashSet<DataScope> dataScopes);

	  bool addCustomAnalyticsData(string key, object value, ADHashSet<DataScope> dataScopes);

	  /// <summary>
	  /// Takes a DataGathererErrorCheck as a third argument, next to the data and the invocation
	  /// config, besides returning a bool.
	  /// </summary>
	  bool invokeTransformObjectAndAddData(object data, MethodInvocationDataGathererConfig invocationTransformerConfig, DataGathererErrorCheck result);



	}

}
