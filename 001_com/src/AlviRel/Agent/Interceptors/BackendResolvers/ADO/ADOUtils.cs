/*
 * Maps ADO.NET connection types to provider-specific backend resolvers and pulls identifying
 * details out of connection strings. It splits a connection string on semicolons and searches the
 * pieces for known host and database keys. When no host is found, it assigns a stable "Unknown<n>"
 * name to each distinct password-masked connection string. For SqlClient connections it reads the
 * user's connection string through cached reflection delegates, falling back to the public
 * property. It also fills snapshot exit-call details for connection opens and for commands. Static
 * caches and failure flags are shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using AlviRel.Agent.Interceptors.BackendResolvers.ADO;
using AlviRel.Common.Utilities.Injection;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;
using AlviRel.Utils.Collections;
using Func = System.Func<object, object>;

namespace AlviRel.Agent.Interceptors.BackendResolvers.ADO
{
    internal static class ADOUtils
    {

        static ADOUtils()
        {
            // Keys are stored lower-cased because GetDataProviderType lower-cases the type's full
            // name before the lookup; sql_type_conn is the one mixed-case constant, so the ToLower
            // matters most here.
            mapTypeToDbType[sql_type_conn.ToLower()] = sql_client;
            mapTypeToDbType[oracle_type_conn.ToLower()] = oracle_client;
            mapTypeToDbType[odbc_type_conn.ToLower()] = odbc_client;
            mapTypeToDbType[oledb_type_conn.ToLower()] = oledb_client;
            mapTypeToDbType[mysql_type_conn.ToLower()] = mysql_client;
            mapTypeToDbType[sqlce_type_conn.ToLower()] = sqlce_client;
            mapTypeToDbType[oracle_by_oracle_type_conn.ToLower()] = odp_dot_net_client;
            mapTypeToDbType[managed_oracle_by_oracle_type_conn.ToLower()] = odp_dot_net_client;
        }

        public static AADOdotNETBackendResolver CreateBackendResolver(IDbConnection connection)
        {
            // When UseNewResolvers is false, every connection gets the generic
            // ADOdotNetConnectionBackendResolver.
            if (ADOUtils.UseNewResolvers)
            {
                // A type with no entry in the map yields null and falls to the default case, as do
                // the mapped OLeDb and SQLCompact providers, which have no case of their own.
                switch (GetDataProviderType(connection.GetType()))
                {
                    case odp_dot_net_client:
                        return new ODPdotNetBackendResolver(connection);
                    case mysql_client:
                        return new MySqlBackendResolver(connection);
                    case sql_client:
                        // The as-cast yields null if the connection is not a DbConnection, and
                        // that null goes to the resolver. The SqlServerDatasourceParsing setting
                        // is read at the moment the resolver is built.
                        return new SqlBackendResolver(connection as DbConnection,SqlServerDatasourceParsing);
                    case odbc_client:
                        return new CommonDbConnectionBackendResolver(connection);
                    case oracle_client:
                        return new OracleClientBackendResolver(connection);
                    default:
                        return new ADOdotNetConnectionBackendResolver(connection);
                }
            }

            return new ADOdotNetConnectionBackendResolver(connection);
        }

        public static string GetDataProviderType(this Type connectionType)
        {
            // A type name that differs from a map key only in case still matches, because the name
            // is lower-cased before the lookup.
            string typeName = connectionType.FullName;
            typeName = typeName.ToLower();
            string ret;
            mapTypeToDbType.TryGetValue(typeName, out ret);

            return ret;
        }

        public static string GetHostName(ADMap<string, string> props)
        {
            return props.get("Host");
        }

        public static string GetDBName(ADMap<string, string> props)
        {
            return props.get("Database");
        }

        public static string GetDisplayName(ADMap<string, string> props)
        {
            string host = ADOUtils.GetHostName(props);
            string db = ADOUtils.GetDBName(props);

            // Example: Host "srv1" and Database "sales" give "srv1-sales"; a host alone gives
            // "srv1", a database alone gives "sales", and neither gives "Unknown".
            if (!string.IsNullOrEmpty(host) && !string.IsNullOrEmpty(db))
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(host).Append(dash).Append(db);
                return builder.ToString();
            }

            if (!string.IsNullOrEmpty(host))
            {
                return host;
            }

            if (!string.IsNullOrEmpty(db))
            {
                return db;
            }

            return Unknown;
        }

        public static string GetHost(this IDbConnection connection, Type connectionType, string[] parts)
        {
            string host = null;

            // this should not ever happen, connection should be there
            if (connection == null || connection.ConnectionString == null)
            {
                return Unknown;
            }

            // first try to find the data source in the connection string
            string dataSource = GetDataSource(connection.ConnectionString, parts);
            // The data source from the connection string wins; the reflected field is read only
            // when the string has none. If both fail, the result is null rather than "Unknown".
            if (!string.IsNullOrEmpty(dataSource))
            {
                host = dataSource;
            }
            else if (connectionType.FullName == oracle_by_oracle_type_conn)
            {
                //get m_hostName from OracleConnection
                FieldInfo hostFeildInfo = connectionType.GetField("m_hostName", BindingFlags.Instance | BindingFlags.NonPublic);
                // The private field may not exist on a given provider build, so a missing field is
                // skipped and leaves host null.
                if (hostFeildInfo != null)
                {
                    string hostName = hostFeildInfo.GetValue(connection) as string;
                    if (!string.IsNullOrEmpty(hostName))
                    {
                        host = hostName;
                    }
                }
            }

            return host;
        }

        public static string GetPort(string[] parts)
        {
            return GetValue("Port", parts);
        }

        public static ADMap<string, string> generateIdentifyingProperties(this IDbConnection connection, Type connectionType)
        {
            ADHashMap<string, string> identifyingProperties = new ADHashMap<string, string>();

            // this should not ever happen
            if (connection == null || connection.ConnectionString == null)
            {
                identifyingProperties["Host"] = Unknown;
                return identifyingProperties;
            }

            // first try to find the data source in the connection string
            var parts = GetPartsOfConnectionString(connection.ConnectionString);
            // The same parts array is passed to every lookup. GetValue trims its entries in place,
            // so later lookups see trimmed parts.
            string dataSource = GetDataSource(connection.ConnectionString, parts);
            if (!string.IsNullOrEmpty(dataSource))
            {
                identifyingProperties["Host"] = dataSource;

                // The database name is only looked up when a data source was found; the
                // reflected-host branch records no database.
                string db = GetDatabase(connection.ConnectionString, parts);
                if (!string.IsNullOrEmpty(db))
                {
                    identifyingProperties["Database"] = db;
                }
            }
            else if (connectionType.FullName == oracle_by_oracle_type_conn)
            {
                //get m_hostName from OracleConnection
                FieldInfo hostFeildInfo = connectionType.GetField("m_hostName", BindingFlags.Instance | BindingFlags.NonPublic);
                if (hostFeildInfo != null)
                {
                    string hostName = hostFeildInfo.GetValue(connection) as string;
                    if (!string.IsNullOrEmpty(hostName))
                    {
                        identifyingProperties["Host"] = hostName;
                    }
                }
            }

            // if we didn't manage to find Data Source in connection string (that should be always there)
            // then we have a problem and identify this backend using connection string hash
            if (!identifyingProperties.containsKey("Host") || string.IsNullOrEmpty(identifyingProperties["Host"]))
            {
                // Masking the password first keeps secrets out of the unknown-name map, the
                // properties and the warning log.
                string connectionString = GetConnectionStringNoPwd(connection.ConnectionString);
                lock (ADOUtils.UnknownMapSyncRoot)
                {
                    // Example: the first distinct unmatched string gets "Unknown0" and the next
                    // "Unknown1"; a repeated string keeps its first key because putIfAbsent
                    // ignores the new one. The lock keeps the size read and the insert together,
                    // so two new strings cannot get the same number.
                    string key = Unknown + unknownMap.size();
                    unknownMap.putIfAbsent(connectionString, key);
                }
                // The lookup happens after the lock, which is safe because entries are never
                // removed or overwritten once present.
                identifyingProperties.Add("ADO.NET backend name", unknownMap.get(connectionString));
                identifyingProperties.Add("ADO.NET connection string", connectionString);
                identifyingProperties["Host"] = unknownMap.get(connectionString);
                Log.Warn("ADO.NET backend: " + identifyingProperties["Host"] + " is using incompatible connection string: " + connectionString);
            }

            return identifyingProperties;
        }

        public static string[] GetPartsOfConnectionString(this string connection_string)
        {
            if (string.IsNullOrEmpty(connection_string))
            {
                return EmptyStringArray;
            }
            // Pieces keep their surrounding whitespace, and a trailing ';' leaves an empty last
            // piece; GetValue trims the pieces and tolerates such entries.
            return connection_string.Split(new char[] { ';' });
        }

        public static string GetDataSource(string connection_string, string[] parts)
        {
            // Keys are tried in array order and the first non-empty value wins, so "Data Source"
            // beats "Server", and so on.
            foreach (string dataSourceName in possibleDataSourceNames)
            {
                //lookup common data base keys
                string host = GetValue(dataSourceName, parts);
                if (!string.IsNullOrEmpty(host))
                {
                    return host;
                }
            }

            // The connection string is logged with password pairs stripped by the shared regex.
            Log.Trace($"Can't get data source from connection string: {(connection_string == null ? null : regex.Replace(connection_string, string.Empty))}");
            return null;
        }

        public static string GetDatabase(this string connection_string, string[] parts)
        {

            foreach (string dbName in possibleDatabaseNames)
            {
                //lookup common data base keys
                string db = GetValue(dbName, parts);
                if (!string.IsNullOrEmpty(db))
                {
                    return db;
                }
            }
            Log.Trace($"Can't get data db from connection string: {(connection_string == null ? null : regex.Replace(connection_string, string.Empty))}");
            return null;
        }

        public static string GetValue(string key, string[] key_values)
        {
            string result = null;
            //Parts may contain whitespace, but keys we want to lookup do not
            for (int i = 0; i < key_values.Length; i++)
            {
                // Writes the trimmed strings back into the caller's array, so the split pieces are
                // changed for every later lookup.
                key_values[i] = key_values[i].Trim();
            }

            // Matching is a case-insensitive prefix test on the whole piece, so "data source=x"
            // matches the key "Data Source". Only the first matching piece in array order is used.
            result = Array.Find<string>(key_values, element => element.ToLower().StartsWith(key.ToLower()));

            if (!string.IsNullOrEmpty(result))
            {
                // A value is returned only when the piece splits into exactly two halves. A piece
                // such as "Host=a=b", or one with no '=', gives null. The value is not trimmed
                // after the '='.
                string[] outValue = result.Split('=');
                if (outValue.Length == 2)
                {
                    return outValue[1];
                }
            }

            return null;
        }

        /// <summary>
        /// Returns "Unknown" for a null connection or an empty connection string. Otherwise, for
        /// SqlClient, it tries to return the string the user supplied, read from private fields.
        /// </summary>
        public static string GetConnectionString(this IDbConnection connection, Type connectionType)
        {
            bool isSqlClient = false;
            if (connection == null || string.IsNullOrEmpty(connection.ConnectionString))
            {
                return Unknown;
            }

            // Remembers the SqlClient connection type the first time it is seen; later calls
            // compare Type references instead of comparing full-name strings.
            if (typeSqlClientConnection == null)
            {
                isSqlClient = connectionType.FullName == sql_type_conn;
                if (isSqlClient)
                {
                    typeSqlClientConnection = connectionType;
                }
            }
            else
            {
                isSqlClient = connectionType == typeSqlClientConnection;
            }
            // Once sqlclientDelegateFailing is set, the flag is never cleared here, so every later
            // SqlClient call takes the plain ConnectionString path.
            if (!isSqlClient || sqlclientDelegateFailing)
            {
                return connection.ConnectionString;
            }

            // fastest way is to directly access SqlConnection private members and reconstruct connection string from there
            // works only once for SqlClient since all connections are of same type
            if (getHandlerUserConnectionOptions == null)
            {
                // The two getter delegates are built at most once for the process, under the lock.
                // A second thread that was waiting finds the work done or the failure flag set,
                // and rebuilds neither.
                lock (SyncRoot)
                {
                    try
                    {
                        FieldInfo fiUserConnOptions = null;
                        FieldInfo fiUsrConnectionString = null;

                        fiUserConnOptions = connectionType.GetField("_userConnectionOptions", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (fiUserConnOptions != null)
                        {
                            fiUsrConnectionString = fiUserConnOptions.FieldType.GetField("_usersConnectionString", BindingFlags.NonPublic | BindingFlags.Instance);
                        }

                        // Both private fields must be present: the options object and the string
                        // field on its type. Otherwise the fast path is disabled for good.
                        if (fiUserConnOptions == null || fiUsrConnectionString == null)
                        {
                            sqlclientDelegateFailing = true;
                        }
                        else
                        {

                            getHandlerUserConnectionOptions = DynamicMethodUtils.CreateGetterDelegate<object, object>(fiUserConnOptions);
                            getHandlerUsersConnectionString = DynamicMethodUtils.CreateGetterDelegate<object, object>(fiUsrConnectionString);

                            if (getHandlerUserConnectionOptions == null || getHandlerUsersConnectionString == null)
                            {
                                sqlclientDelegateFailing = true;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        sqlclientDelegateFailing = true;
                        Log.Warn("Failed to optimize System.Data.SqlClient.SqlConnection exception: " + e);
                    }
                }
            }

            // didn't manage using direct members :( fall back to the connection's own connection string
            if (sqlclientDelegateFailing)
            {
                return connection.ConnectionString;
            }

            // Two chained getters: the options object read from the connection, then the user's
            // string read from that object. A null at either step disables the fast path for all
            // later calls.
            object da = getHandlerUserConnectionOptions(connection);
            if (da != null)
            {
                object result = getHandlerUsersConnectionString(da);

                if (result != null)
                {
                    return result as string;
                }
            }

            sqlclientDelegateFailing = true;
            return connection.ConnectionString;
        }

        //avoid creating multiple objects each with the same string.
        private static string ToLower(string source)
        {
            // Caches one lower-cased string per distinct source string, so repeated calls return
            // the same instance. The cache is never trimmed.
            string result = toLowerMap.get(source);
            if (result == null)
            {
                result = source.ToLower();
                toLowerMap.putIfAbsent(source, result);
            }

            return result;
        }
        public static string GetConnectionStringNoPwd(this IDbConnection connection, Type connectionType)
        {
            // The connection string is lower-cased before masking, so the returned text is
            // entirely lower case.
            return GetConnectionStringNoPwd(ToLower(GetConnectionString(connection, connectionType)));
        }

        /// <summary>
        /// Returns an empty string for null or empty input.
        /// </summary>
        public static string GetConnectionStringNoPwd(string connString)
        {
            if (string.IsNullOrEmpty(connString))
            {
                return string.Empty;
            }

            string connectionString = connString;

            System.Data.Common.DbConnectionStringBuilder stringBuilder = new System.Data.Common.DbConnectionStringBuilder();
            stringBuilder.ConnectionString = connectionString;
            bool foundPasswordInKey = false;
            // DbConnectionStringBuilder looks keys up without regard to case, so "PWD" or
            // "password" match too. An unparsable string makes the ConnectionString setter throw,
            // and the exception reaches the caller.
            foreach (var key in passwordKeys)
            {
                object connStringPwd = string.Empty;
                if (stringBuilder.TryGetValue(key, out connStringPwd) && connStringPwd != null && connStringPwd.ToString().Length > 0)
                {
                    // Every occurrence of the password value in the string is replaced, including
                    // any outside the password pair. Example: "User=a;Pwd=secret" becomes
                    // "User=a;Pwd=***".
                    connectionString = connectionString.Replace(connStringPwd.ToString(), ADOUtils.passwordMask);
                    foundPasswordInKey = true;
                }
            }
            if (!foundPasswordInKey)
            {
                // if we didn't find any pwd.. we will hunt it down!!
                // Found password or pwd keyword, remove it together with its value.
                connectionString = regex.Replace(connectionString, string.Empty);
                // if connection string ended with ';' remove it
                if (connectionString.EndsWith(";"))
                {
                    // Only one trailing ';' is removed.
                    connectionString = connectionString.Remove(connectionString.Length - 1);
                }
            }
            return connectionString;
        }

        public static void AddConnectionOpenBackendCallDetailsForSnapshot(AADOdotNETBackendResolver resolver, SnapshotExitCall exitCallDetail)
        {
            //name = Query Type,   value= Connection open
            NameValuePair[] queryDetails = new NameValuePair[1] { new NameValuePair("Query Type", "Connection Open") };
            // The detail string comes from the resolver's snapshot connection string; the single
            // property marks the call as a connection open.
            exitCallDetail.setDetailString(resolver.ConnectionStringForSnapshotDetails);
            exitCallDetail.setProperties(queryDetails);

        }

        public static void AddQueryBackendCallDetailsForSnapshot(IDbCommand command, SnapshotExitCall exitCallDetail)
        {
            // Both property values are first set to "Query" and "String", so these defaults remain
            // if anything in the try block throws.
            ADOdotNETCommandReflector commandReflector = new ADOdotNETCommandReflector(command);

            StringBuilder name = new StringBuilder();
            name.Append(commandReflector.Command);

            NameValuePair[] queryDetails = { new NameValuePair("Query Type", "Query"), new NameValuePair("Statement Type", "String") };

            try
            {
                bool isQueryString = commandReflector.IsQueryString;
                // Bind parameters are appended only for commands that are not plain query strings,
                // and only when the JDBC configuration enables capturing them.
                if (!isQueryString && LifeCycleManager.getInjector().getJDBCConfiguration().areBindVariablesCaptured())
                {
                    name.Append(Parameters).Append(commandReflector.Parameters);
                }

                if (commandReflector.IsStoredProcedure)
                {
                    queryDetails[0].setValue(StoredProcedure);
                }
                else
                {
                    queryDetails[0].setValue(SQLNormalizer.cheapSQLTypeFind(commandReflector.Command));
                }
                queryDetails[1].setValue(isQueryString ? "String" : "Prepared Statement");
            }
            catch (Exception e)
            {
                // Only the first failure is logged as a warning; later failures go to trace, so a
                // repeating error does not flood the log.
                if (!_addBackendCallDetailsFailed)
                {
                    Log.Warn(e, "Adding backend call details in snapshot failed for ADO.NET command.");
                    _addBackendCallDetailsFailed = true;
                }
                else
                {
                    Log.Trace(e, "Adding backend call details in snapshot failed for ADO.NET command.");
                }

            }
            exitCallDetail.setDetailString(name.ToString());
            exitCallDetail.setProperties(queryDetails);
        }


        public static bool SqlServerDatasourceParsing { get; set; }
        /// <summary>
        /// A public mutable field, read on every CreateBackendResolver call.
        /// </summary>
        public static bool UseNewResolvers = true;
        private static readonly object SyncRoot = new Object();
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ADOUtils");
        /// <summary>
        /// Filled once by the static constructor, then only read, which lets concurrent lookups
        /// share it.
        /// </summary>
        private static readonly Dictionary<string, string> mapTypeToDbType = new Dictionary<string, string>();
        private const string sql_client = "SqlClient";
        private const string oracle_client = "OracleClient";
        private const string odbc_client = "Odbc";
        private const string oledb_client = "OLeDb";
        private const string mysql_client = "MySql";
        private const string sqlce_client = "SQLCompact";
        private const string odp_dot_net_client = "ODP.NET";
        private const string sql_type_conn = "System.Data.SqlClient.SqlConnection"; //SqlClient
        private const string oracle_type_conn = "system.data.oracleclient.oracleconnection";
        private const string odbc_type_conn = "system.data.odbc.odbcconnection";
        private const string oledb_type_conn = "system.data.oledb.oledbconnection";
        private const string mysql_type_conn = "mysql.data.mysqlclient.mysqlconnection";
        private const string sqlce_type_conn = "system.data.sqlserverce.sqlceconnection";
        private const string oracle_by_oracle_type_conn = "oracle.dataaccess.client.oracleconnection";
        private const string managed_oracle_by_oracle_type_conn = "oracle.manageddataaccess.client.oracleconnection";
        private const string dash = "-";
        private const string Unknown = "Unknown";
        private static readonly string[] EmptyStringArray = new string[0];

        /// <summary>
        /// Order matters: GetDataSource returns the value of the first key that matches.
        /// </summary>
        private static string[] possibleDataSourceNames = new string[]{"Data Source", "Server", "Address", "Addr", "Network Address"
                                                        , "Host", "DataSource", "NA"};
        private static string[] possibleDatabaseNames = new string[]{"Database", "Initial Catalog", "DB"};
        /// <summary>
        /// Never cleared, so each "Unknown&lt;n&gt;" name stays bound to its masked connection
        /// string for the life of the process.
        /// </summary>
        private static readonly ConcurrentHashMap<string, string> unknownMap = new ConcurrentHashMap<string, string>();
        private static readonly object UnknownMapSyncRoot = new object();

        // cached delegates, used to access SqlConnection, SqlConnectionString, UserConnectionOptions values directly
        // from SqlClient provider
        private static bool sqlclientDelegateFailing = false;
        /// <summary>
        /// Built once by GetConnectionString under SyncRoot; null until then or when the fast path
        /// has failed.
        /// </summary>
        private static Func getHandlerUserConnectionOptions;
        private static Func getHandlerUsersConnectionString;
        private static Type typeSqlClientConnection;
        /// <summary>
        /// Case-insensitive. Matches "password=" or "pwd=" and the shorter spellings between them,
        /// up to the next ';'; the sweep also removes that ';' and one following whitespace
        /// character. Used both to strip passwords from trace output and as the masking fallback.
        /// </summary>
        private static Regex regex = new Regex("pa?s?s?wo?r?d=[^;]*;?\\s?", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Grows by one entry for each distinct string passed to ToLower.
        /// </summary>
        private static ConcurrentHashMap<string, string> toLowerMap = new ConcurrentHashMap<string, string>();
        static readonly string[] passwordKeys = { "Password", "Pwd" };
        private const string passwordMask = "***";
        private const string Parameters = "    Parameters: ";
        private const string StoredProcedure = "Stored Procedure";
        private static bool _addBackendCallDetailsFailed = false;
    }
}
