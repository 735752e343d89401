/*
 * Holds the current data-gatherer configs, split by kind into HTTP, POJO and SQL maps keyed by
 * gatherer id, and answers lookups from them. applyGatherers replaces the whole set under a lock
 * and records which SQL parameter positions any SQL gatherer reads. It also trims batch SQL
 * queries and passes the POJO configs to the rule applier. Readers use the id getters,
 * isParamIndexConfigured, and getGathererList, which groups a list of ids by kind.
 */
using System;
using System.Runtime.CompilerServices;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata.pojo;
using com.alvirel.ee.agent.util.collection;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config
{
	public class DataGathererConfiguration
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.CONFIG.DataGathererConfiguration");

		/// <summary>
		/// Positions 0 to 50 are tracked. A SQL parameter position of 51 or more is never marked,
		/// and isParamIndexConfigured reports false for it.
		/// </summary>
		private static int INDEX_LIMIT = 51;

		/// <summary>
		/// Matches from the first '[' to the end of the query and is used to cut the bracketed part
		/// out of batch statements.
		/// </summary>
		private static readonly StringRegexOperations.Pattern BRACKETS_PATTERN = StringRegexOperations.Pattern.compile("\\[.*$");

		private POJODataGathererRuleApplier dataGathererRuleApplier;

		private ADConcurrentHashMap<long?, HTTPRequestDataGathererConfig> httpGathererConfiguration = new ADConcurrentHashMap<long?, HTTPRequestDataGathererConfig>();

		private ADConcurrentHashMap<long?, POJODataGathererConfig> pojoGathererConfiguration = new ADConcurrentHashMap<long?, POJODataGathererConfig>();

		private ADConcurrentHashMap<long?, SQLDataGathererConfig> sqlGathererConfiguration = new ADConcurrentHashMap<long?, SQLDataGathererConfig>();

		/// <summary>
		/// Never written element by element after publication: applyGatherers builds a new array
		/// and swaps the reference, so a reader sees either the old or the new full set.
		/// </summary>
		private volatile bool[] sqlParamIndices = new bool[INDEX_LIMIT];

		/// <summary>
		/// Lists are created on first add. The getters return an empty list for a kind with no
		/// entries, so callers need no null checks.
		/// </summary>
		public class GathererList
		{
			private System.Collections.Generic.IList<HTTPRequestDataGathererConfig> httpGatherers;

			private System.Collections.Generic.IList<POJODataGathererConfig> pojoGatherers;

			private System.Collections.Generic.IList<SQLDataGathererConfig> sqlGatherers;

			public virtual void addHTTPGatherer(HTTPRequestDataGathererConfig httpGatherer)
			{
				if (httpGatherers == null)
				{
					httpGatherers = new System.Collections.Generic.List<HTTPRequestDataGathererConfig>();
				}
				httpGatherers.Add(httpGatherer);
			}

			public virtual void addPOJOGatherer(POJODataGathererConfig pojoGatherer)
			{
				if (pojoGatherers == null)
				{
					pojoGatherers = new System.Collections.Generic.List<POJODataGathererConfig>();
				}
				pojoGatherers.Add(pojoGatherer);
			}

			public virtual void addSQLGatherer(SQLDataGathererConfig sqlGatherer)
			{
				if (sqlGatherers == null)
				{
					sqlGatherers = new System.Collections.Generic.List<SQLDataGathererConfig>();
				}
				sqlGatherers.Add(sqlGatherer);
			}

			public virtual System.Collections.Generic.IList<HTTPRequestDataGathererConfig> getHttpGatherers()
			{
				if (httpGatherers == null)
				{
					return AgentCollectionHelper.emptyList<HTTPRequestDataGathererConfig>();
				}
				return httpGatherers;
			}

			public virtual System.Collections.Generic.IList<POJODataGathererConfig> getPojoGatherers()
			{
				if (pojoGatherers == null)
				{
					return AgentCollectionHelper.emptyList<POJODataGathererConfig>();
				}
				return pojoGatherers;
			}

			public virtual System.Collections.Generic.IList<SQLDataGathererConfig> getSqlGatherers()
			{
				if (sqlGatherers == null)
				{
					return AgentCollectionHelper.emptyList<SQLDataGathererConfig>();
				}
				return sqlGatherers;
			}
		}

		public DataGathererConfiguration(POJODataGathererRuleApplier pojoDataGathererRuleApplier)
		{
			dataGathererRuleApplier = pojoDataGathererRuleApplier;
		}

		/// <summary>
		/// Synchronized on the instance so two updates cannot interleave. Clearing the maps first
		/// makes each call a full replacement, so ids absent from the new collection are dropped.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void applyGatherers(System.Collections.Generic.ICollection<ADataGathererConfig> gatherers)
		{
			bool traceEnabled = logger.IsTraceEnabled;
			bool debugEnabled = logger.IsDebugEnabled;
			httpGathererConfiguration.clear();
			pojoGathererConfiguration.clear();
			sqlGathererConfiguration.clear();
			bool[] paramIndicesLocal = new bool[INDEX_LIMIT];
			foreach (ADataGathererConfig gatherer in gatherers)
			{
				if (gatherer is HTTPRequestDataGathererConfig)
				{
					httpGathererConfiguration.put(gatherer.getId(), (HTTPRequestDataGathererConfig)gatherer);
					if (debugEnabled)
					{
						logger.Debug($"HTTP Gatherer received [{gatherer.getId()}], name:{gatherer.getName()}");
					}
				}
				else if (gatherer is POJODataGathererConfig)
				{
					POJODataGathererConfig pojoGathererConfig = (POJODataGathererConfig)gatherer;
					pojoGathererConfiguration.put(gatherer.getId(), pojoGathererConfig);
					if (debugEnabled)
					{
						logger.Debug($"POJO Gatherer received [{pojoGathererConfig.getId()}], name:{pojoGathererConfig.getName()}, class:{pojoGathererConfig.getDefinition().getClassName()}, method:{pojoGathererConfig.getDefinition().getMethodName()}");
					}
				}
				else if (gatherer is SQLDataGathererConfig)
				{
					SQLDataGathererConfig sqlDataGathererConfig = (SQLDataGathererConfig)gatherer;
					if (traceEnabled)
					{
						logger.Trace($"SQL Gatherer received [{gatherer.getId()}], name:{gatherer.getName()}, config: {sqlDataGathererConfig}");
					}
					else if (debugEnabled)
					{
						logger.Debug($"SQL Gatherer received [{gatherer.getId()}], name:{gatherer.getName()}, q: {sqlDataGathererConfig.getSqlQuery()}");
					}
					sqlGathererConfiguration.put(gatherer.getId(), sqlDataGathererConfig);
					updateParamIndicesForSql(sqlDataGathererConfig, paramIndicesLocal);
					stripBatchSqlQuery(sqlDataGathererConfig);
				}
			}
			sqlParamIndices = paramIndicesLocal;
			// Runs after the loop so the rule applier sees every POJO config of this update at
			// once.
			dataGathererRuleApplier.applyRules(pojoGathererConfiguration.getAllValues());
		}

		/// <summary>
		/// For a query starting with 'PREPARED STATEMENT BATCH', keeps only the text between the
		/// first '[' and the last character. Example: 'PREPARED STATEMENT BATCH [select 1]' matches
		/// '[select 1]', and Substring(1, 10 - 2) yields 'select 1', which is stored back on the
		/// config. Other queries, and batch queries without '[', are left unchanged.
		/// </summary>
		private void stripBatchSqlQuery(SQLDataGathererConfig sqlDataGathererConfig)
		{
			string sqlQuery = sqlDataGathererConfig.getSqlQuery();
			if (!sqlQuery.StartsWith("PREPARED STATEMENT BATCH"))
			{
				logger.Debug($"the SQL data gatherer config is a not a batch. No stripping occured, query: {sqlQuery}");
				return;
			}
			StringRegexOperations.Matcher matcher = BRACKETS_PATTERN.matcher(sqlQuery);
			if (!matcher.find())
			{
				logger.Debug($"the SQL data gatherer config is not a malformed prepared statement, query: {sqlQuery}");
				return;
			}
			string match = matcher.group(0);
			// Drops the leading '[' and the final character of the match. A match of only '['
			// gives Substring(1, -1), which throws ArgumentOutOfRangeException.
			match = match.Substring(1, match.Length - 1 - 1);
			sqlDataGathererConfig.setSqlQuery(match);
		}

		/// <summary>
		/// Marks each argument position read by the SQL gatherer's method-invocation configs.
		/// Positions of INDEX_LIMIT or more are skipped instead of growing the array.
		/// </summary>
		private void updateParamIndicesForSql(SQLDataGathererConfig sqlDataGathererConfig, bool[] paramIndicesLocal)
		{
			foreach (MethodInvocationDataGathererConfig gatherer in sqlDataGathererConfig.getMethodDataGathererConfigs())
			{
				if (gatherer.getPosition() < INDEX_LIMIT)
				{
					paramIndicesLocal[gatherer.getPosition()] = true;
				}
			}
		}

		public virtual HTTPRequestDataGathererConfig getHTTPGatherer(long id)
		{
			return httpGathererConfiguration.get(id);
		}

		public virtual POJODataGathererConfig getPOJOGatherer(long id)
		{
			return pojoGathererConfiguration.get(id);
		}

		public virtual System.Collections.Generic.ICollection<POJODataGathererConfig> getAllPOJOGatherers()
		{
			return CollectionHelper.getAllValues(pojoGathererConfiguration);
		}

		public virtual System.Collections.Generic.ICollection<SQLDataGathererConfig> getAllSQLGatherers()
		{
			return CollectionHelper.getAllValues(sqlGathererConfiguration);
		}

		/// <summary>
		/// The bound check runs first, so an index of 51 or more returns false without touching the
		/// array.
		/// </summary>
		public virtual bool isParamIndexConfigured(int index)
		{
			return index < INDEX_LIMIT && sqlParamIndices[index];
		}

		public virtual SQLDataGathererConfig getSQLGatherer(long id)
		{
			return sqlGathererConfiguration.get(id);
		}

		/// <summary>
		/// Each id is looked up in the HTTP map, then the POJO map, then the SQL map, and goes into
		/// the first kind that has it. Unknown ids are skipped, and a null array yields an empty
		/// GathererList. Example: with ids {4, 9}, where 4 is a SQL gatherer and 9 is unknown, the
		/// result holds one SQL entry.
		/// </summary>
		public virtual DataGathererConfiguration.GathererList getGathererList(long[] gathererIDs)
		{
			DataGathererConfiguration.GathererList gathererList = new DataGathererConfiguration.GathererList();
			if (gathererIDs != null)
			{
				foreach (long? id in gathererIDs)
				{
					if (getHTTPGatherer(id.Value) != null)
					{
						gathererList.addHTTPGatherer(getHTTPGatherer(id.Value));
					}
					else if (getPOJOGatherer(id.Value) != null)
					{
						gathererList.addPOJOGatherer(getPOJOGatherer(id.Value));
					}
					else if (getSQLGatherer(id.Value) != null)
					{
						gathererList.addSQLGatherer(getSQLGatherer(id.Value));
					}
				}
			}
			return gathererList;
		}
	}
}
