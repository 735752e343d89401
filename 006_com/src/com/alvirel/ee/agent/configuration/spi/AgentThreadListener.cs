/*
 * Receives each Thread registered with it and a shutdown notification.
 */
using System.Threading;

namespace com.alvirel.ee.agent.configuration.spi
{
	public interface AgentThreadListener
	{
		void registerThread(Thread t);

		void onShutdown();
    }

}
