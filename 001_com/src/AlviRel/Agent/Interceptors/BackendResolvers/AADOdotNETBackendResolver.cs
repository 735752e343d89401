/*
 * Resolves the backend identity of an ADO.NET database exit call from the IDbConnection it wraps.
 * When the shared discovery configs equal the default ADO.NET config, the backend is keyed and
 * named "host-database". Otherwise identifyBackendHost stores a matched config and cache key on
 * the instance, and generateIdentifyingProperties and generateDisplayName read them back, so it
 * must run first. Host, port and vendor come from the connection string, which is split once and
 * cached per instance, as is the password-stripped string. The configs and the default flag are
 * static, so setting them through any instance changes every resolver.
 */
using System;
using System.Collections.Generic;
using System.Data;
using com.alvirel.ee.agent.appagent;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Agent.Interceptors.BackendResolvers.ADO;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    public class AADOdotNETBackendResolver : AFastBackendResolver
    {
        /// <summary>
        /// Shared by all instances and replaced as a whole by setStaticDiscoveryConfig; volatile so
        /// other threads see the new list.
        /// </summary>
        private static volatile IList<AgentBackendDiscoveryConfig> _discoveryConfigs;
        /// <summary>
        /// Set by identifyBackendHost on the non-default path and read later by the
        /// identifying-property and display-name methods of the same instance.
        /// </summary>
        private AgentBackendDiscoveryConfig _matchedConfig;
        /// <summary>
        /// Key computed alongside the matched config; a non-null value is reused as the display
        /// name.
        /// </summary>
        private string _cacheKey = null;
        private readonly IDbConnection _connection;
        /// <summary>
        /// Filled lazily by ConnectionStringParts and stays null while the connection string is
        /// null.
        /// </summary>
        private string[] _connectionStringParts;
        private string _connectionStringNoPassword;
        #region Ordered option lists
        /// <summary>
        /// Starts true, so before any config is set every resolver takes the simple "host-database"
        /// path.
        /// </summary>
        private static bool _defaultConfigAsIs = true; 

        /// <summary>
        /// Option names in the order passed with OptionPrefix to generateUserFriendlyBackendName
        /// when building a display name.
        /// </summary>
        protected static readonly string[] OrderedOptionList = new[] { "Configuration Name", "Host", "Port", "Database", "Vendor", "ConnectionString" };
        /// <summary>
        /// Sized from OrderedOptionList so each option has a matching prefix slot.
        /// </summary>
        private static readonly string[] OptionPrefix = new string[OrderedOptionList.Length];

        #endregion

        public virtual bool ResolveHostBeforeConnect
        {
            get { return true; }
        }

        protected IDbConnection Connection
        {
            get { return _connection; }
        }

        public AADOdotNETBackendResolver(IDbConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// Delegates to the static setter, so a call on one instance reconfigures all ADO.NET
        /// resolvers.
        /// </summary>
        public override void setDiscoveryConfig(IList<AgentBackendDiscoveryConfig> configs, bool initialize)
        {
            setStaticDiscoveryConfig(configs, initialize);
        }

        public static void setStaticDiscoveryConfig(IList<AgentBackendDiscoveryConfig> discoveryConfigs, bool initialize)
        {
            _discoveryConfigs = discoveryConfigs;
            // Recomputes the flag every time the configs change, so a list equal to the default
            // config switches back to the fast path.
            _defaultConfigAsIs = isDefaultConfigAsIs<AgentBackendDiscoveryConfig>(_discoveryConfigs, AgentBackendDiscoveryConfigDefaults.getDEFAULT_ADODOTNET_CONFIG());
        }

        public override string[] getInputArray()
        {
            // Fresh array with one slot per identifying property of the default ADO.NET config,
            // used as matcher input.
            return new string[AgentBackendDiscoveryConfigDefaults.getDEFAULT_ADODOTNET_CONFIG().getIdProperties().Length];
        }

        public override string getOldFashionedCacheKey(CurrentExitCall exitCall, object invokedObject)
        {
            return null;
        }

        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.ADODOTNET;
        }

        public override void identifyBackendHost(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException,
            object returnValue, IRequestDataStore exitCallTracker, CurrentExitCall exitCall)
         {
            // Default path: for Host "db01" and database "Orders" the key is "db01-Orders"; a null
            // Host gives "-Orders".
            if (_defaultConfigAsIs)
            {
                findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, Host + "-" + DatabaseName);	
                return;	
            }	
            string[] input = getInputArray();	
            // The match must come before the cache key, because the key is derived from the
            // matched config.
            _matchedConfig = getMatchedConfig(_discoveryConfigs, input, exitCall, invokedObject);	
            _cacheKey = getCacheKey(_matchedConfig, input, exitCall, invokedObject);	
            findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, _cacheKey);	
        }

        protected internal override ADMap<string, string> generateIdentifyingProperties(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException,
            object returnValue, CurrentExitCall exitCall)
        {
            if (_defaultConfigAsIs) return GenerateDefaultIdentifyingProperties();
            // Reaching this without a match means identifyBackendHost found none or never ran on
            // this instance.
            if (_matchedConfig == null) throw new InvalidOperationException(" No config matched for ADODOTNET and we are trying to get identifying properties");
            String[] inputToIdentifierClassMatcher = new String[AgentBackendDiscoveryConfigDefaults.getDEFAULT_ADODOTNET_CONFIG().getIdProperties().Length];
            return constructIdentifyingPropertiesMap(inputToIdentifierClassMatcher, _matchedConfig, exitCall, invokedObject);
        }

        protected internal override string generateDisplayName(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException,
            object returnValue, CurrentExitCall exitCall, ADMap<string, string> identifyingProperties, ADMap<string, string> metaData)
        {
            // Non-default order of choice: the cache key if present, else a name built from the
            // properties; with no properties the config name; with no matched config, null.
            if (_defaultConfigAsIs) return GenerateDefaultDisplayNameFromIdentifyingProperties(identifyingProperties);
            string name = null;
            if (_matchedConfig != null)
            {
                if (identifyingProperties != null && !identifyingProperties.isEmpty())
                {
                    if (_cacheKey != null) name = _cacheKey;
                    else name = generateUserFriendlyBackendName(OrderedOptionList, OptionPrefix, identifyingProperties, _matchedConfig);
                }
                else name = _matchedConfig.getName();
            }
            return name;
        }

        protected virtual ADMap<string, string> GenerateDefaultIdentifyingProperties()
        {
            var identifyingProperties = new ADHashMap<string, string>();
            identifyingProperties["Host"] = Host;
            identifyingProperties["Database"] = DatabaseName;
            return identifyingProperties;
        }

        protected virtual string GenerateDefaultDisplayNameFromIdentifyingProperties(ADMap<string, string> identifyingProperties)
        {
            // Mirrors the default cache key, so properties {Host: "db01", Database: "Orders"} give
            // "db01-Orders".
            return identifyingProperties.get("Host") + "-" + identifyingProperties.get("Database");
        }

        public override string getRuntimeValue(BackendIdentityHelper.AgentBackendIdentityOption bio, CurrentExitCall exitCall, object invokedObject)
        {
            if (bio == null) return null;
            string value = null;
            // Both "URL" and "ConnectionString" map to the password-stripped string, so the raw
            // connection string is never returned here.
            if (bio.getName().Equals("URL") || bio.getName().Equals("ConnectionString")) value = ConnectionStringNoPassword;
            else if (bio.getName().Equals("Database")) value = DatabaseName;
            else if (bio.getName().Equals("Host")) value = Host;
            else if (bio.getName().Equals("Port")) value = Port;
            else if (bio.getName().Equals("Vendor")) value = Vendor;
            // Unknown option names and null or empty values both come back as APP_NULL rather than
            // null.
            if (string.IsNullOrEmpty(value)) return APP_NULL;
            return value;
        }
        protected String[] ConnectionStringParts
        {
            get
            {
                // Parsed at most once per instance while the connection string is non-null; a null
                // string is retried on every access.
                if (_connectionStringParts == null && ConnectionString != null)
                {
                    _connectionStringParts = ADOUtils.GetPartsOfConnectionString(ConnectionString);
                }
                return _connectionStringParts;
            }
        }
        protected virtual string ConnectionString
        {
            get 
            { 
                return _connection.ConnectionString;
            }
        }

        protected virtual string ConnectionStringNoPassword
        {
            get
            {
                // Returns the cached value; a null result from GetConnectionStringNoPwd is
                // recomputed on the next call.
                if (_connectionStringNoPassword != null) return _connectionStringNoPassword;
                string conn = ConnectionString;
                _connectionStringNoPassword = ADOUtils.GetConnectionStringNoPwd(conn);
                return _connectionStringNoPassword;
            }
        }
        public virtual string ConnectionStringForSnapshotDetails
        {
            get
            {
                return ConnectionStringNoPassword;
            }
        }

        public virtual string DatabaseName
        {
            get { return _connection.Database; }
        }

        protected virtual string Host
        {
            get
            {
                // Without parts there is no host, which makes the default key start with "-".
                if (ConnectionStringParts == null) return null;
                return ADOUtils.GetHost(Connection, Connection.GetType(), ConnectionStringParts);
            }
        }

        protected virtual string Port
        {
            get
            {
                if (ConnectionStringParts == null) return null;
                return ADOUtils.GetPort(ConnectionStringParts);
            }
        }

        protected virtual string Vendor
        {
            get
            {
                Type connectionType = _connection.GetType();
                string vendorFromFactory = ADOUtils.GetDataProviderType(connectionType);
                // Falls back to the connection type's namespace, e.g. "System.Data.SqlClient" for
                // SqlConnection.
                if (string.IsNullOrEmpty(vendorFromFactory))
                {
                    vendorFromFactory = connectionType.Namespace;
                }
                return vendorFromFactory;
            }
        }
    }
}
