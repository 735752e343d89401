using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    /// <summary>
    /// Helper that is used by a RequestDataStore instance. This class allows
    /// us to reuse that classe's methods so that the <seealso cref="RequestDataStoreHelperImpl"/> can
    /// also benefit from this functionality.
    /// </summary>
    public class RequestDataStoreHelper
    {
        /// <summary>
        /// Returns four maps in a fixed order: SQL, CRC, prepared-statement batch SQL, and
        /// prepared-statement batch CRC. Callers may rely on the index.
        /// </summary>
        public static ADMap<string, ADMap<string, SnapshotExitCall>>[] getArrayGenericQueryMap(RequestDataStore requestDataStore)
        {
            SqlQueryMapsHolder sqlQueryMapsHolder = requestDataStore.getSqlQueryMapsHolder();
            return new ADMap<string, ADMap<string, SnapshotExitCall>>[]{
                    sqlQueryMapsHolder.getSqlQueriesMap(false),
                    sqlQueryMapsHolder.getCrcQueriesMap(),
                    sqlQueryMapsHolder.getPsBatchSqlQueriesMap(false),
                    sqlQueryMapsHolder.getPsBatchCrcQueriesMap()
            };
        }
        /// <summary>
        /// The per-component query map of a request that pools its maps. No pool is kept, so each
        /// checkout is a new map (RequestDataStore stores it under the component and fills it).
        /// </summary>
        internal static ADMap<string, SnapshotExitCall> checkoutComponentQueryMap()
        {
            return new ADHashMap<string, SnapshotExitCall>();
        }
    }
}
