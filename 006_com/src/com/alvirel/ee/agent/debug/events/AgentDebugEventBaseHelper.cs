/*
 * Wakes all threads waiting on baseObj's monitor, holding its lock as Monitor.PulseAll requires.
 */
using System.Threading;

namespace com.alvirel.ee.agent.debug.events
{
	internal static class AgentDebugEventBaseHelper
	{
		internal static void notifyAll(AgentDebugEventBase baseObj)
		{
			lock (baseObj)
			{
				Monitor.PulseAll(baseObj);
			}
		}
	}
}
