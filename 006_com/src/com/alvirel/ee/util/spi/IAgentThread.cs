/*
 * A runnable thread that can be started, joined and marked as a daemon.
 */
namespace com.alvirel.ee.util.spi
{
	using IAgentRunnable = alvirel.ee.util.csspecific.threads.IAgentRunnable;

	internal interface IAgentThread : IAgentRunnable
	{
		void start();
		void join();
		void setDaemon(bool on);
	}
}
