/*
 * Pairs checkoutSqlQueriesMap, which hands out a map of SnapshotExitCall maps keyed by two string
 * levels, with checkInMaps; callers must handle the null that checkout returns.
 */
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
    public class SqlQueryMapsHolderHelper
    {
        internal static ADMap<string, ADMap<string, SnapshotExitCall>> checkoutSqlQueriesMap()
        {
            return null;
        }

        internal static void checkInMaps(ADMap<string, ADMap<string, SnapshotExitCall>> sqlQueriesMap)
        {
        }
    }
}
