using System;
using System.Data.Common;

namespace AlviRel.Agent.Interceptors.BackendResolvers.ADO
{
    /// <summary>
    /// Resolves a SqlClient backend from the connection's data source, which SqlConnection knows
    /// before it is opened. With data source parsing on, a data source of the form
    /// [protocol:]server[\instance][,port] is split: the host is server or server\instance and the
    /// port comes from after the comma. With parsing off the data source is the host as written.
    /// </summary>
    internal class SqlBackendResolver : AADOdotNETBackendResolver
    {
        private static readonly string[] Protocols = { "tcp", "np", "lpc", "admin" };

        private readonly DbConnection _dbConnection;
        private readonly bool _datasourceParsing;
        private bool _parsed;
        private string _host;
        private string _port;

        public SqlBackendResolver(DbConnection connection, bool datasourceParsing) : base(connection)
        {
            _dbConnection = connection;
            _datasourceParsing = datasourceParsing;
        }

        protected override string Host
        {
            get
            {
                Parse();
                return string.IsNullOrEmpty(_host) ? base.Host : _host;
            }
        }

        protected override string Port
        {
            get
            {
                Parse();
                return _port ?? base.Port;
            }
        }

        private void Parse()
        {
            if (_parsed)
            {
                return;
            }

            _parsed = true;
            var dataSource = _dbConnection?.DataSource?.Trim();
            if (string.IsNullOrEmpty(dataSource))
            {
                return;
            }

            if (!_datasourceParsing)
            {
                _host = dataSource;
                return;
            }

            SplitDataSource(dataSource, out _host, out _port);
        }

        /// <summary>
        /// Splits a SQL Server data source, e.g. "tcp:db01\SQLEXPRESS,1433" gives host
        /// "db01\SQLEXPRESS" and port "1433"; a named pipe "np:\\db01\pipe\sql\query" gives host
        /// "db01". The port is null when none is written.
        /// </summary>
        internal static void SplitDataSource(string dataSource, out string host, out string port)
        {
            port = null;
            var source = dataSource.Trim();

            var colon = source.IndexOf(':');
            if (colon > 0 && Array.IndexOf(Protocols, source.Substring(0, colon).Trim().ToLowerInvariant()) >= 0)
            {
                source = source.Substring(colon + 1).Trim();
            }

            if (source.StartsWith(@"\\"))
            {
                var end = source.IndexOf('\\', 2);
                host = end < 0 ? source.Substring(2) : source.Substring(2, end - 2);
                return;
            }

            var comma = source.LastIndexOf(',');
            if (comma >= 0)
            {
                var portText = source.Substring(comma + 1).Trim();
                if (portText.Length > 0)
                {
                    port = portText;
                }
                source = source.Substring(0, comma).Trim();
            }

            host = source;
        }
    }
}
