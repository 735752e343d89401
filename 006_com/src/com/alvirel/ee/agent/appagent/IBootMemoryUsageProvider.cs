/*
 * Single check named for perm-gen availability before retransform; IMemoryUsageProvider extends
 * it.
 */
namespace com.alvirel.ee.agent.appagent
{
	public interface IBootMemoryUsageProvider
	{
	  bool isPermGenAvailableForRetransform();
	}
}
