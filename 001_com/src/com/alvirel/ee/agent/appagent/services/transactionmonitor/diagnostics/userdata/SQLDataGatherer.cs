/*
 * Collects the SQL statements of a request that match configured gatherers, and does all of this
 * in the constructor. Each raw query is normalized once and tested against the gatherer configs in
 * order. On the first match, a record holding the normalized text, the statement type and the time
 * taken is appended to a bounded list. getGatheredQueries then returns that list.
 */
using System;
using System.Collections.Generic;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc;
using com.alvirel.ee.agent.util.bounded.collections;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using JetBrains.Annotations;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata
{


	public class SQLDataGatherer : IRequestDataGatherer
	{
		/// <summary>
		/// Capped at 500 entries by the bounded list; the two strings are passed to it along with
		/// the limit.
		/// </summary>
		private readonly IList<SQLStatementDetails> gatheredQueries = new BoundedArrayList<SQLStatementDetails>(500, "TransactionMonitoringService", "SQLDataGatherer-gatheredQueries-limit");

		public SQLDataGatherer(IList<RawSQLData> sqlQueries, ICollection<SQLDataGathererConfig> sqlGatherers)
		{
			// The list is complete once construction ends; nothing adds to it later.
			gatherQueries(sqlQueries, sqlGatherers);
		}



		public virtual void fillRsd(CurrentSegmentData csd, RequestSegmentData rsd)
		{
		}

		private void gatherQueries(IList<RawSQLData> sqlQueries, ICollection<SQLDataGathererConfig> sqlGatherers)
		{

			foreach (RawSQLData rawQuery in sqlQueries)
			{
				// Normalized once per raw query, outside the config loop, so every config is
				// tested against the same normalized text.
				SQLNormalizer.NormalizedQuery normalizedQuery = SQLNormalizer.getNormalizedQuery(rawQuery);

				foreach (SQLDataGathererConfig sqlGatherer in sqlGatherers)
				{
					if (matchQuery(normalizedQuery, sqlGatherer))
					{
						SQLStatementDetails sqlStatementDetails = new SQLStatementDetails();
						sqlStatementDetails.setSqlStatement(normalizedQuery.getNormalizedQuery());
						sqlStatementDetails.setStatementType(getType(normalizedQuery.getQueryCategory()));

                        sqlStatementDetails.setExecutionTime(rawQuery.getTimeTaken());

						gatheredQueries.Add(sqlStatementDetails);

						// Stops at the first matching config, so each raw query is added at most
						// once even when several configs match.
						break;
					}
				}
			}
		}

		internal virtual IList<SQLStatementDetails> getGatheredQueries()
		{
			return gatheredQueries;
		}

		private bool matchQuery(SQLNormalizer.NormalizedQuery normalizedQuery, SQLDataGathererConfig sqlGatherer)
		{
			// A missing matcher or an empty pattern lets every query through; only a real pattern
			// that fails to match rejects the query.
			if (sqlGatherer.getMatch() != null && !StringMatch.isEmptyPattern(sqlGatherer.getMatch().getMatchPattern()) && !sqlGatherer.getMatch().matchString(normalizedQuery.getNormalizedQuery()))
			{
				return false;
			}

			SQLStatementType? excludeType = sqlGatherer.getExcludeType();
			if (excludeType != null)
			{
				excludeType = sqlGatherer.getExcludeType();
				// When the config's exclude type is set, a query passes only if its derived type
				// equals that type; for example, with DELETE set, an "Insert" query returns false
				// here.
				if (excludeType != getType(normalizedQuery.getQueryCategory()))
				{
					return false;
				}

			}
			return true;
		}

		/// <summary>
		/// Maps the normalizer's category string to a statement type by exact, case-sensitive
		/// comparison: "Stored Procedure" gives CALLABLE, while "delete" or any unlisted text falls
		/// through to QUERY.
		/// </summary>
		private SQLStatementType? getType(string typeString)
		{

			if (typeString.Equals("Delete"))
			{
					return SQLStatementType.DELETE;
			}
			else if (typeString.Equals("Insert"))
			{
				return SQLStatementType.INSERT;
			}
			else if (typeString.Equals("Query"))
			{
				return SQLStatementType.QUERY;
			}
			else if (typeString.Equals("Update"))
			{
				return SQLStatementType.UPDATE;
			}
			else if (typeString.Equals("Stored Procedure"))
			{
				return SQLStatementType.CALLABLE;
			}
			else
			{
				return SQLStatementType.QUERY; // the else case. Providing a query type as default.
			}
		}
	}

}
