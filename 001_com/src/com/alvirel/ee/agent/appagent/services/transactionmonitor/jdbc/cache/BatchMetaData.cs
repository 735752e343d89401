/*
 * Records what one batch sends. Each captured SQL text is counted in a bounded map, and the latest
 * one is kept as the raw SQL. Bind-variable arrays, when given, are appended to a bounded list
 * that is created on first use. Counters for normalizations and dropped queries sit alongside and
 * change only through their increment methods.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache
{
	public class BatchMetaData
	{
		private readonly ADMap<string, ADInteger> queryMap;
		private int numberOfNormalizationsDone; //track the number of queries normalized, since caching queryMap for batchSqlQueryDetailString generation
		private int queryDroppedCount;
		private readonly bool statement;
		private string rawSql;
		private IList<object[]> batchOfBindVariables;

		public BatchMetaData(bool statement)
		{
			// The query map is capped at 500 entries and is labelled with the transaction
			// monitoring service's limit names. What happens past the cap depends on
			// BoundedHashMap.
			queryMap = new BoundedHashMap<string, ADInteger>(500, "TransactionMonitoringService", "Tx-BatchMetaData-queryMap-limit");
			this.statement = statement;
		}

		public virtual ADMap<string, ADInteger> getQueryMap()
		{
			return queryMap;
		}

		public virtual void captureQuery(string sql)
		{
			captureQuery(sql, null);
		}

		public virtual void captureQuery(string sql, object[] bindVariables)
		{
			// The raw SQL always holds the most recently captured text, even when that text
			// repeats an earlier one.
			rawSql = sql;

			// Counts are kept per text. Capturing "A", "A", "B" leaves A at 2 and B at 1, so
			// getQueryCount reports 2 distinct texts.
			ADInteger count = queryMap.@get(sql);
			if (count == null)
			{
				count = new ADInteger(0);
				queryMap.put(sql, count);
			}
			count.increment();

			if (bindVariables == null) //for statement batch case
			{
				return;
			}

			if (batchOfBindVariables == null)
			{
				// Bind arrays are kept only when an array is passed. The list starts with room for
				// 4 and is bounded at 500.
				batchOfBindVariables = new BoundedArrayList<object[]>(4, 500, "TransactionMonitoringService", "Tx-BatchMetaData-batchOfBindVariables-limit");
			}
			batchOfBindVariables.Add(bindVariables);
		}

		public virtual int getQueryCount()
		{
			return queryMap != null?queryMap.Count:0;
		}

		public virtual int getBatchOfBindVariablesCount()
		{
			return batchOfBindVariables != null?batchOfBindVariables.Count:0;
		}

		public virtual IList<object[]> getBatchOfBindVariables()
		{
			return batchOfBindVariables;
		}

		public virtual int getNumberOfNormalizationsDone()
		{
			return numberOfNormalizationsDone;
		}

		public virtual void incrementNormalizationsDone()
		{
			numberOfNormalizationsDone++;
		}

		public virtual void incrementQueryDroppedCount()
		{
			queryDroppedCount++;
		}

		public virtual int getQueryDroppedCount()
		{
			return queryDroppedCount;
		}

		public virtual bool isStatement()
		{
			return statement;
		}

		public virtual string getRawSql()
		{
			return rawSql;
		}

		public override string ToString()
		{
			return "BatchMetaData{" +
			"queryMap=" + (queryMap != null ? queryMap.ToString() : null) +
			", numberOfNormalizationsDone=" + numberOfNormalizationsDone +
			", batchOfBindVariables=" + (batchOfBindVariables != null ? batchOfBindVariables.ToString() : null) +
			'}';
		}
	}
}
