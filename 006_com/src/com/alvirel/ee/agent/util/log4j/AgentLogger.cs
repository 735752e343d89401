/*
 * Passes the NLog logger to the base Logger constructor. Initialize and Shutdown do nothing, and
 * MessageCounter holds only a count and a limit.
 */
namespace com.alvirel.ee.agent.util.log4j
{
	public class AgentLogger : com.alvirel.util.org.apache.log4j.Logger
	{
		public AgentLogger(NLog.Logger nlog) : base(nlog)
		{
		}

		internal static void Initialize()
		{
		}

		internal static void Shutdown()
		{
		}

		internal sealed class MessageCounter
		{
			internal int count;

			internal int limit;

			internal MessageCounter()
			{
			}
		}
	}
}
