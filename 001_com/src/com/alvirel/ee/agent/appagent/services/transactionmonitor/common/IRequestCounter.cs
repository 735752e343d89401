/*
 * Declares request limiting, with a global limit check and a per-BT gate.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
	public interface IRequestCounter {
		bool isGlobalLimitReached();

		bool canStartThenIncrement(long btId);
	}
}
