/*
 * Resolves host, port and database for a System.Data.OracleClient connection by matching its
 * DataSource, with all whitespace removed, against a single-address TNS descriptor pattern. The
 * match and the derived properties are computed lazily on first use and then cached for the
 * resolver's lifetime. Example:
 * "(DESCRIPTION=(ADDRESS=(PROTOCOL=TCP)(HOST=db1)(PORT=1521))(CONNECT_DATA=(SERVICE_NAME=orcl)))"
 * gives Host "db1", Port "1521" and Database "orcl". A DataSource that does not match becomes the
 * Host as-is, with an empty Port.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using AlviRel.Log;
using com.alvirel.ee.util.csspecific.collections;

namespace AlviRel.Agent.Interceptors.BackendResolvers.ADO
{
    /// <summary>
    /// Resolves the host, port and database name for a System.Data.OracleClient connection.
    /// </summary>
    class OracleClientBackendResolver : AADOdotNETBackendResolver
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.OracleClientBackendResolver");
        static readonly Regex _dataSourceRegex = new Regex(DataSourceStringPattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private readonly DbConnection _dbConnection;

        public OracleClientBackendResolver(IDbConnection connection) : base(connection)
        {
            // A direct cast, so a connection that is not a DbConnection throws here when the
            // resolver is built.
            _dbConnection = (DbConnection)connection;
        }

        protected override string Host => IdentifyingProps["Host"];

        protected override string Port => IdentifyingProps["Port"];
        /// <summary>
        /// Groups: 1 protocol, 2 host, 3 port, 4 service name. A descriptor with more than one
        /// ADDRESS, or with other CONNECT_DATA entries, does not match.
        /// </summary>
        const string DataSourceStringPattern = @"\(DESCRIPTION=\(ADDRESS=\(PROTOCOL=(\w+)\)\(HOST=([^\s\(\)]+)\)\(PORT=(\d+)\)\)\(CONNECT_DATA=\(SERVICE_NAME=([^\(\)]+)\)\)\)";

        Match _dataSourceMatch;
        Match DataSourceMatch => _dataSourceMatch ?? (_dataSourceMatch = _dataSourceRegex.Match(Regex.Replace(_dbConnection.DataSource, "\\s", "")));

        ADHashMap<string, string> _identifyingProps;
        ADHashMap<string, string> IdentifyingProps
        {
            get
            {
                if (_identifyingProps == null)
                {
                    //should only need to process the server once
                    _identifyingProps = new ADHashMap<string, string>();
                    // The cache is filled without locking, so two threads may each build it once;
                    // both results come from the same DataSource and DataSource match.
                    _identifyingProps["Host"] = DataSourceMatch.Success ? DataSourceMatch.Groups[2].Value : _dbConnection.DataSource;
                    _identifyingProps["Port"] = DataSourceMatch.Success ? DataSourceMatch.Groups[3].Value : "";
                    var db = _dbConnection.Database;
                    if (string.IsNullOrEmpty(db))
                    {
                        // The service name fills Database only when the connection itself reports
                        // none.
                        db = DataSourceMatch.Success ? DataSourceMatch.Groups[4].Value : "";
                    }
                    _identifyingProps["Database"] = db;
                }
                return _identifyingProps;
            }
        }

        public override string DatabaseName => IdentifyingProps["Database"];

        public override bool ResolveHostBeforeConnect => false;
    }
}
