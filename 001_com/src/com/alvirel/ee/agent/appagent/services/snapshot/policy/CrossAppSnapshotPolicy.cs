using System;
namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	using BTConfigurations = com.alvirel.ee.rest.controller.request.BTConfigurations;
	using ICurrentTransactionContext = com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi.ICurrentTransactionContext;
	using SnapshotPolicy = com.alvirel.ee.controller.api.dto.transactionmonitor.SnapshotPolicy;
	/// <summary>
	/// Snapshot policy that fires when the calling application's correlation header asked for
	/// snapshots of this cross-application business transaction; it takes no configuration.
	/// </summary>
	public class CrossAppSnapshotPolicy : ISnapshotPolicy
	{
		private static readonly SnapshotTrigger TRIGGER = new SnapshotTrigger(true, SnapshotMessageGenerator.getMessageForCrossAppSnapshot());

		public virtual Nullable<SnapshotPolicy> getName()
		{
			return SnapshotPolicy.CROSS_APP_POLICY;
		}

		public virtual void configure(BTConfigurations policyConfig)
		{
		}

		public virtual SnapshotTrigger startSnapshot(ICurrentTransactionContext currentTransactionContext, long registeredTransactionId)
		{
			if (registeredTransactionId <= 0 || !currentTransactionContext.isSnapshotEnabledForCrossAppBT())
			{
				return SnapshotTrigger.EMPTY_TRIGGER;
			}
			return TRIGGER;
		}
	}
}
