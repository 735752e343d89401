/*
 * Keeps four two-level maps of SnapshotExitCall entries, keyed by two strings, for SQL, CRC, batch
 * SQL and batch CRC queries. The two SQL maps are built lazily on request, either through
 * SqlQueryMapsHolderHelper when pooling or as small new maps. The CRC maps only arrive through
 * their setters. recycle hands the pooled outer maps back to the helper and clears the fields, so
 * the next lazy get builds a fresh map.
 */
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
    public class SqlQueryMapsHolder
    {
        // pooled
        internal HashMap<string, HashMap<string, SnapshotExitCall>> sqlQueriesMap;
        // pooled
        internal HashMap<string, HashMap<string, SnapshotExitCall>> crcQueriesMap;
        // pooled
        internal HashMap<string, HashMap<string, SnapshotExitCall>> psBatchSqlQueriesMap;
        // pooled
        internal HashMap<string, HashMap<string, SnapshotExitCall>> psBatchCrcQueriesMap;
        /// <summary>
        /// This initializer is always replaced, since the only constructor assigns the passed flag.
        /// </summary>
        internal bool usePoolingMaps = !AgentProperties.getInstance().isDotNet();

        public SqlQueryMapsHolder(bool usePoolingMaps)
        {
            this.usePoolingMaps = usePoolingMaps;
        }

        public virtual bool isUsePoolingMaps()
        {
            return usePoolingMaps;
        }

        /// <summary>
        /// With constructIfNull false this may return null. With true it creates the map once and
        /// returns that same instance until recycle or the setter replaces it.
        /// </summary>
        public virtual HashMap<string, HashMap<string, SnapshotExitCall>> getSqlQueriesMap(bool constructIfNull)
        {
            if (sqlQueriesMap == null && constructIfNull)
            {
                if (usePoolingMaps)
                {
                    sqlQueriesMap = SqlQueryMapsHolderHelper.newQueriesMap();
                }
                else
                {
                    // Without pooling, a plain map with initial size 4 is made, which recycle
                    // neither returns nor clears.
                    sqlQueriesMap = CollectionUtil.newHashMap<string, HashMap<string, SnapshotExitCall>>(4);
                }
            }
            return sqlQueriesMap;
        }

        public virtual void setSqlQueriesMap(HashMap<string, HashMap<string, SnapshotExitCall>> sqlQueriesMap)
        {
            this.sqlQueriesMap = sqlQueriesMap;
        }

        /// <summary>
        /// Unlike the SQL getters this never creates a map, so callers see null until
        /// setCrcQueriesMap is called.
        /// </summary>
        public virtual HashMap<string, HashMap<string, SnapshotExitCall>> getCrcQueriesMap()
        {
            return crcQueriesMap;
        }

        public virtual void setCrcQueriesMap(HashMap<string, HashMap<string, SnapshotExitCall>> crcQueriesMap)
        {
            this.crcQueriesMap = crcQueriesMap;
        }

        public virtual HashMap<string, HashMap<string, SnapshotExitCall>> getPsBatchSqlQueriesMap(bool constructIfNull)
        {
            if (psBatchSqlQueriesMap == null && constructIfNull)
            {
                if (usePoolingMaps)
                {
                    psBatchSqlQueriesMap = SqlQueryMapsHolderHelper.newQueriesMap();
                }
                else
                {
                    psBatchSqlQueriesMap = CollectionUtil.newHashMap<string, HashMap<string, SnapshotExitCall>>(4);
                }
            }
            return psBatchSqlQueriesMap;
        }

        public virtual void setPsBatchSqlQueriesMap(HashMap<string, HashMap<string, SnapshotExitCall>> psBatchSqlQueriesMap)
        {
            this.psBatchSqlQueriesMap = psBatchSqlQueriesMap;
        }

        public virtual HashMap<string, HashMap<string, SnapshotExitCall>> getPsBatchCrcQueriesMap()
        {
            return psBatchCrcQueriesMap;
        }

        public virtual void setPsBatchCrcQueriesMap(HashMap<string, HashMap<string, SnapshotExitCall>> psBatchCrcQueriesMap)
        {
            this.psBatchCrcQueriesMap = psBatchCrcQueriesMap;
        }

        public virtual void recycle()
        {
            // Pooling of inner Map, is more trouble then it is worth.
            // Only recycle the parent maps themselves
            if (usePoolingMaps)
            {
                recycleIndividualMap(sqlQueriesMap);
                recycleIndividualMap(psBatchSqlQueriesMap);
                recycleIndividualMap(crcQueriesMap);
                recycleIndividualMap(psBatchCrcQueriesMap);
                // Fields are cleared only after their maps are handed back, since clearing first
                // would lose the references. Leaving them set would keep the holder pointing at
                // maps already given to the helper.
                sqlQueriesMap = null;
                crcQueriesMap = null;
                psBatchSqlQueriesMap = null;
                psBatchCrcQueriesMap = null;
            }
        }

        /// <summary>
        /// Skips null, so maps that were never built or were already recycled are not passed to the
        /// helper.
        /// </summary>
        private void recycleIndividualMap(HashMap<string, HashMap<string, SnapshotExitCall>> queriesMap)
        {
            if (queriesMap != null)
            {
                SqlQueryMapsHolderHelper.recycleQueriesMap(queriesMap);
            }
        }
    }
}
