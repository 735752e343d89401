/*
 * Wires the snapshot feature together. It decides from IIS presence and version whether pool data
 * is collected, builds the shared collector and reporter, and builds the policy list and the
 * policy monitor. It then schedules three recurring jobs on the agent scheduler. The constructor
 * must run before Initialize, and Initialize must run before SetDisabledStatus, which dereferences
 * the collector and reporter that Initialize creates.
 */
using System.Collections.Generic;
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using AlviRel.Agent.Conf;
using com.alvirel.ee.agent.configuration.impl;

namespace AlviRel.Coordinator.MachineSnapshot
{
    class MachineSnapshotManager
    {
        private readonly ProcessDataSource _processDataSource;
        private readonly IisAppPoolDataSource _iisAppPoolDataSource;

        private MachineSnapshotCollector _collector;
        private MachineSnapshotReporter _reporter;

        /// <summary>
        /// Evaluated again on every read; it requires IIS to be installed with major version 7 or
        /// higher, so version 6 yields no pool data and no queue-age policy.
        /// </summary>
        private bool ShouldCollectIisInfo => IisInformation.IsIisInstalled && IisInformation.IisVersionMajor >= 7;

        public MachineSnapshotManager()
        {
            if (ShouldCollectIisInfo) _iisAppPoolDataSource = new IisAppPoolDataSource();
            
            // The process source receives the same flag and the IIS source, which may be null.
            _processDataSource = new ProcessDataSource(ShouldCollectIisInfo, _iisAppPoolDataSource);
        }

        public void Initialize(IControllerTimeSkewHandler skewHandler)
        {
            _collector = ShouldCollectIisInfo ? new MachineSnapshotCollector(_processDataSource, _iisAppPoolDataSource, skewHandler) : new MachineSnapshotCollector(_processDataSource, skewHandler);
            _reporter = new MachineSnapshotReporter();

            // Set up policies:
            List<IMachineSnapshotPolicy> policies = new List<IMachineSnapshotPolicy> { new MaxCpuUsagePolicy(), new MaxMemoryUsagePolicy() };

            if (ShouldCollectIisInfo)
            {
                // The queue-age policy needs the IIS source, so it is added only when that source
                // exists.
                policies.Add(new MaxQueueItemAgePolicy(this._iisAppPoolDataSource));
            }

            // Every policy is configured before the monitor is built and starts sampling it.
            foreach (IMachineSnapshotPolicy p in policies)
                p.Configure(Configuration.Instance.SnapshotConfiguration);

            // The monitor's Task is assigned from the scheduling call below; until then the
            // monitor's run returns without sampling.
            MachineSnapshotPolicyMonitor policyMonitor = new MachineSnapshotPolicyMonitor(policies, _collector, _reporter, Configuration.Instance.SnapshotConfiguration);
            // The periodic collector and the policy monitor share one collector and one reporter,
            // and both lock on that collector.
            MachineSnapshotPeriodicCollector periodicCollector = new MachineSnapshotPeriodicCollector(_collector, _reporter);

            // Set up periodic collection:
            AgentSchedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(periodicCollector, Configuration.Instance.SnapshotConfiguration.PeriodicCollection, Configuration.Instance.SnapshotConfiguration.PeriodicCollection, com.alvirel.ee.util.spi.AgentTimeUnit.SECONDS);

            // Set up policy monitoring:
            policyMonitor.Task = AgentSchedulerManager.getAgentGlobalScheduler().scheduleAtFixedRate(policyMonitor, 1, Configuration.Instance.SnapshotConfiguration.TimeWindow, com.alvirel.ee.util.spi.AgentTimeUnit.SECONDS);

            // Set up periodic reporting to controller:
            AgentSchedulerManager.getAgentGlobalScheduler().scheduleWithFixedDelay(_reporter, 0, 60, com.alvirel.ee.util.spi.AgentTimeUnit.SECONDS);

        }

        /// <summary>
        /// Stops both snapshot production and sending; the policy monitor keeps sampling but gets
        /// null from Collect and queues nothing.
        /// </summary>
        public void SetDisabledStatus(bool value)
        {
            _collector.Disabled = value;
            _reporter.Disabled = value;
        }
    }
}
