/*
 * Declares an empty class; DynamicRulesManager_Factory creates its instances.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.instrumentation
{
	public class DynamicRulesManager
	{
	}
}
