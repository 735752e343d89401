/*
 * Lists entry point configuration formats; XML is the only member.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config {
	public enum EntryPointConfigurationType {
		XML
	}
}
