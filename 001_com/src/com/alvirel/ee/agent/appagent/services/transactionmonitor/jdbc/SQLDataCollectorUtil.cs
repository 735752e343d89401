/*
 * Sends SQL bind-parameter values of a JDBC exit call to the analytics collector when that SQL is
 * configured for capture. addSqlDataForAnalytics first checks the JDBC configuration flags and the
 * calls-per-minute limit. It then finds the per-backend query indices from the backend call id and
 * looks up the cached SQL text. extractBindVariablesList gathers one or more bind-variable arrays,
 * and addToAnalytics maps configured positions onto them. Any exception is logged and swallowed,
 * and every log call is guarded because the logger may be null.
 */
using com.alvirel.ee.agent.appagent.services.analytics;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.enums;
using com.alvirel.ee.util.stringop;
using AlviRel.Log;
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
	public class SQLDataCollectorUtil
	{
		private readonly JDBCConfiguration jdbcConfiguration;
		private readonly SqlCacheHolder sqlCacheHolder;

		public SQLDataCollectorUtil(JDBCConfiguration jdbcConfiguration, SqlCacheHolder sqlCacheHolder)
		{
			this.jdbcConfiguration = jdbcConfiguration;
			this.sqlCacheHolder = sqlCacheHolder;
		}

		internal virtual void addSqlDataForAnalytics(ICurrentTransactionContext context, CurrentExitCall currentExitCall, object invokedObject, string className, IAnalyticsCollector analyticsCollector, ILogger logger)
		{
			// Returns early when analytics capture is off or the limit has been reached, before
			// any cache or transaction lookup.
			if (!jdbcConfiguration.isBindVariablesCapturedForAnalytics() || jdbcConfiguration.isAnalyticsCPMLimitReached())
			{
				return;
			}
			try
			{
				// The backend call id arrives as a string and is parsed to the long key used by
				// the transaction's per-backend index map.
				long backendId = StringOperations.safeParseLong(currentExitCall.getBackendCallID());
				SqlQueryParamIndicesPerQuery sqlQueryParamIndicesPerQuery = context.getTransaction().getSqlQueryParamIndicesForBackend(backendId);
				if (sqlQueryParamIndicesPerQuery == null)
				{
					return;
				}
				// The SQL text from the cache for the invoked object is the key for finding which
				// parameter indices are configured for this query.
				string sql = sqlCacheHolder.getSqlUpperCase(invokedObject, className);
				if (sql == null)
				{
					if (logger != null)
					{
						logger.Trace($"Raw Sql could not be retrieved from {invokedObject}");
					}
					return;
				}
				SqlQueryParamIndices sqlQueryParamIndices = sqlQueryParamIndicesPerQuery.getSqlQueryParamIndices(sql);
				if (sqlQueryParamIndices == null)
				{
					if (logger != null)
					{
						logger.Trace($"SQL not configured for capture {className}: {sql}");
					}
					return;
				}
				// By this point the backend and the query are both configured, so only the bind
				// values remain to be gathered.
				IList<object[]> bindVariablesList = extractBindVariablesList(invokedObject, logger);
				addToAnalytics(sqlQueryParamIndices, bindVariablesList, analyticsCollector, logger);
			}
			catch (Exception e)
			{
				// Failures are only logged, so an analytics error never propagates into the
				// monitored call.
				if (logger != null)
				{
					logger.Error($"Failed to add sql data to analytics. {e.ToString()}");
				}
			}
		}

		/// <summary>
		/// A batch with at least one entry takes precedence and yields one array per batched
		/// execution. Otherwise the single bind-variable array is wrapped in a one-element list. If
		/// neither exists, an empty list is returned, and addToAnalytics then sends nothing.
		/// </summary>
		private IList<object[]> extractBindVariablesList(object invokedObject, ILogger logger)
		{
			IList<object[]> bindVariablesList;
			BatchMetaData batchMetaData = sqlCacheHolder.getBatchData(invokedObject);
			if (batchMetaData != null && batchMetaData.getBatchOfBindVariablesCount() > 0)
			{
				bindVariablesList = batchMetaData.getBatchOfBindVariables();
			}
			else
			{
				object[] bindVariables = sqlCacheHolder.getBindVariables(invokedObject);
				if (bindVariables != null)
				{
					bindVariablesList = new List<object[]>();
					bindVariablesList.Add(bindVariables);
				}
				else
				{
					if (logger != null)
					{
						logger.Trace("Bind variables not captured for ");
					}
					return CollectionHelper.emptySerializableList<object[]>();
				}
			}
			return bindVariablesList;
		}

		/// <summary>
		/// Configured positions are 1-based: position 2 gives bindIndex 1, so each array's element
		/// [1] is sent under that config's name. With a batch of three arrays, each config can send
		/// up to three values.
		/// </summary>
		private void addToAnalytics(SqlQueryParamIndices sqlQueryParamIndices, IList<object[]> bindVariablesList, IAnalyticsCollector analyticsCollector, ILogger logger)
		{
			foreach (MethodInvocationDataGathererConfig config in sqlQueryParamIndices.getDataGathererConfigs())
			{
				int bindIndex = config.getPosition() - 1;
				if (bindIndex < 0)
				{
					if (logger != null)
					{
						logger.Debug("position for SQL query capture is less than 0, no param added to analytics");
					}
					// This return ends the whole method, so configs later in the list are not
					// processed either.
					return;
				}
				// The gatherer type is converted to the nullable SQLParameterType and passed to
				// the collector as is.
				SQLParameterType? bindVariableType = EnumHelper.getEnum<SQLParameterType>(typeof(SQLParameterType), config.getGathererType());
				foreach (object[] bindVariables in bindVariablesList)
				{
					// Arrays too short for the index and null entries are skipped; other values
					// are sent as their ToString text.
					if (bindIndex < bindVariables.Length && bindVariables[bindIndex] != null)
					{
						if (logger != null)
						{
							logger.Trace($"Sending sql parameter to analytics at position: {bindIndex} name: {config.getName()} value: {bindVariables[bindIndex].ToString()} type: {bindVariableType}");
						}
						analyticsCollector.addSQLParameterInfo(config.getName(), bindVariables[bindIndex].ToString(), bindVariableType);
					}
				}
			}
		}
	}
}
