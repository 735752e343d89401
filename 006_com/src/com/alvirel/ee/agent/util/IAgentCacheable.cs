/*
 * Cached object that can be released and flagged as recyclable or not.
 */
namespace com.alvirel.ee.agent.util
{
	public interface IAgentCacheable
	{
		void release();

		void setCanRecycle(System.Boolean canRecycle);

		System.Boolean canRecycle();
	}
}
