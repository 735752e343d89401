/*
 * Interface that only extends IAgentRunnable and declares no members.
 */
namespace com.alvirel.ee.util.csspecific.threads
{
    public interface IRunnableWrapper : IAgentRunnable
    {
    }
}
