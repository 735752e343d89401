/*
 * Anything whose state can be restored with a single reset call.
 */
namespace com.alvirel.ee.agent.util
{
	public interface IResettable
	{
		void reset();
	}
}
