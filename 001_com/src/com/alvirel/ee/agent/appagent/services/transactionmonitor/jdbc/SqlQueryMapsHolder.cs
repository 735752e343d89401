using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
	/// <summary>
	/// This class contains 
	/// 1) sql and crc query name to SnapshotExitCall that are present in the current call chain
	/// 2) sql and crc query name for actual sql invocations using PreparedStatement.executeBatch()
	/// 
	/// Therefore, it contains 4 maps in total, i.e.
	/// Map Name 										"Contains"
	/// 
	/// 1) sqlQueriesMap     							SQL query name to SnapshotExitCall
	/// 2) psBatchSqlQueriesMap       					SQL query name to SnapshotExitCall
	/// 3) crcQueriesMap     							Crc query name to SnapshotExitCall
	/// 4) psBatchCrcQueriesMap 						Crc query name to SnapshotExitCall
	/// </summary>
	public class SqlQueryMapsHolder
	{
		/// <summary>
		/// This map contains query names to SnapshotExitCall which represent the SQL queries that occurred in the call chain.
		/// </summary>
		private ADMap<string, ADMap<string, SnapshotExitCall>> sqlQueriesMap;

		/// <summary>
		/// This map contains crc query names to SnapshotExitCall which represent the CRC queries that occurred in the call chain.
		/// </summary>
		private ADMap<string, ADMap<string, SnapshotExitCall>> crcQueriesMap;

		/// <summary>
		/// This map contains SQL normalized query name to SnapshotExitCall which represent the actual SQL query that executed as part of executeBatch()  call.
		/// PreparedStatement.executeUpdate, PreparedStatement.executeBatch, Statement.executeBatch
		/// </summary>
		private ADMap<string, ADMap<string, SnapshotExitCall>> psBatchSqlQueriesMap;

		/// <summary>
		/// This map contains crc query name to SnapshotExitCall which represent the actual SQL query that executed as part of executeBatch()  call.
		/// PreparedStatement.executeUpdate, PreparedStatement.executeBatch, Statement.executeBatch
		/// </summary>
		private ADMap<string, ADMap<string, SnapshotExitCall>> psBatchCrcQueriesMap;

		/// <summary>
		/// When true, maps are checked out of and returned to a shared pool, so recycle must be
		/// called once the holder is no longer in use.
		/// </summary>
		private readonly bool usePoolingMaps;

		public virtual bool isUsePoolingMaps()
		{
			return usePoolingMaps;
		}

		public SqlQueryMapsHolder(bool usePoolingMaps)
		{
			this.usePoolingMaps = usePoolingMaps;
		}

		/// <summary>
		/// Returns null unless constructIfNull is set. A map is created at most once per holder,
		/// until recycle clears it.
		/// </summary>
		public virtual ADMap<string, ADMap<string, SnapshotExitCall>> getSqlQueriesMap(bool constructIfNull)
		{
			if (constructIfNull && sqlQueriesMap == null)
			{
				if (usePoolingMaps)
				{
					sqlQueriesMap = SqlQueryMapsHolderHelper.checkoutSqlQueriesMap();
				}
				else
				{
					sqlQueriesMap = CollectionHelper.createHashMap<string, ADMap<string, SnapshotExitCall>>(4);
				}
			}
			return sqlQueriesMap;
		}

		public virtual void setSqlQueriesMap(ADMap<string, ADMap<string, SnapshotExitCall>> sqlQueriesMap)
		{
			this.sqlQueriesMap = sqlQueriesMap;
		}

		/// <summary>
		/// Unlike the SQL maps, this one is never created here and stays null until it is set.
		/// </summary>
		public virtual ADMap<string, ADMap<string, SnapshotExitCall>> getCrcQueriesMap()
		{
			return crcQueriesMap;
		}

		public virtual void setCrcQueriesMap(ADMap<string, ADMap<string, SnapshotExitCall>> crcQueriesMap)
		{
			this.crcQueriesMap = crcQueriesMap;
		}

		public virtual ADMap<string, ADMap<string, SnapshotExitCall>> getPsBatchSqlQueriesMap(bool constructIfNull)
		{
			if (constructIfNull && psBatchSqlQueriesMap == null)
			{
				if (usePoolingMaps)
				{
					psBatchSqlQueriesMap = SqlQueryMapsHolderHelper.checkoutSqlQueriesMap();
				}
				else
				{
					psBatchSqlQueriesMap = CollectionHelper.createHashMap<string, ADMap<string, SnapshotExitCall>>(4);
				}
			}
			return psBatchSqlQueriesMap;
		}

		public virtual void setPsBatchSqlQueriesMap(ADMap<string, ADMap<string, SnapshotExitCall>> psBatchSqlQueriesMap)
		{
			this.psBatchSqlQueriesMap = psBatchSqlQueriesMap;
		}

		public virtual ADMap<string, ADMap<string, SnapshotExitCall>> getPsBatchCrcQueriesMap()
		{
			return psBatchCrcQueriesMap;
		}

		public virtual void setPsBatchCrcQueriesMap(ADMap<string, ADMap<string, SnapshotExitCall>> psBatchCrcQueriesMap)
		{
			this.psBatchCrcQueriesMap = psBatchCrcQueriesMap;
		}

		//recycle the data saved in this object to the object pool when it it no longer needed
		public virtual void recycle()
		{
			if (usePoolingMaps)
			{
				recycleInternal(sqlQueriesMap);
				recycleInternal(psBatchSqlQueriesMap);
				recycleInternal(crcQueriesMap);
				recycleInternal(psBatchCrcQueriesMap);

				this.sqlQueriesMap = null;
				this.psBatchSqlQueriesMap = null;
				this.crcQueriesMap = null;
				this.psBatchCrcQueriesMap = null;
			}
		}

		private void recycleInternal(ADMap<string, ADMap<string, SnapshotExitCall>> sqlQueriesMap)
		{
			if (sqlQueriesMap != null)
			{
				SqlQueryMapsHolderHelper.checkInMaps(sqlQueriesMap);
			}
		}
	}
}
