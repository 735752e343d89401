/*
 * Gives the transaction monitor the SQL text and parameter values of ADO.NET commands, read
 * through ADOdotNETCommandReflector. Several members marked JavaNotImplemented do nothing or
 * return fixed values: a null digest, null batch data and -1 for the call limit.
 */
using System.Data;
using AlviRel.Agent.Interceptors.BackendResolvers;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using AlviRel.Common.Translation;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache
{
	public class SqlCacheHolder
	{
		public SqlCacheHolder()
		{
		}

        /// <summary>
		/// workaround for AGENT-72551 - remove when we get rid of PurePath-local caching (i.e. single-comand strategy)
		/// </summary>
        [JavaNotImplemented]
		public void switchToLocalOnlyStrategy()
		{
		}

		[JavaNotImplemented]
		public void switchToDefaultStrategy()
		{
		}

		/// <summary>
		/// For a tricky high-throughput case.
		/// </summary>
		[JavaNotImplemented]
		public void flushCacheForCurrentThread()
		{
		}

		public string getSqlUpperCase(object pstmt, string className)
		{
			// Any object that is not an IDbCommand, including null, gives null instead of an
			// error.
			if (!(pstmt is System.Data.IDbCommand))
			{
				return null;
			}
			else
			{
				ADOdotNETCommandReflector commandReflector = new ADOdotNETCommandReflector(pstmt as System.Data.IDbCommand);
				// Returns the reflector's command text in upper case, the same form
				// SqlQueryParamIndicesPerQuery uses for its keys.
				return commandReflector.Command.ToUpper();
			}
		}

		[JavaNotImplemented]
		public SqlDigestHexKey getSqlDigest(object pstmt, string className)
		{
			return null;
		}

		public object[] getBindVariables(object pstmt)
		{
			ADOdotNETCommandReflector commandReflector = new ADOdotNETCommandReflector(pstmt as System.Data.IDbCommand);
			// Makes one slot per parameter, in collection order, and the reflector turns each
			// value into a string. For example, a command with two parameters gives a two-element
			// array.
			object[] parameterValues = new object[commandReflector.ParameterCollection.Count];
			for (int i = 0; i < parameterValues.Length; ++i)
			{
				parameterValues[i] = commandReflector.GetParameterValueAsString(((System.Collections.IList)commandReflector.ParameterCollection)[i]);
			}
			return parameterValues;
		}

        [JavaNotImplemented]
		public void setMaxJDBCCallsPerSnapshot(int newValue)
		{
		}

        [JavaNotImplemented]
		public int getMaxJDBCCallsPerSnapshot()
		{
			return -1;
		}

        [JavaNotImplemented]
		public BatchMetaData getBatchData(object stmt)
		{
			return null;
		}
	}
}
