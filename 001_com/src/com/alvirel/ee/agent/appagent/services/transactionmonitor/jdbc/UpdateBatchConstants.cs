/*
 * Shared text constants for describing JDBC batch executions. They cover labels for statement,
 * prepared-statement and unknown batches, placeholder messages for when no queries or bind
 * variables were captured, and a batch update category.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
	public class UpdateBatchConstants
	{
		//ad sql analytic execute batch constants
		public const string NEW_LINE = "\n";
		public const string EXECUTE_BATCH_STATEMENT = "STATEMENT BATCH";
		public const string EXECUTE_BATCH_PREPARED_STATEMENT = "PREPARED STATEMENT BATCH";
		public const string EXECUTE_BATCH_UNKNOWN_STATEMENT = "UNKNOWN STATEMENT BATCH";
		public const string NO_QUERIES_CAPTURED = "No queries captured for batch";
		public const string NO_BIND_VARIABLES_CAPTURED = "No bind variables captured for batch";
		public const string SQL_BATCH_UPDATE = "Batch Update";
	}
}
