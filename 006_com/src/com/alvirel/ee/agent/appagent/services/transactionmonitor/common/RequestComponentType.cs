/*
 * Enumerates request component types; only one member is defined.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public enum RequestComponentType
	{
		JRUBY
	}
}
