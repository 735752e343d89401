/*
 * A task that runs and returns an untyped result object.
 */
namespace com.alvirel.ee.util.csspecific.threads
{
	public interface IAgentCallable
	{
		object call();
	}
}
