/*
 * Declares a pooled match-point payload with a flag for whether it is released when its enclosing
 * transaction ends.
 */
using com.alvirel.ee.agent.util.pool;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common {
	public interface IMatchPointPayload : IPooledObject {
		bool shouldReleaseOnEnclosingTransactionEnd();

		void setReleaseOnEnclosingTransactionEnd(bool releaseOnEnclosingTransactionEnd);
	}
}
