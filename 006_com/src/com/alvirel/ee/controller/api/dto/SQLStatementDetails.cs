namespace com.alvirel.ee.controller.api.dto
{
	using System;
	using SQLStatementType = com.alvirel.ee.controller.api.constants.SQLStatementType;


	/// <summary>
	/// Represents the details of a SQL statement.
	/// </summary>
	internal class SQLStatementDetails
	{
		/// <summary>
		/// Holds only state and has no serialization base. timeStamp is DateTime.MinValue and
		/// statementType is null until set.
		/// </summary>
		private System.DateTime timeStamp;
		private long executionTime;
		private System.Nullable<SQLStatementType> statementType;
		private string sqlStatement;

		public virtual System.DateTime getTimeStamp()
		{
			return timeStamp;
		}

		public virtual void setTimeStamp(System.DateTime timeStamp)
		{
			this.timeStamp = timeStamp;
		}

		public virtual long getExecutionTime()
		{
			return executionTime;
		}

		public virtual void setExecutionTime(long executionTime)
		{
			this.executionTime = executionTime;
		}

		public virtual System.Nullable<SQLStatementType> getStatementType()
		{
			return statementType;
		}

		public virtual void setStatementType(System.Nullable<SQLStatementType> statementType)
		{
			this.statementType = statementType;
		}

		public virtual string getSqlStatement()
		{
			return sqlStatement;
		}

		public virtual void setSqlStatement(string sqlStatement)
		{
			this.sqlStatement = sqlStatement;
		}

		/// <summary>
		/// The two flags ServiceEndpoint keeps: whether it is excluded and whether its add id is set.
		/// </summary>
		internal struct ServiceEndpointFlags
		{
			internal bool excluded;
			internal bool addIdSet;
		}
	}
}
