/*
 * Threshold policies for CPU and memory. Each reads its limit from the snapshot configuration, and
 * its Holds check fails when the current machine-wide percentage is above that limit.
 */
namespace AlviRel.Coordinator.MachineSnapshot
{
    using Conf = AlviRel.Agent.Conf;

    class MaxCpuUsagePolicy : IMachineSnapshotPolicy
    {
        /// <summary>
        /// The limit stays at 100 until Configure runs.
        /// </summary>
        private int _upperLimitPercent = 100;

        public MachineSnapshotPolicyEventType PolicyEventType
        {
            get { return MachineSnapshotPolicyEventType.Cpu; }
        }

        public void Configure(Conf.MachineSnapshotConfiguration config)
        {
            this._upperLimitPercent = config.MaxPercentCpu;
        }

        public bool Holds()
        {
            // A reading equal to the limit still holds; with MaxPercentCpu 90, a reading of 91 is
            // a violation and 90 is not.
            if (MachineUtils.GetCpuUsagePercent() > this._upperLimitPercent) return false;
            return true;
        }
    }

    class MaxMemoryUsagePolicy : IMachineSnapshotPolicy
    {
        private int _upperLimitPercent = 100;

        public MachineSnapshotPolicyEventType PolicyEventType
        {
            get { return MachineSnapshotPolicyEventType.Ram; }
        }

        public void Configure(Conf.MachineSnapshotConfiguration config)
        {
            this._upperLimitPercent = config.MaxPercentMemory;
        }

        public bool Holds()
        {
            // When memory usage falls back to 0, this check holds for any non-negative limit.
            if (MachineUtils.GetMemoryUsagePercent() > this._upperLimitPercent) return false;
            return true;
        }
    }
}
