/*
 * Both cleanup methods return without reading or changing any state. SqlEntry only carries a SQL
 * string.
 */
using System.Threading;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
	public class SQLDataCache
	{
		internal static void Cleanup()
		{
		}

		public static void cleanupSQLDataCacheForThread(Thread getThread)
		{
		}

		internal sealed class SqlEntry
		{
			internal string sql;

			internal SqlEntry()
			{
			}
		}
	}
}
