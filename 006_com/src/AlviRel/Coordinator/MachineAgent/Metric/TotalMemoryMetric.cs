/*
 * Reports total physical memory in megabytes, read through the Visual Basic ComputerInfo class.
 * Its byte and megabyte helpers are protected so that the memory metrics derived from it can reuse
 * them.
 */
using System;
using Microsoft.VisualBasic.Devices;

namespace AlviRel.Coordinator.MachineAgent.Metric
{
    internal class TotalMemoryMetric : AMetric
    {
        /// <summary>
        /// 1024 × 1024. Integer division truncates, so 17,179,869,184 bytes gives 16384 MB.
        /// </summary>
        public static readonly long bytes2Mbytes = 1048576;

        public TotalMemoryMetric(string rawName, int priority = 1) : base(rawName, priority)
        {
        }

        protected override long? Fetch()
        {
            return GetTotalMemoryInMBytes();
        }

        protected long GetTotalMemoryInBytes()
        {
            var ci = new ComputerInfo();
            return Convert.ToInt64(ci.TotalPhysicalMemory);
        }

        protected long GetTotalMemoryInMBytes()
        {
            return GetTotalMemoryInBytes() / bytes2Mbytes;
        }
    }
}
