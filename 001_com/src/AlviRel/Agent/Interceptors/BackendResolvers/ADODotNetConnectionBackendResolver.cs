/*
 * Derives a database backend identity for an ADO.NET connection for exit-call tracking: host,
 * port, password-free connection string, database and vendor. Each resolved value is stored in a
 * five-slot array shared through the transaction monitor's backend-data cache, keyed by an ID
 * built from the connection type name and stripped connection string, so resolvers for equal
 * connections reuse earlier lookups. Discovery config is static and shared by every instance. When
 * it matches the ADO.NET default, identity and display name come from ADOUtils helpers. Otherwise
 * identifyBackendHost must first pick a matching config, which the later property and display-name
 * steps depend on.
 */
using AlviRel.Agent.Interceptors.BackendResolvers.ADO;
using AlviRel.Common.Utilities.Injection;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.util;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;
using System;
using System.Collections.Generic;
using System.Data;
using System.Security;
using static com.alvirel.ee.agent.appagent.services.transactionmonitor.backendconfig.BackendIdentityHelper;

namespace AlviRel.Agent.Interceptors.BackendResolvers
{
    public class ADOdotNetConnectionBackendResolver : AADOdotNETBackendResolver
    {
        /// <summary>
        /// Hides the base logger with one bound to the ADOUtils category, so this class logs under
        /// that name.
        /// </summary>
        private new static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("com.alvirel.tm.ADOUtils");


        /// <summary>
        /// Shared by every instance and replaced as a whole by setStaticDiscoveryConfig; volatile
        /// so other threads see the new list reference without locking.
        /// </summary>
        private static volatile IList<AgentBackendDiscoveryConfig> discoveryConfig = null;
        /// <summary>
        /// True when the installed config equals the ADO.NET default; chooses between the ADOUtils
        /// path and the matched-config path in every identify and generate method.
        /// </summary>
        private static bool defaultConfigAsIs = true;

        /// <summary>
        /// One prefix slot per entry of OrderedOptionList, passed to
        /// generateUserFriendlyBackendName when building custom display names.
        /// </summary>
        private static readonly String[] optionPrefix = new String[OrderedOptionList.Length];

        /// <summary>
        /// Set by identifyBackendHost in custom-config mode; generateIdentifyingProperties throws
        /// if it is still null there, so that call must come first.
        /// </summary>
        private AgentBackendDiscoveryConfig matchedConfig;
        private String cacheKey;

        // Local Cache for Connection String
        private static ADConcurrentHashMap<String, String> connectionstringcache = new ADConcurrentHashMap<String, String>();

        // Cache the Connection data
        protected internal string[] backendata;

        protected IDbConnection connection;

