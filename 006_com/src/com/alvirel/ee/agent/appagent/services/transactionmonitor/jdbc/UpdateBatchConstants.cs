/*
 * Shared string labels for SQL batch reporting: non-batch queries, batch statements, batch
 * prepared statements and batch updates, plus a newline separator.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
    public class UpdateBatchConstants
    {
        public static readonly string NEW_LINE = "\n";
        public static readonly string EXECUTE_BATCH_NO_QUERIES = "Non Batch Query";
        public static readonly string EXECUTE_BATCH_STATEMENT = "Batch Statement";
        public static readonly string EXECUTE_BATCH_PREPARED_STATEMENT = "Batch Prepared";
        public static readonly string SQL_BATCH_UPDATE = "Batch";
    }
}
