/*
 * Task abstraction with a single run method and no result.
 */
namespace com.alvirel.ee.util.csspecific.threads
{
    public interface IAgentRunnable
    {
        void run();
    }
}
