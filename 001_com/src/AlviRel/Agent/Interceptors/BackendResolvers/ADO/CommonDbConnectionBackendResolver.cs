/*
 * Identifies a database backend from any DbConnection by using its DataSource as the host, and
 * falls back to the base resolver's host when DataSource is null or empty; the host is not
 * resolved before the connection opens.
 */
using System.Data;
using System.Data.Common;

namespace AlviRel.Agent.Interceptors.BackendResolvers.ADO
{
    internal class CommonDbConnectionBackendResolver : AADOdotNETBackendResolver
    {
        private readonly DbConnection _dbConnection;

        public override bool ResolveHostBeforeConnect
        {
            get { return false; }
        }

        public CommonDbConnectionBackendResolver(IDbConnection connection) : base(connection)
        {
            // The cast throws InvalidCastException if the connection passed in is not a
            // DbConnection.
            _dbConnection = (DbConnection) connection;
        }

        protected override string Host
        {
            get
            {
                string host = _dbConnection.DataSource;
                if (string.IsNullOrEmpty(host))
                    host = base.Host;
                return host;
            }
        }
    }
}
