/*
 * Holds the JDBC monitoring settings in volatile fields that other code reads through the getters.
 * Three sources write them, all wired up in the constructor: the "capture-raw-sql" and
 * "analytics-sql-cpm-limit" service properties go to servicePropertyChanged, the
 * NodeProperty-annotated setters, and service config data goes to serviceConfigChanged. init
 * replays the initial service properties through the same servicePropertyChanged path, so first
 * and later values are parsed alike. Bind variables count as captured when either the call-graph
 * raw SQL flag or the capture-raw-sql property is on. Capture for analytics needs analytics
 * enabled plus an SQL data gatherer, and it is throttled by a calls-per-minute limiter.
 */
using com.alvirel.ee.agent.appagent.kernel.config.acnp;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.agent.util.reflect;
using AlviRel.Log;
using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
    /// <summary> Performs the maintenance and updation of jdbc configuration parameters
    /// 
    /// </summary>
    [NodePropertyListener(id = "JDBCConfiguration")]
    public class JDBCConfiguration : IServicePropertyListener, com.alvirel.ee.agent.appagent.kernel.nonboot.spi.IServiceConfigListener, IServiceConfigListenerBase
    {
        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.jdbc.JDBCConfiguration");

        /// <summary>
        /// Fields start at these defaults, so the getters return them until a property arrives; the
        /// same constants are the defaults named in the NodeProperty attributes below.
        /// </summary>
        public const int DEFAULT_MAX_SQL_STATEMENTS_TO_CAPTURE_IN_BATCH = 50;
        public const int DEFAULT_MAX_SQL_STRING_LENGTH_FOR_BATCH = 999;
        public const int DEFAULT_JDBC_EXIT_CALL_LRU_CACHE_SIZE = 50;
        public const bool DEFAULT_NORMALIZE_PREPARED_STATEMENTS = true;
        public const bool DEFAULT_RESOLVE_LOCALHOST_DATABASE_HOST_TO_UNIQUE_HOST_NAME = false;

        /// <summary>
        /// Keys used by the NodeProperty attributes of the setters; the connection-error key has no
        /// default constant and uses a literal false in its attribute.
        /// </summary>
        public const string MAX_SQL_STATEMENTS_TO_CAPTURE_IN_BATCH = "max-batch-sqls-per-snapshot";
        public const string MAX_SQL_STRING_LENGTH_FOR_BATCH = "max-length-batch-sql";
        public const string NORMALIZE_PREPARED_STATEMENTS = "normalize-prepared-statements";
        public const string RESOLVE_LOCALHOST_DATABASE_HOST_TO_UNIQUE_HOST_NAME = "resolve-localhost-database-host-name";
        public const string JDBC_EXIT_CALL_LRU_CACHE_SIZE = "jdbc-exit-call-lru-cache-size";
        public const string ENABLE_JDBC_CONNECTION_ERROR_MONITORING = "enable-jdbc-connection-error-monitoring";

        private volatile int maxSqlStatementsToCaptureInBatch = DEFAULT_MAX_SQL_STATEMENTS_TO_CAPTURE_IN_BATCH;
        private volatile int maxSqlStringLengthForBatch = DEFAULT_MAX_SQL_STRING_LENGTH_FOR_BATCH;
        /// <summary>
        /// Set from the call-graph raw SQL flag in serviceConfigChanged, while captureRawSQL comes
        /// from the capture-raw-sql property; areBindVariablesCaptured ORs the two.
        /// </summary>
        private volatile bool captureBindVariables = false;
        private volatile bool captureRawSQL = false;
        private volatile bool normalizePreparedStatements = DEFAULT_NORMALIZE_PREPARED_STATEMENTS;
        /// <summary>
        /// analyticsEnabled and isSqlDataGathererConfigured are only read together through
        /// isBindVariablesCapturedForAnalytics.
        /// </summary>
        private volatile bool analyticsEnabled = false;
        private volatile bool isSqlDataGathererConfigured = false;
        private volatile bool resolveLocalhostDatabaseHostToUniqueHostName = DEFAULT_RESOLVE_LOCALHOST_DATABASE_HOST_TO_UNIQUE_HOST_NAME;
        private const string ANALYTICS_CPM_LIMITER_IDENTIFIER = "Analytics_SQL_Limiter";
        /// <summary>
        /// Null when the constructor gets no limiter registry.
        /// </summary>
        private readonly ResetableCallsLimiter analyticsSqlCallslimiter;
        /// <summary>
        /// Initial analytics limit, and also the fallback when an analytics-sql-cpm-limit value
        /// cannot be parsed.
        /// </summary>
        private const int DEFAULT_CPM_LIMIT_FOR_ANALYTICS = 10000;

        private volatile int jdbcLRUCacheSize = DEFAULT_JDBC_EXIT_CALL_LRU_CACHE_SIZE;
        private volatile bool enableConnectionErrorMonitoring = false;

        /// <summary>
        /// Creates the limiter first and then registers listeners, so no callback can arrive before
        /// analyticsSqlCallslimiter is assigned.
        /// </summary>
        public JDBCConfiguration(IConfigManager configManager, ReaperBasedCPMLimiterRegistry reaperBasedCPMLimiterRegistry)
        {
            if (reaperBasedCPMLimiterRegistry != null)
            {
                this.analyticsSqlCallslimiter = reaperBasedCPMLimiterRegistry.getNewCPMLimiter(ANALYTICS_CPM_LIMITER_IDENTIFIER, DEFAULT_CPM_LIMIT_FOR_ANALYTICS, logger);
            }
            else
            {
                this.analyticsSqlCallslimiter = null;
            }
            // Only these two property names of TransactionMonitoringService are registered for
            // servicePropertyChanged.
            configManager.registerConfigPropertyChangeListener("TransactionMonitoringService", new string[] { "capture-raw-sql", "analytics-sql-cpm-limit"}, (IServicePropertyListener)this);
            configManager.registerConfigPropertyChangeListener((object)this);
            // Config data listener is keyed by this instance's class name and delivers to
            // serviceConfigChanged.
            configManager.registerConfigDataChangeListener(AgentReflectionUtility.getClassName(this.GetType()), this);
        }

        /// <summary>
        /// Passes the service's initial property map through servicePropertyChanged, the same path
        /// later changes take.
        /// </summary>
        public virtual void init(IServiceConfig serviceConfig)
        {
            applyInitialConfigProperties(serviceConfig.getConfigProperties());
        }

        public virtual bool areBindVariablesCaptured()
        {
            // Example: call-graph raw SQL off but capture-raw-sql "true" gives true; both must be
            // off to get false.
            return captureBindVariables || captureRawSQL;
        }

        internal virtual bool isBindVariablesCapturedForAnalytics()
        {
            // Both conditions are needed: analytics enabled with no SQL gatherer configured still
            // gives false.
            return analyticsEnabled && isSqlDataGathererConfigured;
        }

        public virtual void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest appAgentConfigRequest)
        {
        }

        /// <summary>
        /// Each part of the request is applied only when present, and absent parts keep their
        /// earlier values. For example, a request carrying only an analytics config with
        /// enabled=true sets analyticsEnabled and leaves captureBindVariables and
        /// isSqlDataGathererConfigured unchanged.
        /// </summary>
        public virtual void serviceConfigChanged(IAppAgentConfigurationRequest serviceConfigData)
        {
            ApplicationConfiguration applicationConfiguration = serviceConfigData.getApplicationConfiguration();
            if (null != applicationConfiguration)
            {
                CallGraphConfiguration callGraphConfiguration = applicationConfiguration.getCallGraphConfiguration();
                captureBindVariables = callGraphConfiguration.isRawSQL();
            }
            // Taken before the gatherer and analytics updates so the end of the method can tell
            // whether the analytics capture flag changed.
            bool prevFlag = isBindVariablesCapturedForAnalytics();
            DataGathererConfigs dataGathererConfigs = serviceConfigData.getDataGathererConfigurations();
            if (dataGathererConfigs != null)
            {
                // Stops at the first SQL gatherer found. The flag is recomputed from every config
                // that carries a gatherer list.
                bool sqlGathererFound = false;
                foreach (ADataGathererConfig dataGathererConfig in dataGathererConfigs.getDataGathererConfigs())
                {
                    if (dataGathererConfig is SQLDataGathererConfig)
                    {
                        sqlGathererFound = true;
                        break;
                    }
                }
                // A gatherer list with no SQL gatherer resets the flag to false; a missing list
                // leaves it as it was.
                isSqlDataGathererConfigured = sqlGathererFound;
            }
            AnalyticsDynamicServiceConfig analyticsDynamicServiceConfig = serviceConfigData.getAnalyticsDynamicServiceConfig();
            if (analyticsDynamicServiceConfig != null)
            {
                analyticsEnabled = analyticsDynamicServiceConfig.getEnabled();
            }
            else if (applicationConfiguration == null && dataGathererConfigs == null)
            {
                if (logger.IsDebugEnabled)
                {
                    logger.Debug("Service config change not received. Bind interceptor setting will not change.");
                }
                // Reached only when the request has no application, gatherer or analytics config,
                // so nothing was changed.
                return;
            }
            bool newFlag = isBindVariablesCapturedForAnalytics();
            // Only the unchanged case is logged; a flag change takes no further action here.
            if (prevFlag == newFlag && logger.IsDebugEnabled)
            {
                logger.Debug($"No change received for sql data gatherer config: {isSqlDataGathererConfigured} and analytics enabled: {analyticsEnabled}. Bind interceptor setting will not change.");
            }
        }

        /// <summary>
        /// Property names other than the two handled here are logged and otherwise ignored, which
        /// matters because applyInitialConfigProperties forwards every key.
        /// </summary>
        public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
        {
            logger.Info($"Applying property {propertyName}, val {newPropertyValue}");
            if ("capture-raw-sql".Equals(propertyName))
            {
                // Unparseable values fall back to false, the value passed as the parse default.
                captureRawSQL = StringOperations.safeParseBoolean(newPropertyValue, false);
            } else if ("analytics-sql-cpm-limit".Equals(propertyName))
            {
                // DEFAULT_CPM_LIMIT_FOR_ANALYTICS (10000) is passed as the fallback for
                // unparseable input.
                int newLimit = StringOperations.safeParseInteger(newPropertyValue, DEFAULT_CPM_LIMIT_FOR_ANALYTICS);
                analyticsSqlCallslimiter.setUpperLimit(newLimit);
            }
        }

        public virtual int getMaxSqlStatementsToCaptureInBatch()
        {
            return maxSqlStatementsToCaptureInBatch;
        }

        public virtual int getMaxSqlStringLengthForBatch()
        {
            return maxSqlStringLengthForBatch;
        }

        public virtual bool isNormalizePreparedStatements()
        {
            return normalizePreparedStatements;
        }

        /// <summary> Setter for property 'maxSqlStatementsToCaptureInBatch'.
        /// 
        /// </summary>
        /// <param name="maxSqlStatementsToCaptureInBatch"> The max SQL statements to capture in batch operation </param>
        [NodeProperty(key = MAX_SQL_STATEMENTS_TO_CAPTURE_IN_BATCH, defaultValue = DEFAULT_MAX_SQL_STATEMENTS_TO_CAPTURE_IN_BATCH, description = "Maximum number of SQL statements to capture in a batch SQL call")]
	      public virtual void setMaxSqlStatementsToCaptureInBatch(int maxSqlStatementsToCaptureInBatch)
      {
            logger.Info($"Setting maxSqlStatementsToCaptureInBatch to {maxSqlStatementsToCaptureInBatch}");
            // Stored as given with no range check; the volatile write makes the new value visible
            // to reader threads.
            this.maxSqlStatementsToCaptureInBatch = maxSqlStatementsToCaptureInBatch;
        }

      /// <summary> Setter for property 'maxSqlStringLengthForBatch'.
      /// 
      /// </summary>
      /// <param name="maxSqlStringLengthForBatch"> The maximum SQL string length possible for batch SQL call </param>
      [NodeProperty(key = MAX_SQL_STRING_LENGTH_FOR_BATCH, defaultValue = DEFAULT_MAX_SQL_STRING_LENGTH_FOR_BATCH, description = "Maximum SQL string length for batch SQL call")]
	  public virtual void setMaxSqlStringLengthForBatch(int maxSqlStringLengthForBatch)
      {
            logger.Info($"Setting maxSqlStringLengthForBatch to {maxSqlStringLengthForBatch}");
            // Stored without validation, so zero or negative lengths are kept as given.
            this.maxSqlStringLengthForBatch = maxSqlStringLengthForBatch;
        }

      /// <summary> Setter for property 'normalizePreparedStatements'.
      /// 
      /// </summary>
      /// <param name="normalizePreparedStatements"> Normalize all the SQL calls as Prepared Statements </param>
      [NodeProperty(key = NORMALIZE_PREPARED_STATEMENTS, defaultValue = DEFAULT_NORMALIZE_PREPARED_STATEMENTS, description = "Whether prepared statements should be normalized")]
	  public virtual void setNormalizePreparedStatements(bool normalizePreparedStatements)
      {
            logger.Info($"Setting normalizePreparedStatements to {normalizePreparedStatements}");
            this.normalizePreparedStatements = normalizePreparedStatements;
        }

      /// <summary>
      /// Forwards each key with the fixed service name "TransactionMonitoringService"; the order
      /// follows the map's key enumeration.
      /// </summary>
      private void applyInitialConfigProperties(ADMap<string, string> configProps)
      {
            foreach (string configPropName in configProps.Keys)
            {
                servicePropertyChanged("TransactionMonitoringService", configPropName, configProps.get(configPropName));
            }
        }

        internal virtual bool isAnalyticsCPMLimitReached()
        {
            // Delegates to the limiter created in the constructor from the registry.
            return analyticsSqlCallslimiter.isLimitReached();
        }

      [NodeProperty(key = RESOLVE_LOCALHOST_DATABASE_HOST_TO_UNIQUE_HOST_NAME, defaultValue = DEFAULT_RESOLVE_LOCALHOST_DATABASE_HOST_TO_UNIQUE_HOST_NAME, description = "Resolve localhost or localhost ip to unique host name")]
      public virtual void setResolveDbHostToUniqueHostName(bool resolveLocalhostDatabaseHostToUniqueHostName)
      {
            logger.Info($"Setting resolveLocalhostDatabaseHostToUniqueHostName to {resolveLocalhostDatabaseHostToUniqueHostName}");
            // Read through isResolveLocahostDatabaseHostToUniqueHostName.
            this.resolveLocalhostDatabaseHostToUniqueHostName = resolveLocalhostDatabaseHostToUniqueHostName;
        }

        public virtual bool isResolveLocahostDatabaseHostToUniqueHostName()
        {
            return resolveLocalhostDatabaseHostToUniqueHostName;
        }

      [NodeProperty(key = JDBC_EXIT_CALL_LRU_CACHE_SIZE, defaultValue = DEFAULT_JDBC_EXIT_CALL_LRU_CACHE_SIZE, description = "JDBC Exit Call LRU Cache Size")]
      public virtual void setJdbcExitCallLruCacheSize(int jdbcLRUCacheSize)
      {
            logger.Info($"Setting jdbcLRUCacheSize to {jdbcLRUCacheSize}");
            // Stored as given; the value is only exposed through getJdbcExitCallLruCacheSize.
            this.jdbcLRUCacheSize = jdbcLRUCacheSize;
        }

      [NodeProperty(key = ENABLE_JDBC_CONNECTION_ERROR_MONITORING, defaultValue = false, description = "Enable error reporting for connection error")]
      public virtual void setEnableConnectionErrorMonitoring(bool enableConnectionErrorMonitoring)
      {
            logger.Info($"Setting enableConnectionErrorMonitoring to {enableConnectionErrorMonitoring}");
            // The write is skipped when the value is already the same.
            if (this.enableConnectionErrorMonitoring != enableConnectionErrorMonitoring)
            {
                this.enableConnectionErrorMonitoring = enableConnectionErrorMonitoring;
            }
        }

        public virtual bool isConnectionErrorMonitoringEnabled()
        {
            return enableConnectionErrorMonitoring;
        }

        public virtual int getJdbcExitCallLruCacheSize()
        {
            return jdbcLRUCacheSize;
        }
    }
}
