/*
 * Declares a get/set pair holding async exit correlation data untyped.
 */
namespace com.alvirel.ee.agent.appagent.boot.intf
{
	public interface IAsyncExitCorrelationTemplate
    {
        object getAsyncExitCorrelationInfo();
		void setAsyncExitCorrelationInfo(object asyncExitCorrelationInfo);
    }
}
