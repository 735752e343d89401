/*
 * Declares an empty public class with no members or behaviour.
 */
namespace com.alvirel.ee.util.csspecific.scheduler
{
    public class AgentExecutorFactory
    {
    }
}
