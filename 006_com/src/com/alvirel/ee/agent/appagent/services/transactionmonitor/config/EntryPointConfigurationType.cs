/*
 * Entry point configuration formats; XML is the only member here.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config
{
	public enum EntryPointConfigurationType
	{
		XML
	}
}
