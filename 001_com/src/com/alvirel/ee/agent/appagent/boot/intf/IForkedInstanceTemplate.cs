/*
 * Declares getTic and setTic, an untyped value stored per instance.
 */
namespace com.alvirel.ee.agent.appagent.boot.intf
{
	public interface IForkedInstanceTemplate
	{
		object getTic();
        void setTic(object tic);

    }
}
