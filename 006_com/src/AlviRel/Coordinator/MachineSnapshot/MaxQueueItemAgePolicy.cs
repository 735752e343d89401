/*
 * Treats the IIS snapshot policy as holding while every app pool's MaxQueueItemAge stays at or
 * below the limit, which is 100 until Configure runs, and fails at the first pool above it.
 */
using AlviRel.Agent.Conf;
using AlviRel.Log;
using System.Management;

namespace AlviRel.Coordinator.MachineSnapshot
{
	internal class MaxQueueItemAgePolicy : IMachineSnapshotPolicy
	{
		private static readonly LazyLogger Log = new LazyLogger("com.alvirel.snapshot.MaxQueueItemAgePolicy");

		public MachineSnapshotPolicyEventType PolicyEventType => MachineSnapshotPolicyEventType.Iis;

		private int _maxQueueItemAgeLimit = 100;
		private bool _unexpectedHighValueReachedOnce;
		private readonly IisAppPoolDataSource _iisAppPoolDataSource;

		public MaxQueueItemAgePolicy(IisAppPoolDataSource appPoolDataSource)
		{
			_iisAppPoolDataSource = appPoolDataSource;			
		}

		public void Configure(MachineSnapshotConfiguration config)
		{
			_maxQueueItemAgeLimit = config.MaxQueueItemAge;
		}

		public bool Holds()
		{
			int uintvalue;
			foreach (var appPool in _iisAppPoolDataSource.GetAppPools())
			{
				using (appPool)
				{
					// A value that does not parse as an int counts as 0, so it never fails the
					// policy; only the first such warning is logged at Warn and later ones at
					// Trace.
					if (!int.TryParse(appPool["MaxQueueItemAge"].ToString(), out uintvalue))
					{
						Log.Log(_unexpectedHighValueReachedOnce ? LogLevel.Trace : LogLevel.Warn, $"MaxQueueItemAge is beyond the integer limit: {appPool["MaxQueueItemAge"]}");
						_unexpectedHighValueReachedOnce = true;
						uintvalue = 0;
					}

					if (uintvalue > _maxQueueItemAgeLimit)
					{
						return false;
					}
				}
			}
			return true;
		}
	}
}
