/*
 * Identifies a MySQL backend by reading the host, the port and an original connection string from
 * the connection's Settings object through shared SafeGetter lookups. The original connection
 * string is used when present, and the connection's own ConnectionString is used otherwise.
 */
using System.Data;
using AlviRel.Common.Utilities.Delegates;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.BackendResolvers.ADO
{
    internal class MySqlBackendResolver : AADOdotNETBackendResolver
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.MySqlBackendResolver");
        /// <summary>
        /// These getters are static, so every resolver instance shares them and each passes in its
        /// own Connection.
        /// </summary>
        private static SafeGetter<string, IDbConnection> _getHost = new SafeGetter<string, IDbConnection>("Settings", "Server");
        private static SafeGetter<uint, IDbConnection> _getPort = new SafeGetter<uint, IDbConnection>("Settings", "Port");
        private static SafeGetter<string, IDbConnection> _getOriginalConnectionString = new SafeGetter<string, IDbConnection>("Settings", "originalConnectionString");

        public override bool ResolveHostBeforeConnect
        {
            get { return false; }
        }

        public MySqlBackendResolver(IDbConnection connection) : base(connection)
        {
        }

        protected override string Host
        {
            get { return _getHost.Invoke(Connection); }
        }

        protected override string Port
        {
            // The port is read as an unsigned number and turned into a decimal string, so 3306
            // becomes "3306".
            get { return _getPort.Invoke(Connection).ToString(); }
        }

        protected override string ConnectionString
        {
            get
            {
                // Any non-null value wins, including an empty string; only null falls through to
                // Connection.ConnectionString.
                string str = _getOriginalConnectionString.Invoke(Connection);
                if (str != null)
                {
                    Log.Trace("Using originalConnectionString in MySqlConnectionStringBuilder.");
                    return str;
                }

                return Connection.ConnectionString;
            }
        }
    }
}
