using System.Threading;

namespace com.alvirel.ee.agent.configuration.spi
{
    /// <summary>
    /// Receives each agent thread as it is created, and a notice at agent shutdown.
    /// </summary>
    public interface AgentThreadListener
    {
        /// <summary>
        /// Called from the agent thread instrumentation as an agent thread is being created.
        /// </summary>
        /// <param name="t">The thread being created</param>
        void registerThread(Thread t);

        /// <summary>
        /// Called during agent shutdown.
        /// </summary>
        void onShutdown();
    }
}
