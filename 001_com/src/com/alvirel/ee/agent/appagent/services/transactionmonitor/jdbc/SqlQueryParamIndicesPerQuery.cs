/*
 * Collects data-gatherer configurations keyed by the upper-cased SQL text of each query. Adding a
 * config upper-cases its query and looks up any entry already stored for that text. It then
 * replaces that entry with a new one whose array holds the old configs followed by the new ones.
 * Lookups must pass text that is already upper-cased, or they will not match.
 */
using System;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
	public class SqlQueryParamIndicesPerQuery
	{
		private readonly ADMap<string, SqlQueryParamIndices> sqlQueryParamIndicesMap = new ADHashMap<string, SqlQueryParamIndices>();

		public SqlQueryParamIndicesPerQuery()
		{
		}

		public virtual void addSqlQueryWithParamIndices(SQLDataGathererConfig sqlDataGathererConfig)
		{
			// Null configs, and configs whose query is null or empty, are ignored without any
			// error.
			if (sqlDataGathererConfig == null)
			{
				return;
			}

			if (sqlDataGathererConfig.getSqlQuery() == null || sqlDataGathererConfig.getSqlQuery().Length == 0)
			{
				return;
			}

			// Upper-casing merges texts that differ only in letter case, so "select 1" and "SELECT
			// 1" end up in the same entry.
			string sqlQueryUpperCase = sqlDataGathererConfig.getSqlQuery().ToUpper();
			SqlQueryParamIndices indicesForQuery = mergeIndicesForQuery(sqlQueryUpperCase, sqlQueryParamIndicesMap.@get(sqlQueryUpperCase), sqlDataGathererConfig);
			sqlQueryParamIndicesMap.put(sqlQueryUpperCase, indicesForQuery);
		}

		private SqlQueryParamIndices mergeIndicesForQuery(string sqlQueryUpperCase, SqlQueryParamIndices existing, SQLDataGathererConfig newConfig)
		{
			if (existing == null)
			{
				return new SqlQueryParamIndices(sqlQueryUpperCase, newConfig.getMethodDataGathererConfigs());
			}

			MethodInvocationDataGathererConfig[] existingConfigs = existing.getDataGathererConfigs();
			MethodInvocationDataGathererConfig[] newConfigs = newConfig.getMethodDataGathererConfigs();

			// Entries are replaced, not changed in place. For example, 2 existing configs and 3
			// new ones give a fresh 5-element array with the old ones at indexes 0 and 1.
			// Duplicate configs are kept.
			MethodInvocationDataGathererConfig[] mergedSet = new MethodInvocationDataGathererConfig[existingConfigs.Length + newConfigs.Length];
			Array.Copy(existingConfigs, 0, mergedSet, 0, existingConfigs.Length);
			Array.Copy(newConfigs, 0, mergedSet, existingConfigs.Length, newConfigs.Length);

			return new SqlQueryParamIndices(sqlQueryUpperCase, mergedSet);
		}

		public virtual SqlQueryParamIndices getSqlQueryParamIndices(string sqlQueryUpperCase)
		{
			return sqlQueryParamIndicesMap.@get(sqlQueryUpperCase);
		}
	}
}
