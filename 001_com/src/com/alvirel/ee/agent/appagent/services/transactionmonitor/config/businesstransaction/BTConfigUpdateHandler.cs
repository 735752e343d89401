/*
 * Keeps business-transaction configuration from the controller in step with the agent's
 * transaction objects, and caches it for transactions that register later. updateBtFromConfig
 * walks each incoming BT id and builds two derived views from its data gatherer ids: SQL parameter
 * indices grouped by backend, and the set of SQL queries. It applies them to the registry's BT and
 * to any remote-registered BT with that id, then stores the config and both views in bounded
 * per-BT caches. updateBtFromCachedConfig later copies those caches onto a BT object, and
 * updateAllBTsAndCachesForGathererUpdate rebuilds the SQL views after gatherer definitions change.
 */
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.metrics;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using AlviRel.Log;
using AlviRel.Common;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.businesstransaction
{
    /// <summary>
    /// Instances hold shared mutable caches in concurrent maps, and every public method reads or
    /// writes them by BT id.
    /// </summary>
    public class BTConfigUpdateHandler {
        private static readonly ILogger logger =
            new LazyLogger("com.alvirel.CONFIG.BTConfigUpdateHandler");

        private readonly DataGathererConfiguration dataGathererConfiguration;
        /// <summary>
        /// Latest BTConfiguration seen per BT id, written for every BT in each config update so
        /// that a BT object created afterwards can pick it up through updateBtFromCachedConfig.
        /// </summary>
        private readonly ADConcurrentHashMap<long?, BTConfiguration> unregisteredTransactionConfig;
        /// <summary>
        /// Per-BT backend-to-parameter-indices view, cached only when at least one backend entry
        /// exists for that BT.
        /// </summary>
        private readonly ADConcurrentHashMap<long?, SqlParamsConfiguredPerBackend> sqlParamsConfiguredForBtMap;
        /// <summary>
        /// Per-BT set of configured SQL queries, written together with the entry in
        /// sqlParamsConfiguredForBtMap.
        /// </summary>
        private readonly ADConcurrentHashMap<long?, ADHashSet<SqlDigestHexKey>> sqlQueriesConfiguredForBtMap;
        

        public BTConfigUpdateHandler(DataGathererConfiguration gathererConfiguration){
            this.dataGathererConfiguration = gathererConfiguration;

            // Each cache is a BoundedConcurrentHashMap built with a size argument (500 here, 50
            // for the two SQL caches) and a name for its limit.
            this.unregisteredTransactionConfig = new BoundedConcurrentHashMap<long?, BTConfiguration>(500,
                    "TransactionMonitoringService", "BusinessTransactionRegistry-unregisteredTransactionConfig-limit");

            this.sqlParamsConfiguredForBtMap = new BoundedConcurrentHashMap<long?, SqlParamsConfiguredPerBackend>(50,
                    "TransactionMonitoringService", "BusinessTransactionRegistry-sqlParamsConfiguredForBt-limit");

            this.sqlQueriesConfiguredForBtMap = new BoundedConcurrentHashMap<long?, ADHashSet<SqlDigestHexKey>>(50,
                    "TransactionMonitoringService", "BusinessTransactionRegistry-sqlQueriesConfiguredForBt-limit");
        }

        /// <summary>
        /// btIdVsSLA maps BT id to its full configuration; each id is handled on its own, so an id
        /// that is not registered yet only fills the caches.
        /// </summary>
        public virtual void updateBtFromConfig(IBusinessTransactionRegistry btRegistry, ADMap<long?, BTConfiguration> btIdVsSLA) {
        
            // Keys are read through CollectionHelper.getAllKeys and each value is then fetched
            // with get.
            foreach (long? btId in CollectionHelper.getAllKeys(btIdVsSLA)) {
                long btIdValue = btId.Value;
                BTConfiguration btConfiguration = btIdVsSLA.get(btIdValue);

                //need to update the dataGatherer configs and agent BTs if they exist from the config API response
                long[] gathererIds = btConfiguration.getDataGathererIds();
                //need to maintain a list of queries with params configured per backend
                ADMap<long?, SqlQueryParamIndicesPerQuery> paramIndicesForBt = getSQLQueryParamConfiguredPerBackend(gathererIds);
                //need to maintain a list of queries with params configured
                ADHashSet<SqlDigestHexKey> sqlQueriesConfiguredForBT = getAllSqlQueriesConfiguredForBT(gathererIds);

                //Finds all agent BTs using the given BT ID, and updates them from config
                AgentBusinessTransaction agentBusinessTransaction = btRegistry.getBusinessTransactionForID(btIdValue);
                // The registry lookup returns null when no BT object has this id yet; the remote
                // and cache steps below still run in that case.
                if (null != agentBusinessTransaction) {
                    updateAgentBt(agentBusinessTransaction, btConfiguration, paramIndicesForBt, sqlQueriesConfiguredForBT);
                }
                // Remote-registered BTs are held apart from the main registry lookup, so a
                // matching id there is updated separately.
                updateRemoteRegisteredBt(btRegistry, btIdValue, btConfiguration, paramIndicesForBt, sqlQueriesConfiguredForBT);

                //Finds the agent BTs for the old app-wise BT ID and connects them to the new BT.
                updateCachesForUnregisteredBt(btRegistry, btIdValue, btConfiguration, paramIndicesForBt, sqlQueriesConfiguredForBT);
            }
        }

        /// <summary>
        /// Drops only the two SQL caches for this BT; the cached BTConfiguration in
        /// unregisteredTransactionConfig stays until clearBTConfigs.
        /// </summary>
        public virtual void removeBTConfigs(long btId) {
            sqlQueriesConfiguredForBtMap.remove(btId);
            sqlParamsConfiguredForBtMap.remove(btId);
        }
        
        /// <summary>
        /// Empties all three caches.
        /// </summary>
        public virtual void clearBTConfigs() {
            this.unregisteredTransactionConfig.clear();
            this.sqlParamsConfiguredForBtMap.clear();
            this.sqlQueriesConfiguredForBtMap.clear();
        }

        /// <summary>
        /// Creates the cache entry on first use and afterwards overwrites its fields in place, so
        /// the stored object for a BT id is reused across updates.
        /// </summary>
        private void updateBTConfigForUnregisteredTransaction(long? btID,
                                                                     BTConfiguration newConfig) {

            BTConfiguration registeredBTConfig = this.unregisteredTransactionConfig.get(btID);
            if (null == registeredBTConfig) {
                registeredBTConfig = new BTConfiguration();
                this.unregisteredTransactionConfig.put(btID, registeredBTConfig);
            }

            // Only SLA, request thresholds, async config ids and gatherer ids are copied onto the
            // cached entry.
            registeredBTConfig.setSla(newConfig.getSla());
            registeredBTConfig.setRequestThresholds(newConfig.getRequestThresholds());
            registeredBTConfig.setAsyncTransactionConfigIds(newConfig.getAsyncTransactionConfigIds());
            registeredBTConfig.setDataGathererIds(newConfig.getDataGathererIds());
            
            if (logger.IsDebugEnabled) {
                logger.Debug($@"BTConfig cached for transaction: {btID}");
            }
        }

        //given an existing agent BT, set new config and if available, cached config
        public virtual AgentBusinessTransaction updateBtFromCachedConfig(AgentBusinessTransaction agentBT, long btID) {
            // Each of the three caches is checked on its own, so a BT can receive the SQL views
            // even when no BTConfiguration is cached for its id, and fields with no cached value
            // keep what the BT already had.
            BTConfiguration cachedBTConfig = this.unregisteredTransactionConfig.get(btID);

            if (logger.IsDebugEnabled) {
                logger.Debug($@"update BT for {btID} from BTConfig: {cachedBTConfig}");
            }

            //update the non-serializable performance datahold again, after restart
            if (null != cachedBTConfig) {
                // The stall setting is taken from the cached request thresholds, so it follows
                // them.
                agentBT.getPerformanceDataHolder().setSla(cachedBTConfig.getSla());
                agentBT.getPerformanceDataHolder().setRequestThreshold(cachedBTConfig.getRequestThresholds());
                agentBT.getPerformanceDataHolder().setStallConfiguration(cachedBTConfig.getRequestThresholds().getStallConfig());

                //only update these for the BT if the cached config is present
                agentBT.setDataGatherers(cachedBTConfig.getDataGathererIds());
                agentBT.setAsync2ConfigIds(cachedBTConfig.getAsyncTransactionConfigIds());
            }

            // Replaces the BT's query set with the cached set object itself.
            ADHashSet<SqlDigestHexKey> cachedSqlQueriesConfiguredForBT = this.sqlQueriesConfiguredForBtMap.get(btID);
            if (null != cachedSqlQueriesConfiguredForBT) {
                agentBT.setSqlQueryConfiguredWithParams(cachedSqlQueriesConfiguredForBT);
            }

            // The BT receives the inner map taken from the cached SqlParamsConfiguredPerBackend
            // wrapper.
            SqlParamsConfiguredPerBackend cachedParamIndicesForBt = this.sqlParamsConfiguredForBtMap.get(btID);
            if (null != cachedParamIndicesForBt) {
                agentBT.setQueryParamIndicesForBackendMap(cachedParamIndicesForBt.getParamIndicesForBackendMap());
            }

            return agentBT;
        }

        /// <summary>
        /// Scans every remote-registered transaction and updates each whose id equals btId.
        /// </summary>
        private void updateRemoteRegisteredBt(IBusinessTransactionRegistry btRegistry,
            long btId, BTConfiguration btConfiguration, ADMap<long?, SqlQueryParamIndicesPerQuery> sqlParamsConfiguredForBt,
            ADHashSet<SqlDigestHexKey> sqlQueriesConfiguredForBT) {

            //for remote registered BTs - configured data gatherer should already be present
            foreach (AgentBusinessTransaction transaction in CollectionHelper.getAllValues(btRegistry.getRemoteRegisteredTransactions())) {
                if (transaction.getId() == btId) {
                    updateAgentBt(transaction, btConfiguration, sqlParamsConfiguredForBt, sqlQueriesConfiguredForBT);
                }
            }
        }

        /// <summary>
        /// Shared by the registry and remote paths: performance holder first, then gatherers and
        /// async ids, then the SQL views built by the caller.
        /// </summary>
        private void updateAgentBt(AgentBusinessTransaction transaction, BTConfiguration btConfiguration, 
            ADMap<long?, SqlQueryParamIndicesPerQuery> sqlParamsConfiguredForBt, 
            ADHashSet<SqlDigestHexKey> sqlQueriesConfiguredForBT) {

            //update the non-serializable performance datahold again, after restart
            BTPerformanceDataHolder btPerformanceDataHolder = transaction.getPerformanceDataHolder();
            btPerformanceDataHolder.setSla(btConfiguration.getSla());
            btPerformanceDataHolder.setRequestThreshold(btConfiguration.getRequestThresholds());
            // The stall configuration comes from the same thresholds object just set.
            btPerformanceDataHolder.setStallConfiguration(btConfiguration.getRequestThresholds().getStallConfig());

            transaction.setDataGatherers(btConfiguration.getDataGathererIds());
            transaction.setAsync2ConfigIds(btConfiguration.getAsyncTransactionConfigIds());
            
            updateSqlParamConfigsForBt(transaction, sqlParamsConfiguredForBt, sqlQueriesConfiguredForBT);
        }

        /// <summary>
        /// Registered BTs are refreshed first, then the cached entries, both from the current
        /// gatherer definitions.
        /// </summary>
        public virtual void updateAllBTsAndCachesForGathererUpdate(IBusinessTransactionRegistry btRegistry) {
            updateAllRegisteredBTsForGathererUpdate(btRegistry);
            updateAllCachedConfigForGathererUpdate(btRegistry);
        }

        /// <summary>
        /// Rebuilds the SQL views for every registered BT from the gatherer ids it already carries;
        /// its SLA and other config are left alone.
        /// </summary>
        private void updateAllRegisteredBTsForGathererUpdate(
                IBusinessTransactionRegistry btRegistry) {

            bool debug = logger.IsDebugEnabled;

            // fetch all registered BTs
            foreach ( AgentBusinessTransaction agentBT in btRegistry.getAllBusinessTransactions() ) {

                long[] gathererIds = agentBT.getDataGatherers();
                // BTs with no gatherer ids are skipped and keep their current SQL views.
                if ( null != gathererIds ) {

                    //need to maintain a list of queries with params configured per backend
                    ADMap<long?, SqlQueryParamIndicesPerQuery> paramIndicesForBt = getSQLQueryParamConfiguredPerBackend(gathererIds);
                    //need to maintain a list of queries with params configured
                    ADHashSet<SqlDigestHexKey> sqlQueriesConfiguredForBT = getAllSqlQueriesConfiguredForBT(gathererIds);

                    updateSqlParamConfigsForBt(agentBT, paramIndicesForBt, sqlQueriesConfiguredForBT);
                    
                    if ( debug ) {
                        logger.Debug($@"Updated Sql Gatherer Config for bt : {agentBT.getDisplayName()} with {CollectionHelper.longArrayToString(agentBT.getDataGatherers())}");
                    }
                }
            }
        }

        /// <summary>
        /// Does the same for cached configs, so a BT registering later receives views that match
        /// the new gatherer definitions.
        /// </summary>
        private void updateAllCachedConfigForGathererUpdate(
                IBusinessTransactionRegistry btRegistry) {

            bool debug = logger.IsDebugEnabled;

            // go over the data gatherer configured for each of the cached config BT id
			ADConcurrentHashMap<long?, BTConfiguration> cachedBTs = unregisteredTransactionConfig;
            foreach (long? cachedBTId in cachedBTs.getAllKeys()) {
                long cachedBTIdValue = cachedBTId.Value;
                // Gatherer ids come from the cached BTConfiguration, the copy stored by
                // updateBTConfigForUnregisteredTransaction.
                long[] gathererIds = cachedBTs.get(cachedBTIdValue).getDataGathererIds();
				
                if ( null != gathererIds ) {
					
                    //need to maintain a list of queries with params configured per backend
                    ADMap<long?, SqlQueryParamIndicesPerQuery> paramIndicesForBt = getSQLQueryParamConfiguredPerBackend(gathererIds);
                    //need to maintain a list of queries with params configured
                    ADHashSet<SqlDigestHexKey> sqlQueriesConfiguredForBT = getAllSqlQueriesConfiguredForBT(gathererIds);
					
                    updateSqlParamCachesForUnregisteredBT(btRegistry, cachedBTIdValue, paramIndicesForBt, sqlQueriesConfiguredForBT);
					
                    if ( debug ) {
                        logger.Debug($@"Updated Sql Gatherer Cache for bt : {cachedBTIdValue} with {CollectionHelper.longArrayToString(gathererIds)}");
                    }
                }
            }
        }

        /// <summary>
        /// Both views are set as given, replacing whatever the transaction held, including with
        /// empty collections.
        /// </summary>
        private void updateSqlParamConfigsForBt(AgentBusinessTransaction transaction, ADMap<long?, 
            SqlQueryParamIndicesPerQuery> sqlParamsConfiguredForBt,
            ADHashSet<SqlDigestHexKey> sqlQueriesConfiguredForBT) {

            transaction.setQueryParamIndicesForBackendMap(sqlParamsConfiguredForBt);
            transaction.setSqlQueryConfiguredWithParams(sqlQueriesConfiguredForBT);
        }

        /// <summary>
        /// Collects one SqlDigestHexKey per gatherer id that resolves to an SQL gatherer. For ids
        /// [7, 9] where only 7 has an SQL config, the set gets the single key built from 7's query.
        /// </summary>
        private ADHashSet<SqlDigestHexKey> getAllSqlQueriesConfiguredForBT(long[] gathererIds) {
            ADHashSet<SqlDigestHexKey> sqlQueriesConfiguredForBT = null;
            foreach (long gathererId in gathererIds) {
                SQLDataGathererConfig sqlDataGathererConfig = this.dataGathererConfiguration.getSQLGatherer(gathererId);
                if (null != sqlDataGathererConfig) {
                    // The set is created only once the first SQL gatherer is found.
                    if (null == sqlQueriesConfiguredForBT) {
                        sqlQueriesConfiguredForBT = new ADHashSet<SqlDigestHexKey>();
                    }
                    sqlQueriesConfiguredForBT.add(new SqlDigestHexKey(sqlDataGathererConfig.getSqlQuery()));
                }
            }

            // When no id resolves to an SQL gatherer, the shared empty serializable set from
            // CollectionHelper is returned.
            if (sqlQueriesConfiguredForBT == null) {
                return CollectionHelper.emptySerializableSet<SqlDigestHexKey>();
            }
            return sqlQueriesConfiguredForBT;
        }

        /// <summary>
        /// Groups SQL gatherers by backend call info id. With gatherer A on backends [3, 4] and
        /// gatherer B on [3], the result is {3: entry with A then B, 4: entry with A}.
        /// </summary>
        private ADMap<long?, SqlQueryParamIndicesPerQuery> getSQLQueryParamConfiguredPerBackend(long[] gathererIds) {
            ADMap<long?, SqlQueryParamIndicesPerQuery> paramIndicesForBt = null;
            foreach (long gathererId in gathererIds) {
                SQLDataGathererConfig sqlDataGathererConfig = this.dataGathererConfiguration.getSQLGatherer(gathererId);
                if (null != sqlDataGathererConfig) {
                    long?[] backendCallInfoIds = sqlDataGathererConfig.getUnresolvedBackendCallInfoIds();
                    // A gatherer with no unresolved backend ids adds nothing to the map.
                    for (int i = 0, backendCallInfoIdsLength = backendCallInfoIds.Length; i < backendCallInfoIdsLength; i++) {
                        long backendCallInfoId = backendCallInfoIds[i].Value;
                        if (null == paramIndicesForBt) {
                            paramIndicesForBt = new ADHashMap<long?, SqlQueryParamIndicesPerQuery>();
                        }

                        // Entries are shared per backend id, so later gatherers for the same
                        // backend are appended to the existing entry.
                        SqlQueryParamIndicesPerQuery sqlQueryParamIndicesPerQuery = paramIndicesForBt.get(backendCallInfoId);
                        if (sqlQueryParamIndicesPerQuery == null) {
                            sqlQueryParamIndicesPerQuery = new SqlQueryParamIndicesPerQuery();
                            paramIndicesForBt.put(backendCallInfoId, sqlQueryParamIndicesPerQuery);
                        }
                        sqlQueryParamIndicesPerQuery.addSqlQueryWithParamIndices(sqlDataGathererConfig);
                    }
                }
            }
            // Returns an empty serializable map when nothing was added, and
            // updateSqlParamCachesForUnregisteredBT relies on that through its Count check.
            if (paramIndicesForBt == null) {
                return CollectionHelper.emptySerializableMap<long?, SqlQueryParamIndicesPerQuery>();
            }
            return paramIndicesForBt;
        }

        /// <summary>
        /// Runs for every BT in a config update, whether registered or not, so the caches always
        /// hold the last received config.
        /// </summary>
        private void updateCachesForUnregisteredBt(IBusinessTransactionRegistry btRegistry, long btId, BTConfiguration btConfiguration,
            ADMap<long?, SqlQueryParamIndicesPerQuery> sqlParamsConfiguredForBt, 
            ADHashSet<SqlDigestHexKey> sqlQueriesConfiguredForBT) {

            // caching for dynamic soft restart
            updateBTConfigForUnregisteredTransaction(btId, btConfiguration);
            updateSqlParamCachesForUnregisteredBT(btRegistry, btId, sqlParamsConfiguredForBt, sqlQueriesConfiguredForBT);
        }

        /// <summary>
        /// When the backend map is empty, neither SQL cache is written, so entries cached earlier
        /// for this BT id stay as they were.
        /// </summary>
        private void updateSqlParamCachesForUnregisteredBT(IBusinessTransactionRegistry btRegistry, long btId, ADMap<long?, 
            SqlQueryParamIndicesPerQuery> sqlParamsConfiguredForBt, ADHashSet<SqlDigestHexKey> sqlQueriesConfiguredForBT) {
            
			//cache query indices per query per Backend
            if ( sqlParamsConfiguredForBt.Count != 0 ) {
                // The backend map is wrapped in SqlParamsConfiguredPerBackend before it is cached,
                // and updateBtFromCachedConfig unwraps it.
                SqlParamsConfiguredPerBackend paramIndicesForBt = new SqlParamsConfiguredPerBackend(sqlParamsConfiguredForBt);
                setSqlParamAndQueriesForUnregisteredBt(btId, paramIndicesForBt, sqlQueriesConfiguredForBT);
            }
        }

        /// <summary>
        /// Writes both SQL caches for the id, overwriting any earlier entries.
        /// </summary>
        private void setSqlParamAndQueriesForUnregisteredBt(long? btId, SqlParamsConfiguredPerBackend
            paramIndicesForBt, ADHashSet<SqlDigestHexKey> sqlQueriesConfiguredForBt) {

            this.sqlParamsConfiguredForBtMap.put(btId, paramIndicesForBt);
            this.sqlQueriesConfiguredForBtMap.put(btId, sqlQueriesConfiguredForBt);
        }
    }

    /// <summary>
    /// Factory that builds the handler from a provider of DataGathererConfiguration.
    /// </summary>
    public sealed class BTConfigUpdateHandler_Factory : dagger.@internal.Factory<BTConfigUpdateHandler>, AlviRel.Common.IServiceProvider<BTConfigUpdateHandler>
    {
        private readonly AlviRel.Common.IServiceProvider<DataGathererConfiguration> gathererConfigurationProvider;

        public BTConfigUpdateHandler_Factory(AlviRel.Common.IServiceProvider<DataGathererConfiguration> gathererConfigurationProvider) {
            this.gathererConfigurationProvider = gathererConfigurationProvider;
        }

        /// <summary>
        /// Each call constructs a new handler and takes the configuration from the provider at that
        /// moment.
        /// </summary>
        public BTConfigUpdateHandler Get() {
          return new BTConfigUpdateHandler(
              this.gathererConfigurationProvider.Get());
        }

        /// <summary>
        /// Static entry point that wraps the given provider in a new factory.
        /// </summary>
        public static dagger.@internal.Factory<BTConfigUpdateHandler> create(AlviRel.Common.IServiceProvider<DataGathererConfiguration> gathererConfigurationProvider) {
          return new BTConfigUpdateHandler_Factory(gathererConfigurationProvider);
        }
    }
}
