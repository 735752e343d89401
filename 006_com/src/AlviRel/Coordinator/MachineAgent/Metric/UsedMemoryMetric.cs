/*
 * Reports used physical memory in megabytes, computed as total minus available bytes and then
 * truncated to whole megabytes.
 */
using System;
using Microsoft.VisualBasic.Devices;

namespace AlviRel.Coordinator.MachineAgent.Metric
{
    internal class UsedMemoryMetric : TotalMemoryMetric
    {
        public UsedMemoryMetric(string rawName, int priority) : base(rawName, priority)
        {
        }

        protected override long? Fetch()
        {
            // Subtracting before dividing keeps precision: 8,589,934,592 − 2,147,483,648 bytes
            // gives 6144 MB.
            return (GetTotalMemoryInBytes() - GetFreeMemoryInBytes()) / bytes2Mbytes;
        }

        protected long GetFreeMemoryInBytes()
        {
            var ci = new ComputerInfo();
            return Convert.ToInt64(ci.AvailablePhysicalMemory);
        }
    }
}
