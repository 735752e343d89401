/*
 * Snapshot policy that forces a snapshot only when the current transaction context demands one for
 * a registered transaction, and ignores any configuration passed to configure.
 */
using System;
namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	using BTConfigurations = com.alvirel.ee.rest.controller.request.BTConfigurations;
	using ICurrentTransactionContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext;
	using SnapshotPolicy = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotPolicy;
	public class SnapshotRequestByPartnerPolicy : ISnapshotPolicy
	{
		private static readonly SnapshotTrigger TRIGGER = new SnapshotTrigger(true, "Forced Snapshot");
		public virtual Nullable<SnapshotPolicy> getName()
		{
			return SnapshotPolicy.ON_DEMAND;
		}
		public virtual void configure(BTConfigurations policyConfig)
		{
		}

		public virtual SnapshotTrigger startSnapshot(ICurrentTransactionContext currentTransactionContext, long registeredTransactionId)
		{
			// A non-positive id short-circuits before the context is consulted, so
			// mustTakeSnapshot is not called for unregistered transactions; for id 7 with a
			// context demanding a snapshot, the shared TRIGGER is returned.
			if (registeredTransactionId <= 0 || !currentTransactionContext.mustTakeSnapshot())
			{
				return SnapshotTrigger.EMPTY_TRIGGER;
			}

			return TRIGGER;

		}



	}

}
