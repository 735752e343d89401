/*
 * Metric path strings for hardware resources, made of '|'-separated segments that go from a group
 * down to a single measurement. CPU, memory, network and disk values each get a name. The memory
 * entries come in pairs of absolute megabytes and percentage, for both used and free memory. Disk
 * entries cover read and write rates in operations and in KB per second, as well as free space as
 * a percentage and in megabytes. Because they are const strings, their values are copied into any
 * code that uses them when it is compiled.
 */
namespace AlviRel.Coordinator.MachineAgent.Metric
{
    internal class HardwareMetricsConstants
    {
        public const string CpuBusy = "Hardware Resources|CPU|%Busy";
        public const string CpuIdle = "Hardware Resources|CPU|%Idle";

        public const string MemoryTotalMb = "Hardware Resources|Memory|Total (MB)";
        public const string MemoryUsedMb = "Hardware Resources|Memory|Used (MB)";
        public const string MemoryUsedPercent = "Hardware Resources|Memory|Used %";
        public const string MemoryFreePercent = "Hardware Resources|Memory|Free %";
        public const string MemoryFreeMb = "Hardware Resources|Memory|Free (MB)";
        public const string NetworkIncomingPacketsPerSec = "Hardware Resources|Network|Incoming packets/sec";
        public const string NetworkOutgoingPacketsPerSec = "Hardware Resources|Network|Outgoing packets/sec";
        public const string NetworkIncomingKbPerSec = "Hardware Resources|Network|Incoming KB/sec";
        public const string NetworkOutgoingKbPerSec = "Hardware Resources|Network|Outgoing KB/sec";
        public const string DiskReadsPerSec = "Hardware Resources|Disks|Reads/sec";
        public const string DiskWritesPerSec = "Hardware Resources|Disks|Writes/sec";
        public const string DiskReadsKbPerSec = "Hardware Resources|Disks|KB read/sec";
        public const string DiskWritesKbPerSec = "Hardware Resources|Disks|KB written/sec";
        public const string DiskPercentFree = "Hardware Resources|Disks|% Free";
        public const string DiskMbFree = "Hardware Resources|Disks|MB Free";
    }
}
