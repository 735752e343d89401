/*
 * Reports available physical memory as a whole-number percentage of total memory, using the byte
 * helpers it inherits.
 */
namespace AlviRel.Coordinator.MachineAgent.Metric
{
    internal class FreeMemoryMetricPercent : UsedMemoryMetric
    {
        public FreeMemoryMetricPercent(string rawName, int priority) : base(rawName, priority)
        {
        }
        
        protected override long? Fetch()
        {
            // Integer math: with 8,000,000,000 bytes total the divider is 80,000,000, and
            // 2,000,000,000 bytes free gives 25.
            var divider = GetTotalMemoryInBytes() / 100;
            return GetFreeMemoryInBytes() / divider;
        }
    }
}
