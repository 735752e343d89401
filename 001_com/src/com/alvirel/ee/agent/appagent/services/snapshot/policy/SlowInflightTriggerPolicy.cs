/*
 * Triggers a snapshot for any transaction that the current context marks as a slow in-flight
 * request, using the context's own message. Configuration is ignored and the transaction id is
 * unused. No rate limit or per-BT state applies, so every call for a flagged context triggers.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	public class SlowInflightTriggerPolicy : ISnapshotPolicy
	{
		public virtual SnapshotPolicy? getName()
		{
			return SnapshotPolicy.INFLIGHT_SLOW_SESSION;
		}

		public virtual void configure(BTConfigurations globalSnapshotConfig)
		{
		}
		

		public virtual SnapshotTrigger startSnapshot(ICurrentTransactionContext currentTransactionContext, long registeredTransactionId)
		{
			if (currentTransactionContext.isSlowInflightRequest())
			{
				return new SnapshotTrigger(true, currentTransactionContext.getSlowInflightRequestMessage());
			}

			return SnapshotTrigger.EMPTY_TRIGGER;
		}
	}
}
