/*
 * Create builds a new inspector on every call. SetMaxRecursionLevel keeps nothing, and
 * DEFAULT_MAX_RECURSION_LEVEL is a writable static that stays zero until assigned.
 */
using AlviRel.Coordinator.MachineAgent;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc
{
	public class DBConnectionInspector
	{
		public static int DEFAULT_MAX_RECURSION_LEVEL;

		internal static DBConnectionInspector Create()
		{
			return new DBConnectionInspector();
		}

		internal virtual void SetMaxRecursionLevel(int level)
		{
		}

		internal sealed class ConnectionHolder
		{
			internal hq connection;

			internal ConnectionHolder()
			{
			}
		}
	}
}