        public ADOdotNetConnectionBackendResolver(IDbConnection connection) : base(connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Delegates to the static setter, so a config set through any instance changes behaviour
        /// for all of them; the initialize flag is not used.
        /// </summary>
        public override void setDiscoveryConfig(IList<AgentBackendDiscoveryConfig> discoveryConfigs, bool initialize)
        {
            setStaticDiscoveryConfig(discoveryConfigs, initialize);
        }

        public static void setStaticDiscoveryConfig(IList<AgentBackendDiscoveryConfig> discoveryConfigs, bool initialize)
        {
            discoveryConfig = discoveryConfigs;
            // Compares against the default ADO.NET config; a match switches every instance to the
            // simpler default path.
            defaultConfigAsIs = isDefaultConfigAsIs(discoveryConfig, AgentBackendDiscoveryConfigDefaults.getDEFAULT_ADODOTNET_CONFIG());
            if (defaultConfigAsIs)
            {
                if (Log.IsInfoEnabled)
                {
                        Log.Info("ADO.NET default config will be used");
                }
            }
        }

        ///**
        // * Supported values for bio name are "Host", "Port", "URL" / "ConnectionString", "Database" and "Vendor"
        // */
        public override String getRuntimeValue(AgentBackendIdentityOption bio, CurrentExitCall exitCall, Object invokedObject)
        {
            if (bio == null)
            {
                return null;
            }
            // Slot layout is 0 Host, 1 Port, 2 URL/ConnectionString, 3 Database, 4 Vendor; the
            // array is filled lazily, one slot per requested option.
            if(this.backendata == null)
            {
                CreateBackendcache();
            }
            String value = null;
            Type connectionType = connection.GetType();
            // Parsed on every call, even when the requested slot is already cached and the parts
            // go unused.
            var parts = connection.ConnectionString.GetPartsOfConnectionString();

            var id = 0;
            if(bio.getName().Equals("URL") || bio.getName().Equals("ConnectionString"))
            {
                id = 2;
                // A stored APP_NULL is non-null, so a lookup that once failed is not retried; only
                // a never-filled slot triggers a fresh lookup.
                if ((value = backendata[2]) == null)
                {
                    value = this.setBackenddata(id, this.GetConnectionString(connection, connectionType));
                }
            }
            else if (bio.getName().Equals("Database"))
            {
                id = 3;
                if ((value = backendata[3]) == null)
                {
                    value = this.setBackenddata(id, connection.ConnectionString.GetDatabase(parts));
                }
            }
            else if (bio.getName().Equals("Host"))
            {
                id = 0;
                if ((value = backendata[0]) == null)
                {

                    value = setBackenddata(id, this.connection.GetHost(connectionType, parts));
                }
            }
            else if (bio.getName().Equals("Port"))
            {
                id = 1;
                // Port comes only from the parsed connection string parts, with no reflection on
                // the connection object.
                value = value = backendata[1];
                if (value == null)
                {
                    value = setBackenddata(id, ADOUtils.GetPort(parts));
                }
            }
            else if (bio.getName().Equals("Vendor"))
            {
                value = value = backendata[4];
                {
                    if (value == null)
                    {
                        // Falls back to the connection type's namespace when no provider type is
                        // known, so a Vendor value is still produced.
                        value = connectionType.GetDataProviderType();
                        if (String.IsNullOrEmpty(value))
                        {
                            value = connectionType.Namespace;
                        }
                        value = setBackenddata(4, value);
                    }
                }
            }
            // Unresolved values and option names outside the five handled here all come back as
            // APP_NULL rather than null; only a null option returns null.
            if (String.IsNullOrEmpty(value))
            {
                return APP_NULL;
            }
            return value;
        }

        /// <summary>
        /// Retrived the cahed backend data using its id.
        /// </summary>
        /// <param name="id"> the connection Id</param>
        /// <returns>the cached data or null if the backend data is not found in the cache.</returns>
        protected internal virtual string[] getCachedBackendData(string id)
        {
            // Without an active transaction monitor there is no shared cache, so null makes
            // CreateBackendcache build a new array.
            TransactionMonitor tm = TransactionMonitoringService.getTransactionMonitor();
            if(tm !=null)
            {
                return tm.getBackendDataCache().getIdVsBackendData().get(id);
            }
            return null;
        }

        /**
         *  Inserts the backendData in the cache.
         * @param id The connection Id
         * @param backendData The ADONET backend data derived for this connection.
         */
        protected internal virtual void putCachedBackendData(string id, string[] backendData)
        {
            TransactionMonitor tm = TransactionMonitoringService.getTransactionMonitor();
            if (tm != null)
            {
                // Keyed by the resolver ID, so every resolver whose connection has the same type
                // and stripped connection string shares this entry.
                tm.getBackendDataCache().getIdVsBackendData().put(id, backendData);
            }
        }

        /// <summary>
        /// Creates inital cache for the backends. If the backend data is already cached, it gets the 
        /// data from the cahce. Otherwise, data is created and cached
        /// </summary>
        private void CreateBackendcache()
        {

            // Reusing the cached array lets this resolver start with slots already filled by
            // earlier resolvers for the same connection.
            String id = getID();
            //if ID is not found, returning identifying properties as null
            if (id == null || id.Length == 0)
            {
                return;
            }
            //Get Data for the ID and check if it is cached
            backendata = getCachedBackendData(id);
            if(backendata == null)
            {
                // The connection object is not cached. So, we create the backend data for the connection.
                backendata = getInputArray();
                this.putCachedBackendData(id, backendata);
            }
        }

        /// <summary>
        /// Sets the backend data to the given value and stores the values in the cache.
        /// </summary>
        private string setBackenddata(int bioid, string value)
        {
            // A null result is stored as APP_NULL, marking the slot as tried. For example, a Port
            // lookup returning null stores APP_NULL, and later calls return it without parsing
            // again.
            backendata[bioid] = value == null? APP_NULL: value;
            // Re-put after every write so the cache holds the array with the new slot filled.
            putCachedBackendData(getID(), backendata);
            return backendata[bioid];
        }

        public override string[] getInputArray()
        {
            // Sized from the default ADO.NET config's identifying properties even when a custom
            // config is in use.
            return new string[AgentBackendDiscoveryConfigDefaults.getDEFAULT_ADODOTNET_CONFIG().getIdProperties().Length];
        }

        public override void identifyBackendHost(object invokedObject, string className, string methodName, object[] paramValues, Exception thrownException, object returnValue, IRequestDataStore exitCallTracker, CurrentExitCall exitCall)
        {
            if (defaultConfigAsIs)
            {
                // In default mode the connection ID itself is the cache key passed to
                // findBackendInfo.
                findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, ID);
            }
            else
            {
                String[] input = getInputArray();
                // Custom mode: the matched config and its cache key are kept in fields because the
                // identifying-properties and display-name methods read them afterwards.
                matchedConfig = getMatchedConfig(discoveryConfig, input, exitCall, invokedObject);
                cacheKey = getCacheKey(matchedConfig, input, exitCall, invokedObject);
                findBackendInfo(invokedObject, className, methodName, paramValues, thrownException, returnValue, exitCall, cacheKey);
            }
        }
        ///**
        // * @return ADO.NET
        // */
        protected internal override TransactionExitPointType? getExitPointType()
        {
            return TransactionExitPointType.ADODOTNET;
        }

