/*
 * Lists correlation entry header kinds: enum form, string form, or both.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall {
	public enum CorrelationEntryHeaderType
    {
        BOTH,
        ENUM,
        STRING
    }
}
