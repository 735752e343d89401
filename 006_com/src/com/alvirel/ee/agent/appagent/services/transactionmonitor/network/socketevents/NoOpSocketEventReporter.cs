/*
 * Meets ISocketEventReporter by reporting nothing: getHolder returns null, so callers must handle
 * a missing holder. EventProperties wraps one ns field.
 */
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents
{
	public class NoOpSocketEventReporter : ISocketEventReporter
	{
		public SocketEventHolder getHolder()
		{
			return null;
		}

		internal sealed class EventProperties
		{
			internal ns<string, string> properties;

			internal EventProperties()
			{
			}
		}
	}
}
