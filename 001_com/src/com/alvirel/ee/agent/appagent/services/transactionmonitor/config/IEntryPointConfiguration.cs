/*
 * Declares an entry point configuration that reports its format, which may be null.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config {
	public interface IEntryPointConfiguration {
		EntryPointConfigurationType? getType();
	}
}
