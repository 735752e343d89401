/*
 * Decides whether a transaction gets an on-demand snapshot. When the forced local flag is set or
 * the transaction context reports dev mode, every call triggers. Otherwise serviceConfigChanged
 * supplies per-BT snapshot budgets and diagnostic session GUIDs, and startSnapshot counts
 * snapshots per BT against that budget, attaching the session GUID when one is stored. The
 * constructor applies the initial forced flag and registers for dev mode changes, which update
 * only logs.
 */
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.policy;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.mutable;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.stringop;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.util.csspecific.threads;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace com.alvirel.ee.agent.appagent.services.snapshot.policy
{
	public class OnDemandSnapshotPolicy : ISnapshotPolicy, IServiceConfigListener, IServicePropertyListener, Observer
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.OnDemandSnapshotPolicy");

		public const int MAX_NUMBER_OF_SNAPSHOTS = 3;

		/// <summary>
		/// Set from the on-demand-snapshots service property. When true, every BT triggers
		/// regardless of budgets.
		/// </summary>
		private readonly IAgentAtomicBoolean forceLocalOnDemand = new AgentAtomicBooleanImpl(false);

		/// <summary>
		/// BT id to maximum snapshot count. The whole map is swapped by reference on a config
		/// change, so readers never see a half-filled map.
		/// </summary>
		private readonly IAgentAtomicReference<ADMap<long?, int?>> snapshotConfig = new AgentAtomicReferenceImpl<ADMap<long?, int?>>(new ADHashMap<long?, int?>());

		/// <summary>
		/// Snapshots counted per BT since the last config change.
		/// </summary>
		private readonly ADConcurrentHashMap<long?, IAgentAtomicInteger> currentData = new ADConcurrentHashMap<long?, IAgentAtomicInteger>();

		private readonly ADConcurrentHashMap<long?, string> btIDVsSessionGUID = new ADConcurrentHashMap<long?, string>();


		public OnDemandSnapshotPolicy(string forceOnDemand, DevModeConfig devModeConfig)
		{
			servicePropertyChanged("SnapshotService", "on-demand-snapshots", forceOnDemand);
			if (devModeConfig.isDevModeEnabled())
			{
				update(null, new ADBoolean(true));
			}
			//set it as an observer
			devModeConfig.registerDevModeChangeObserver(this);
		}

		public virtual SnapshotPolicy? getName()
		{
			return SnapshotPolicy.ON_DEMAND;
		}

		public virtual void configure(BTConfigurations globalSnapshotConfig)
		{
		}

		public virtual void configure(ICollection<BusinessTransaction> businessTransactions)
		{
		}

		public virtual SnapshotTrigger startSnapshot(ICurrentTransactionContext currentTransactionContext, long btID)
		{
			// dev mode or forced on demand using config service property
			if (forceLocalOnDemand.get() || currentTransactionContext.isDevModeEnabled())
			{
				// check if dev mode , don't take any other snapshots.
				return new SnapshotTrigger(true, SnapshotMessageGenerator.getMessageForOnDemandLocal());
			}
			else
			{
				// A missing entry means on-demand snapshots are not configured for this BT. A
				// configured count of 0 means the default of three.
				int? maxSnapShotCount = snapshotConfig.get().get(btID);
				if (maxSnapShotCount != null)
				{
					if (maxSnapShotCount == 0)
					{
						maxSnapShotCount = MAX_NUMBER_OF_SNAPSHOTS;
					}
					var counter = currentData.get(btID);
					if (counter == null)
					{
						counter = new AgentAtomicIntegerImpl(0);
						var otherAtomicInteger = currentData.putIfAbsent(btID, counter);
						if (otherAtomicInteger != null)
						{
							counter = otherAtomicInteger;
						}
					}
					// Reading before incrementing skips the increment once the budget is reached.
					// The re-check after incrementing stops concurrent callers from exceeding the
					// budget. Example: with a budget of 3, two threads both read 2; one gets 3 and
					// triggers, the other gets 4 and does not.
					int value = counter.get();
					if (value < maxSnapShotCount)
					{
						var newValue = counter.incrementAndGet();
						if (newValue <= maxSnapShotCount)
						{
							if (btIDVsSessionGUID.get(btID) == null)
							{
								return new SnapshotTrigger(true, SnapshotMessageGenerator.getMessageForOnDemand());
							}
							else
							{
								return new SnapshotTrigger(true, SnapshotMessageGenerator.getMessageForOnDemand(), btIDVsSessionGUID.get(btID));
							}
						}
					}
				}
			}
			return SnapshotTrigger.EMPTY_TRIGGER;
		}

		internal virtual bool isOnDemandSnapshotsForBT(long btID)
		{
			return snapshotConfig.get().get(btID) != null;
		}

		public virtual void updateAppAgentConfigurationRequest(IAppAgentConfigurationRequest appAgentConfigRequest)
		{
		}

		/// <summary>
		/// Sets whether on-demand snapshots should always be taken or not. This is typically the case when
		/// forceOnDemand is set in ConfigService as a property.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
		{
			if (propertyName.Equals("on-demand-snapshots"))
			{
				// An empty value means false. Text that is not a boolean makes Convert.ToBoolean
				// throw.
				var forceFlag = StringOperations.isEmpty(newPropertyValue) ? false : Convert.ToBoolean(newPropertyValue);
				forceLocalOnDemand.set(forceFlag);
				if (logger.IsDebugEnabled)
				{
					logger.Debug($"Local On Demand Force Snapshot policy set to[{Convert.ToBoolean(forceFlag)}]"); //NOI18N
				}
			}
		}

		public virtual void serviceConfigChanged(IAppAgentConfigurationRequest serviceConfigData)
		{
			// All per-BT state is reset, so counts start from zero for the new sessions.
			btIDVsSessionGUID.clear();
			currentData.clear();
			snapshotConfig.set(new ADHashMap<long?, int?>());
			ADMap<long?, object[]> configuredOnDemandDiagSessions = serviceConfigData.getOnDemandDiagnosticSessions();
			if (configuredOnDemandDiagSessions != null && configuredOnDemandDiagSessions.Count > 0)
			{
				ADMap<long?, int?> onDemandConfig = new ADHashMap<long?, int?>();
				foreach (long? btId in configuredOnDemandDiagSessions.Keys)
				{
					var nameValue = configuredOnDemandDiagSessions.get(btId);
					// the value of the name value pair is
					// number of snapshots
					// sessionGUID.
					onDemandConfig.put(btId, Convert.ToInt32(nameValue[1].ToString()));
					btIDVsSessionGUID.put(btId, (string)nameValue[0]);
				}
				// make the new DTO
				snapshotConfig.set(onDemandConfig);
			}
		}

		/// <summary>
		/// Returns the integer after the last double underscore, so "abc__7" gives 7. Without a
		/// double underscore it returns 0, and a non-numeric tail makes Convert.ToInt32 throw.
		/// </summary>
		public virtual int getNumber(string guidAndNumber)
		{
			var i = guidAndNumber.LastIndexOf("__", StringComparison.Ordinal);
			if (i != -1)
			{
				return Convert.ToInt32(guidAndNumber.Substring(i + 2));
			}
			return 0;
		}

		/// <summary>
		/// Returns the text before the first underscore, so "abc__7" gives "abc". With no
		/// underscore IndexOf yields -1 and Substring throws; the error is logged and the whole
		/// input is returned.
		/// </summary>
		public static string getSessionGUID(string guidAndNumber)
		{
			try
			{
				return guidAndNumber.Substring(0, guidAndNumber.IndexOf("_", StringComparison.Ordinal));
			}
			catch (Exception e)
			{
				logger.Warn(e, "Error reading session GUID ");
				return guidAndNumber;
			}
		}

		internal virtual string getDiagSessionGUIDForBT(long btId)
		{
			return btIDVsSessionGUID.get(Convert.ToInt64(btId));
		}

		/// <summary>
		/// Logging for dev mode.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void update(Observable observable, object @object)
		{
			if (@object is ADBoolean)
			{
				bool b = ((ADBoolean)@object).get();
				logger.Info($"dev mode set to {Convert.ToString(b)}");
			}
		}

	}
}