        private string GetConnectionString(IDbConnection connection, Type connectionType)
        {
           
            // The password-stripped form is used for both the URL slot and the resolver ID.
            return connection.GetConnectionStringNoPwd(connectionType);
        }

        private string ID
        {
            get
            {
                // Computed once per instance and kept in _id, so later changes to the connection
                // string do not change the ID.
                if (string.IsNullOrEmpty(_id))
                {
                    Type connectionType = connection.GetType();
                    var sb = new System.Text.StringBuilder();


                    string connectionstring = connection.GetConnectionString(connectionType);
                    string cstring;
                    if (connectionstring == null)
                    {
                        // With no connection string, the object's hash code stands in, so the ID
                        // identifies only this connection object and its cache entry is not shared
                        // with other connections.
                        cstring = String.Format("{0}", connection.GetHashCode());
                        // The static flag logs the first null connection string at Debug and every
                        // later one at Trace, across all instances.
                        AlviRel.Log.LogLevel cslogLevel = _reportedNullConnectionString ? AlviRel.Log.LogLevel.Trace : AlviRel.Log.LogLevel.Debug;
                        if (Log.IsEnabled(cslogLevel))
                        {
                           Log.Log(cslogLevel, $"A Data Connection of type:{connectionType.Name} was found to a have a null Connection String");
                        }
                        _reportedNullConnectionString = true;
                    }
                    else if (string.IsNullOrEmpty(cstring = connectionstringcache.get(connectionstring)))
                    {
                        cstring = GetConnectionString(connection, connectionType);
                        connectionstringcache.putIfAbsent(connectionstring, cstring);
                    }
                    // Type name followed by the stripped string; for example type name
                    // "SqlConnection" with stripped "Server=a;Database=b" gives
                    // "SqlConnectionServer=a;Database=b".
                    _id =  sb.Append(connectionType.Name).Append(cstring).ToString();
                }
                return _id;
            }
        }

        private static bool _reportedNullConnectionString = false;

        private string getID()
        {
            return ID;
        }

        private string _id;

        public override string ConnectionStringForSnapshotDetails
        {
            get
            {
                var nvPairs = new NameValuePair[] { new NameValuePair("use-entire-string", "true") };

                // getRuntimeValue reads only the option's name, so this returns the cached slot-2
                // password-free connection string, or APP_NULL.
                var bio = BackendIdentityHelper.createAgentBackendIdentityOption(new BackendIdentityOption("URL", nvPairs, null));

                return this.getRuntimeValue(bio, null, null);
            }
        }

        protected internal override ADMap<String, String> generateIdentifyingProperties(Object invokedObject, String className, String methodName, Object[] paramValues, Exception thrownException,
                                                                                           Object returnValue, CurrentExitCall exitCall)
        {
            ADMap<String, String> identifyingProperties = new ADHashMap<String, String>();
            if (defaultConfigAsIs)
            {
                if (connection == null)
                {
                    return null;
                }
                // Default mode takes the properties directly from the connection through the
                // ADOUtils extension; a null connection gives a null map.
                return connection.generateIdentifyingProperties(connection.GetType());                
            }
            else
            {
                if (matchedConfig != null)
                {
                    // Built from a fresh array sized like the default config, filled according to
                    // the config matched in identifyBackendHost.
                    identifyingProperties = constructIdentifyingPropertiesMap(new String[AgentBackendDiscoveryConfigDefaults.getDEFAULT_ADODOTNET_CONFIG().getIdProperties().Length], matchedConfig, exitCall, invokedObject);
                }
                else
                {
                    throw new InvalidOperationException(" No config matched for ADODOTNET and we are trying to get identifying properties");
                }
            }
            return identifyingProperties;
        }

        protected internal override String generateDisplayName(Object invokedObject, String className, String methodName, Object[] paramValues, Exception thrownException,
                                                                Object returnValue, CurrentExitCall exitCall, ADMap<String, String> identifyingProperties, ADMap<String, String> metaData)
        {
            if (defaultConfigAsIs)
            {
                // Default mode derives the name purely from the identifying properties map.
                return ADOUtils.GetDisplayName(identifyingProperties);
            }
            else
            {
                String displayName = null;
                if (matchedConfig != null)
                {
                    if(identifyingProperties!= null && !identifyingProperties.isEmpty())
                    {
                        // A non-empty property map gives a name from the option order and
                        // prefixes; an empty or null map falls back to the config's name, and no
                        // matched config yields null.
                        displayName = generateUserFriendlyBackendName(OrderedOptionList, optionPrefix, identifyingProperties, matchedConfig);
                    }
                    else
                    {
                        displayName = matchedConfig.getName();
                    }
                }
                return displayName;
            }
        }
    }
}
