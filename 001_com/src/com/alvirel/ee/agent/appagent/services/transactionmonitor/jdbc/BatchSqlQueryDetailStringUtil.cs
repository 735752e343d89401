/*
 * Builds the "Query Details" text recorded on a SnapshotExitCall for SQL batches, and can reduce
 * the call's detail string with SQLTokenizer. For plain statement batches,
 * buildAndSetDetailForStatementBatch takes a query map that BatchMetaData has already counted. For
 * calls that carry bind variables, buildAndSetQueryDetailPropertyForSnapshotExitCall inserts each
 * bind set into the detail-string template and counts identical results itself. Both paths feed
 * buildQueryDetailString, which writes a header line and then one line per distinct query, within
 * the length limit from JDBCConfiguration. The property is written at most once per call, because
 * a later attempt leaves an existing "Query Details" value in place.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.util.javalang;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.sql;
using com.alvirel.ee.controller.api.dto;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
    /// <summary>
    /// Keeps no per-call state besides the configuration. Builders and maps that a caller passes to
    /// the five-argument overload are cleared on entry and then filled by this class.
    /// </summary>
    public class BatchSqlQueryDetailStringUtil
    {
        /// <summary>
        /// Limits and flags are read from this object at each use rather than copied at
        /// construction.
        /// </summary>
        readonly private JDBCConfiguration jdbcConfiguration;

        public BatchSqlQueryDetailStringUtil(JDBCConfiguration jdbcConfiguration)
        {
            this.jdbcConfiguration = jdbcConfiguration;
        }

        /// <summary>
        /// With no metadata, or with an empty query map, the detail string becomes a fixed notice
        /// and no property is added. Otherwise the counted batch text replaces the detail string
        /// itself, and only a note about dropped queries goes to the "Query Details" property.
        /// </summary>
        public virtual void buildAndSetDetailForStatementBatch(SnapshotExitCall snapshotExitCall, BatchMetaData batchMetaData)
        {
            if (batchMetaData == null)
            {
                snapshotExitCall.setDetailString("No queries captured for batch");
                return;
            }
            ADMap<string, ADInteger> queryMap = batchMetaData.getQueryMap();
            if (queryMap == null || queryMap.isEmpty())
            {
                snapshotExitCall.setDetailString("No queries captured for batch");
                return;
            }

            StringBuilder queryDetail = new StringBuilder();
            buildQueryDetailString(queryDetail, queryMap, "String");
            snapshotExitCall.setDetailString(queryDetail.ToString());
            if (batchMetaData.getQueryDroppedCount() > 0)
            {
                int maxQueriesBatchCapture = jdbcConfiguration.getMaxSqlStatementsToCaptureInBatch();
                // The same builder is cleared and reused for the drop note. Both limit checks can
                // pass: with a limit of 10, 10 normalizations and a query count of 12, both
                // sentences are appended. If queries were dropped but neither check passes, the
                // builder stays empty and addQueryDetailProperty adds nothing.
                StringOperations.setLength(queryDetail, 0);
                if (batchMetaData.getNumberOfNormalizationsDone() >= maxQueriesBatchCapture)
                {
                    queryDetail.Append(" All queries for the statement batch not captured, reached query 'Normalization' limit [")
                            .Append(maxQueriesBatchCapture)
                            .Append("]")
                            .Append(" ... Dropped query count [")
                            .Append(batchMetaData.getQueryDroppedCount())
                            .Append("] ");
                }
                if (batchMetaData.getQueryCount() >= maxQueriesBatchCapture)
                {
                    queryDetail.Append(" All queries for the statement batch not captured, reached 'Capture' limit [")
                            .Append(maxQueriesBatchCapture)
                            .Append("]")
                            .Append(" ... Dropped query count [")
                            .Append(batchMetaData.getQueryDroppedCount())
                            .Append("] ");
                }
                addQueryDetailProperty(snapshotExitCall, queryDetail.ToString());
            }

        }

        /// <summary>
        /// Acts only when bind variables are not captured. Even then it needs one of three things:
        /// normalizing prepared statements is configured, containsProperty matches "Statement Type"
        /// with "String", or prepared-statement values were substituted. An empty detail string is
        /// left as it is; otherwise it is replaced by SQLTokenizer's reduced string.
        /// </summary>
        public virtual void normalize(SnapshotExitCall snapshotExitCall)
        {
            if (!jdbcConfiguration.areBindVariablesCaptured())
            {
                if (jdbcConfiguration.isNormalizePreparedStatements()
                        || snapshotExitCall.containsProperty("Statement Type", "String")
                        || snapshotExitCall.isPrepStmtValuesSubstituted())
                {
                    String originalSql = snapshotExitCall.getDetailString();
                    if (StringOperations.isNotEmpty(originalSql))
                    {
                        SQLTokenizer sqlNormalizer = new SQLTokenizer(originalSql);
                        snapshotExitCall.setDetailString(sqlNormalizer.getReducedString());
                    }
                }
            }
        }

        /// <summary>
        /// Any of the three reusable buffers may be null, and then a fresh one is allocated; a
        /// non-null one is cleared first, so its earlier content is lost. Bind-variable sets take
        /// priority. Only when there are none does a prepared-statement batch with a positive
        /// addBatch count get the one-line form.
        /// </summary>
        public virtual void buildAndSetQueryDetailPropertyForSnapshotExitCall(SnapshotExitCall snapshotExitCall,
                                                                      StringBuilder reusableNormalizationSB,
                                                                      StringBuilder reusableQueryDetailSB,
                                                                      ADMap<string, ADInteger> reusableQueryMap,
                                                                      bool shouldNormalize)
        {
            StringBuilder queryDetail = getStringBuilder(reusableQueryDetailSB);

            IList<Object[]> listOfBindVariables = snapshotExitCall.getListOfBindVariables();
            if (listOfBindVariables != null && listOfBindVariables.Count > 0)
            {
                StringBuilder normalizationSB = getStringBuilder(reusableNormalizationSB);
                ADMap<string, ADInteger> queryMap = getMap(reusableQueryMap);

                // Each bind set yields one query text, and identical texts merge into a single map
                // entry with a count.
                bindAndBuildQueryMap(snapshotExitCall, listOfBindVariables, normalizationSB, queryMap);

                // The header depends only on whether the call is a prepared-statement batch; the
                // bound queries are listed the same way in both cases.
                if (snapshotExitCall.isPreparedStmtBatch())
                {
                    buildQueryDetailString(queryDetail, queryMap, "Prepared Statement");
                }
                else
                {
                    buildQueryDetailString(queryDetail, queryMap, "String");
                }
                if (snapshotExitCall.getQueryDroppedCount() > 0)
                {
                    // The limit reported here is the configured maximum plus one, while the
                    // statement-batch note reports the maximum itself.
                    queryDetail.Append(" All queries for the prepared stmt not captured, reached 'Capture' limit [")
                            .Append(jdbcConfiguration.getMaxSqlStatementsToCaptureInBatch() + 1)
                            .Append("]")
                            .Append(" ... Dropped query count [")
                            .Append(snapshotExitCall.getQueryDroppedCount())
                            .Append("] ");
                }
                // Emptied so that a caller-supplied map does not carry these queries into its next
                // use; the text was already built from it.
                queryMap.clear();
                addQueryDetailProperty(snapshotExitCall, queryDetail.ToString());
            }
            else if (snapshotExitCall.isPreparedStmtBatch() && snapshotExitCall.getAddBatchCountForPS() > 0)
            {
                appendExecutionType(queryDetail, "Prepared Statement");
                queryDetail.Append("\n");
                appendCountAndQuery(queryDetail, snapshotExitCall.getAddBatchCountForPS(), snapshotExitCall.getDetailString());
                addQueryDetailProperty(snapshotExitCall, queryDetail.ToString());

            }
            // Runs after the property is built, so the queries above come from the detail string
            // as it stood before reduction.
            if (shouldNormalize)
            {
                normalize(snapshotExitCall);
            }
        }

        public virtual void buildAndSetQueryDetailPropertyForSnapshotExitCall(SnapshotExitCall snapshotExitCall,
                                                                      bool shouldNormalize)
        {
            // Passing nulls makes the main overload allocate a new builder and map for this call.
            buildAndSetQueryDetailPropertyForSnapshotExitCall(snapshotExitCall, null, null, null, shouldNormalize);
        }

        /// <summary>
        /// Entries follow the map's key enumeration order, each on its own line after the header.
        /// Newlines go only between entries, so the text ends without one.
        /// </summary>
        public virtual void buildQueryDetailString(StringBuilder queryDetail, ADMap<string, ADInteger> queryMap, string queryType)
        {
            appendExecutionType(queryDetail, queryType);
            queryDetail.Append("\n");
            IEnumerator<string> queryMapEntryIterator = queryMap.Keys.GetEnumerator();
            bool hasNext = queryMapEntryIterator.MoveNext();
            while (hasNext)
            {
                string query = queryMapEntryIterator.Current;
                int count = queryMap.get(query).get();
                appendCountAndQuery(queryDetail, count, query);
                // The limit is checked after an entry is written, so the text can pass it by that
                // entry before the marker is added and the loop stops. For example, with a limit
                // of 100, if the second entry brings the length to 120, the marker follows it and
                // later entries are left out.
                if (queryDetail.Length > jdbcConfiguration.getMaxSqlStringLengthForBatch())
                {
                    queryDetail.Append("... Max SQL Capture Length [")
                            .Append(jdbcConfiguration.getMaxSqlStringLengthForBatch())
                            .Append("] Reached");
                    break;
                }
                hasNext = queryMapEntryIterator.MoveNext();
                if (hasNext)
                {
                    queryDetail.Append("\n");
                }
            }
        }

        /// <summary>
        /// The detail string serves as the template for every row. ADInteger counters change in
        /// place, so a repeated query needs no second put: three rows that give the same text end
        /// as one entry with count 3.
        /// </summary>
        private void bindAndBuildQueryMap(SnapshotExitCall snapshotExitCall,
                                          IList<Object[]> listOfBindVariables,
                                          StringBuilder normalizationSB,
                                          ADMap<string, ADInteger> queryMap)
        {
            for (int i = 0; i < listOfBindVariables.Count; i++)
            {
                // Clear the S.B
                StringOperations.setLength(normalizationSB, 0);
                string query = SQLNormalizer.constructQueryWithBindVariablesInserted(snapshotExitCall.getDetailString(), listOfBindVariables[i], normalizationSB);
                ADInteger count = queryMap.get(query);
                if (count == null)
                {
                    queryMap.put(query, new ADInteger(1));
                }
                else
                {
                    count.getAndIncrement();
                }
            }
        }

        /// <summary>
        /// Reusing a builder means clearing it, so any text the caller left in it is discarded.
        /// </summary>
        private StringBuilder getStringBuilder(StringBuilder reusableSB)
        {
            if (reusableSB != null)
            {
                StringOperations.setLength(reusableSB, 0);
                return reusableSB;
            }
            return new StringBuilder();
        }
        /// <summary>
        /// A reused map is emptied; a new one starts with an initial capacity of 4.
        /// </summary>
        private ADMap<string, ADInteger> getMap(ADMap<string, ADInteger> reusableMap)
        {
            if (reusableMap != null)
            {
                reusableMap.clear();
                return reusableMap;
            }
            return new ADHashMap<string, ADInteger>(4);
        }

        /// <summary>
        /// Empty text is ignored, and an existing "Query Details" property is never replaced, so
        /// the first text set for a call stays.
        /// </summary>
        private void addQueryDetailProperty(SnapshotExitCall snapshotExitCall, string queryDetailString)
        {
            if (StringOperations.isEmpty(queryDetailString))
            {
                return;
            }
            NameValuePair existingQueryDetail = NameValuePair.getByName(snapshotExitCall.getProperties(), "Query Details");
            if (existingQueryDetail != null)
            {
                // A property already exists
                return;
            }
            snapshotExitCall.addProperties(new NameValuePair[] { new NameValuePair("Query Details", queryDetailString) });
        }

        /// <summary>
        /// Any queryType other than "String" or "Prepared Statement" gets the UNKNOWN header.
        /// </summary>
        private void appendExecutionType(StringBuilder queryDetail, string queryType)
        {
            if ("String".Equals(queryType))
            {
                queryDetail.Append("STATEMENT BATCH");
            }
            else if ("Prepared Statement".Equals(queryType))
            {
                queryDetail.Append("PREPARED STATEMENT BATCH");
            }
            else
            {
                queryDetail.Append("UNKNOWN STATEMENT BATCH");
            }
        }

        /// <summary>
        /// A count of 1 or less writes the query bare; a larger count wraps it as "N X [query]".
        /// When bind variables are not captured, the query is first reduced with SQLTokenizer.
        /// </summary>
        private void appendCountAndQuery(StringBuilder queryDetail, int count, string query)
        {
            if (count > 1)
            {
                queryDetail.Append(count).Append(" X [");
            }
            int maxSqlStringLength = jdbcConfiguration.getMaxSqlStringLengthForBatch();
            if (!jdbcConfiguration.areBindVariablesCaptured())
            {
                query = new SQLTokenizer(query).getReducedString();
            }
            // When the query would take the text past the limit, at most maxSqlStringLength
            // characters of the query itself are appended, whatever length the text before it has.
            if (queryDetail.Length + query.Length > maxSqlStringLength)
            {
                queryDetail.Append(query, 0, Math.Min(maxSqlStringLength, query.Length));
            }
            else
            {
                queryDetail.Append(query);
            }
            if (count > 1)
            {
                queryDetail.Append("]");
            }
        }
    }
}
