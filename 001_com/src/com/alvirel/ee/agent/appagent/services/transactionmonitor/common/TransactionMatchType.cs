/*
 * Outcome of matching a payload: no match, match, or deferred.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
    public enum TransactionMatchType {
		NO_MATCH,

		MATCH,

		DEFERRED
	}
}
