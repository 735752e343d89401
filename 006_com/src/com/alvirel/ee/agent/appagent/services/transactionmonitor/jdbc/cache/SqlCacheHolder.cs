/*
 * Five static lifecycle methods, none of which holds or changes state, so the order in which they
 * are called has no effect here.
 */
using System.Threading;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.jdbc.cache
{
	public class SqlCacheHolder
	{
		internal static void Initialize()
		{
		}

		internal static void Clear()
		{
		}

		internal static void ClearForThread(System.Threading.Thread thread)
		{
		}

		internal static void Reset()
		{
		}

		internal static void Shutdown()
		{
		}
	}
}
