using System;
using System.Collections;
using System.Text;

using com.alvirel.ee.util.stringop;
using com.alvirel.ee.util.sql;
using com.alvirel.ee.agent.util.reflect;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.agent.appagent.kernel;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
	/// <summary>
	/// Classifies SQL statements into the category strings below and builds display text for
	/// snapshots, with captured bind values put in place of their placeholders.
	/// </summary>
	public class SQLNormalizer
	{
		/// <summary>
		/// Used only for detecting SQL type when there are bind variables to be constructed.
		/// This is used only for that reason only
		/// </summary>
		private const int INT_SIZE_20 = 20;
		/// <summary>
		/// The StringBuilder size for holding the normalized query to which the bind variables are appended with values.
		/// </summary>
		private const int STRING_SIZE_16 = 16;
		public const string SQL_DELETE = @"Delete";
		public const string SQL_INSERT = @"Insert";
		public const string SQL_QUERY = @"Query";
		public const string SQL_UPDATE = @"Update";
        public const string DDL = @"DDL";
        public const string OTHER = @"Other";
		public const string STORED_PROC = @"Stored Procedure";
		private const string ORACLE_NUMBER = @"oracle.sql.NUMBER";
		private const string INSERT = @"insert";
		private const string UPDATE = @"update";
		private const string DELETE = @"delete";
		private const string SELECT = @"select";
		private const string CALL = @"call";
		private const string CREATE = @"create";
		private const string DROP = @"drop";
		private const string ALTER = @"alter";

        internal static readonly AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger(@"com.alvirel.SQLNormalizer");

		/// <summary>
		/// Until JDBCNormalizedSQLDescriptor is used for all JDBC queries Using a NULL_MARKER object instead of null because
		/// ADHashMap.get(key) returns null when there is nor mapping.
		/// </summary>
    public static readonly object NULL_MARKER = new object();

		/// <summary>
		/// Holds upper-cased query text, a category and optional bind values. The values are only
		/// inserted when the text is read, so the stored text keeps its placeholders.
		/// </summary>
		public class NormalizedQuery
		{
			private string normalizedQuery;
			private string queryCategory;
			private ADMap<int?, object> bindVariables;

			internal NormalizedQuery(string normalizedQuery, string queryCategory, ADMap<int?, object> bindVariables)
			{
				this.normalizedQuery = StringOperations.toUppercaseEnglishLocale(normalizedQuery);
                this.queryCategory = queryCategory;
				this.bindVariables = bindVariables;
			}

			/// <returns> Returns the normalizedQuery. </returns>
			public virtual string getNormalizedQuery()
			{
				// With no captured values the stored text is returned as is. An empty map is
				// treated like a null one.
				if (bindVariables != null && bindVariables.Count > 0)
				{
					return SQLNormalizer.constructQueryWithBindVariablesInserted(normalizedQuery, bindVariables);
				}
				return normalizedQuery;
			}

            public virtual void setNormalizedQuery(string normalizedQuery)
            {
                this.normalizedQuery = normalizedQuery;
            }

			/// <returns> Returns the queryCategory. </returns>
			public virtual string getQueryCategory()
			{
				return queryCategory;
			}

			/// <param name="queryCategory"> The queryCategory to set. </param>
			public virtual void setQueryCategory(string queryCategory)
			{
				this.queryCategory = queryCategory;
			}
		}

		/// <summary>
		/// This method receives normalized sql from RawSqlData instance and then performs a new level of normalization in which if the bind variables are captured they
		/// are constructed and then appended to the query string and return it as a part of NormalizedQuery.
		/// </summary>
		/// <param name="rawQuery">
		/// @return </param>
		public static NormalizedQuery getNormalizedQuery(com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.RawSQLData rawQuery)
		{
			// Blank or whitespace-only SQL returns a fixed "Empty Query" result and never reaches
			// the tokenizer.
			string rawSql = rawQuery.getRawSQL();
			if (StringOperations.isEmptyAfterTrim(rawSql))
			{
				return new NormalizedQuery("Empty Query", OTHER, null);
			}
            ServiceComponent injector = LifeCycleManager.getInjector();
			bool isJdbcCapture = false;
            // With no injector available, bind capture counts as off. The path then depends only
            // on whether the raw query carries values.
            if (injector != null)
            {
                isJdbcCapture = injector.getJDBCConfiguration().areBindVariablesCaptured();
            }
            // When values are present or capture is on, the raw text is kept unreduced so its
            // placeholders still line up with the values. The type then comes from the cheap
            // prefix scan, not the tokenizer.
            if (rawQuery.getBindVariables() != null || isJdbcCapture)
            {
                return new NormalizedQuery(rawSql, SQLNormalizer.cheapSQLTypeFind(rawSql), rawQuery.getBindVariables());
            }

			SQLTokenizer tokenizer = new SQLTokenizer(rawSql);
			string queryCategory;
			SQLTokenizer.StatementType? type = tokenizer.getStatementType();
			if (type != null)
			{
				switch (type)
				{
				case com.alvirel.ee.util.sql.SQLTokenizer.StatementType.INSERT:
					queryCategory = SQL_INSERT;
					break;
				case com.alvirel.ee.util.sql.SQLTokenizer.StatementType.QUERY:
					queryCategory = SQL_QUERY;
					break;
				case com.alvirel.ee.util.sql.SQLTokenizer.StatementType.UPDATE:
					queryCategory = SQL_UPDATE;
					break;
				case com.alvirel.ee.util.sql.SQLTokenizer.StatementType.DELETE:
					queryCategory = SQL_DELETE;
					break;
				case com.alvirel.ee.util.sql.SQLTokenizer.StatementType.CALLABLE:
					queryCategory = STORED_PROC;
					break;
				case com.alvirel.ee.util.sql.SQLTokenizer.StatementType.DDL:
					queryCategory = DDL;
					break;
                default:
					queryCategory = OTHER;
					break;
				}

			}
			else
			{
				queryCategory = OTHER;
			}
			// Only this path reduces the query text through the tokenizer, and its result never
			// carries bind values.
			return new NormalizedQuery(tokenizer.getReducedString(), queryCategory, null);
		} //end getNormalized Query()

		/// <summary>
		/// The order of checks matters. The first keyword found within the first 20 characters
		/// wins, and text that matches none is reported as a query rather than Other. For example,
		/// "select * from t" matches none of insert, update or delete, so it yields Query.
		/// </summary>
		public static string cheapSQLTypeFind(string rawSQL)
		{
			if (contains(rawSQL, INSERT))
			{
				return SQL_INSERT;
			}
			else if (contains(rawSQL, UPDATE))
			{
				return SQL_UPDATE;
			}
			else if (contains(rawSQL, DELETE))
			{
				return SQL_DELETE;
			}
			else if (contains(rawSQL, SELECT))
			{
				return SQL_QUERY;
			}
			else if (contains(rawSQL, CALL))
			{
				return STORED_PROC;
			}
			else if (contains(rawSQL, CREATE) || contains(rawSQL, DROP) || contains(rawSQL, ALTER))
			{
				return DDL;
			}
			else
			{
				return SQL_QUERY;
			}
		} //end cheapSQLTypeFind()

		/// <summary>
		/// Only the first INT_SIZE_20 characters are searched, compared case-insensitively, so a
		/// keyword appearing later in the text is ignored. The target must already be lower case.
		/// </summary>
		private static bool contains(string rawSql, string target)
		{
			int sourceCount = (rawSql.Length > INT_SIZE_20)?INT_SIZE_20:rawSql.Length;
			return (getIndexOf(rawSql, 0, sourceCount, target, 0, target.Length, 0) > -1);
		}

		/// <summary>
		/// The result is relative to sourceOffset, or -1 when there is no match. An empty target
		/// matches at fromIndex.
		/// </summary>
		private static int getIndexOf(string source, int sourceOffset, int sourceCount, string target, int targetOffset, int targetCount, int fromIndex)
		{
			if (fromIndex >= sourceCount)
			{
				return (targetCount == 0 ? sourceCount : -1);
			}
			if (fromIndex < 0)
			{
				fromIndex = 0;
			}
			if (targetCount == 0)
			{
				return fromIndex;
			}
			char first = target[targetOffset];
			// This is the last start index at which the whole target still fits within
			// sourceCount.
			int max = sourceOffset + (sourceCount - targetCount);

			for (int i = sourceOffset + fromIndex; i <= max; i++)
			{
				/* Look for first character. */
				if (char.ToLower(source[i]) != first)
				{
					while (++i <= max && char.ToLower(source[i]) != first)
					{
						;
					}
				}

				/* Found first character, now look at the rest of v2 */
				if (i <= max)
				{
					int j = i + 1;
					int end = j + targetCount - 1;
					for (int k = targetOffset + 1; j < end && char.ToLower(source[j]) == target[k]; j++, k++)
					{
					}

					if (j == end)
					{
						/* Found whole string. */
						return i - sourceOffset;
					}
				}
			}
			return - 1;
		} //end getIndexOf()

		/// <summary>
		/// Appends to querySB and returns its full contents, so querySB must be empty on entry.
		/// Each ':name' or '?' outside single quotes takes the next value, in order, starting from
		/// index 1.
		/// </summary>
		internal static string constructQueryWithBindVariablesInserted(string normalizedQuery, object bindVariables, StringBuilder querySB)
		{
			if (logger.IsTraceEnabled)
			{
				logger.Trace($"Constructing complete SQL with query: {normalizedQuery} with bind variables: {(bindVariables is object[] ? StringOperations.objectArrayToString((object[]) bindVariables) : bindVariables.ToString())}");
			}

            string queryToAppend = normalizedQuery;
			int strLength = queryToAppend.Length;
			bool replace = true; //tells whether it is okay to replace a '?' or a ':<name>' with a binding variable, used for skipping quoted literals
			int bindIndex = 1;

			for (int i = 0; i < strLength; i++)
			{
				char c = queryToAppend[i];
                // Each quote toggles the in-literal state, so a doubled quote toggles it twice and
                // leaves it unchanged.
                if (c == '\'')
                {
                    replace = !replace;
                }
				if (c == ':' && replace) // ex: if it is ':varname' then convert it to 'bind'
				{
					string appendedBindVariable = getBindVariableToString(bindVariables, bindIndex);
					querySB.Append(appendedBindVariable);
					bindIndex++;
					//skip to the next single space or character
					for (; i + 1 < strLength && (char.IsLetter(queryToAppend[i + 1]) || char.IsDigit(queryToAppend[i + 1])); ++i)
					{
					}
				}
				else if (c == '?' && replace) // ex: if it is ? then convert it to 'bind'
				{
					string appendedBindVariable = getBindVariableToString(bindVariables, bindIndex);
					querySB.Append(appendedBindVariable);
					bindIndex++;
				}
				else
				{
					querySB.Append(c);
				}
			}
			return querySB.ToString();
		} //end constructQueryWithBindVariablesInserted()


		/// <summary>
		/// For arrays the index is 1-based and becomes position index-1, while dictionaries are
		/// keyed by index itself. A missing or null value becomes an empty string, and any other
		/// value is quoted.
		/// </summary>
		private static string getBindVariableToString(object bindVariables, int index)
		{
			object returnValue = null;
			if (bindVariables is object[])
			{
				returnValue = ((object[]) bindVariables)[index - 1];
			}
			else if (bindVariables is IDictionary)
			{
				returnValue = ((IDictionary) bindVariables)[index];
			}

			if (returnValue == null)
			{
				return "";
			}
			// For this type, the value's stringValue getter is used unquoted. If reflection fails,
			// the code falls through to the quoted ToString form.
			if (ReflectionUtility.getClassName(returnValue).Equals(ORACLE_NUMBER))
			{
				try
				{
					return (string) ReflectionUtility.invokeSimpleGetter(returnValue, "stringValue");
				}
				catch (ReflectionException)
				{
					if (logger.IsDebugEnabled)
					{
						logger.Debug($"Could not get stringValue() of {returnValue}");
					}
				}
			}
			///*
			/// * AIX DB2 FIX Added the NULL_MARKER string replacement hack here because on the AIX platform the DB2 null values were not
			/// * being decoded correctly from the NULL_MARKER object when being built into the complete query at this late stage.
			/// */
			if (NULL_MARKER.Equals(returnValue))
			{
				return "null";
			}
			return "'" + returnValue.ToString() + "'";
		} //end getBindVariableToString()

		/// <summary>
		/// Uses the same quote and placeholder rules as the construction routine, so its count
		/// matches the number of values that routine consumes.
		/// </summary>
		public static int getNumberOfBindVariablePlaceHolders(string rawSql)
		{
			string rawSqlToIterate = rawSql;
			bool replace = true; //tells whether it is okay to replace a '?' or a ':<name>' with a binding variable, used for skipping quoted literals
			int numberOfBindVariableHolders = 0;
			for (int i = 0; i < rawSqlToIterate.Length; i++)
			{
				char c = rawSqlToIterate[i];
                if (c == '\'')
                {
                    replace = !replace;
                }
				if (c == ':' && replace) // ex: if it is ':varname' then convert it to 'bind'
				{
					numberOfBindVariableHolders = numberOfBindVariableHolders + 1;
					for (; i + 1 < rawSqlToIterate.Length && (char.IsLetter(rawSqlToIterate[i + 1]) || char.IsDigit(rawSqlToIterate[i + 1])); ++i)
					{
					}
				}
				else if (c == '?' && replace) // ex: if it is ? then convert it to 'bind'
				{
					numberOfBindVariableHolders = numberOfBindVariableHolders + 1;
				}
			}
			return numberOfBindVariableHolders;
		}

		private static string constructQueryWithBindVariablesInserted(string normalizedQuery, ADMap<int?, object> bindVariables)
		{
			// The builder gets 16 extra characters beyond the query length, since inserted values
			// usually lengthen the text.
			StringBuilder sb = new StringBuilder((normalizedQuery.Length + STRING_SIZE_16));
			constructQueryWithBindVariablesInserted(normalizedQuery, bindVariables, sb);
			return sb.ToString();
		} //end constructQueryWithBindVariablesInserted()

		private static void Main(string[] args)
		{
			AlviRel.Common.AgentOutput.WriteLine(getNormalizedQuery(new com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.RawSQLData("select this_.id as id2_0_, this_.item_id as item2_2_0_, this_.user_id as user3_2_0_ from cart this_", null, 0)).getNormalizedQuery());
		}
	}
}
