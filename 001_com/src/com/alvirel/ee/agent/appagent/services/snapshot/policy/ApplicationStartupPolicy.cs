using System;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.util.clock;

namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	/// <summary>
	/// While enabled, takes a snapshot of every transaction that starts within the first
	/// seconds-duration-startup-snapshots seconds after the policy was created (the agent's start),
	/// so the application's startup is seen. The enable-startup-snapshot-policy property switches
	/// it on and off.
	/// </summary>
	public class ApplicationStartupPolicy : ISnapshotPolicy, IServicePropertyListener
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.snapshot.ApplicationStartupPolicy");

		private readonly long startupWindowEndMillis;
		private volatile bool enabled;

		public ApplicationStartupPolicy(IConfigManager configManager, bool enabled, int secondsDurationStartupSnapshots)
		{
			this.enabled = enabled;
			this.startupWindowEndMillis = ClockUtils.getCurrentTime() + secondsDurationStartupSnapshots * 1000L;
		}

		public virtual SnapshotPolicy? getName()
		{
			return SnapshotPolicy.APPLICATION_STARTUP;
		}

		public virtual void configure(BTConfigurations policyConfig)
		{
		}

		public virtual SnapshotTrigger startSnapshot(ICurrentTransactionContext currentTransactionContext, long registeredTransactionId)
		{
			if (enabled && ClockUtils.getCurrentTime() < startupWindowEndMillis)
			{
				return new SnapshotTrigger(true, "Application startup", SnapshotPolicy.APPLICATION_STARTUP, AlwaysEligible.ALWAYS_ELIGIBLE, null);
			}
			return SnapshotTrigger.EMPTY_TRIGGER;
		}

		public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
		{
			if ("enable-startup-snapshot-policy".Equals(propertyName) && newPropertyValue != null)
			{
				enabled = Convert.ToBoolean(newPropertyValue);
				logger.Info($"Startup snapshot policy enabled [{enabled}]");
			}
		}
	}
}
