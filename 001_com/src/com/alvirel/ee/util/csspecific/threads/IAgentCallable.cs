/*
 * Task abstraction whose call returns an untyped object result.
 */
namespace com.alvirel.ee.util.csspecific.threads
{
    public interface IAgentCallable
    {
        object call();
    }
}
