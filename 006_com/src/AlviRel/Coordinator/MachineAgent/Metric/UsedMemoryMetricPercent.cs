/*
 * Reports used memory as a percentage by subtracting the inherited free percentage from 100.
 */
namespace AlviRel.Coordinator.MachineAgent.Metric
{
    internal class UsedMemoryMetricPercent : FreeMemoryMetricPercent
    {
        public UsedMemoryMetricPercent(string rawName, int priority = 1) : base(rawName, priority)
        {
        }

        protected override long? Fetch()
        {
            var max = 100;
            var inverse = base.Fetch();
            if (inverse == null) return null;
            // For example, 25 percent free gives 75 percent used; the value is truncated, just as
            // the free percentage is.
            return max - inverse;
        }
    }
}
