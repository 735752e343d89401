/*
 * Reads machine-wide CPU and physical memory usage as whole percentages, for snapshot summaries
 * and for the CPU and memory policies.
 */
using System;
using System.Diagnostics;
using Microsoft.VisualBasic.Devices;

namespace AlviRel.Coordinator.MachineSnapshot
{
    static class MachineUtils
    {
        private static readonly Log.LazyLogger Log = new Log.LazyLogger("com.alvirel.snapshot.MachineUtils");
        private static readonly ComputerInfo Computer = new ComputerInfo();
        private static readonly CLRPerfCounters.PerformanceCounterWrapper TotalCpuCounter = new CLRPerfCounters.PerformanceCounterWrapper("Processor", "% Processor Time", "_Total");
        /// <summary>
        /// Set after the first fallback, so the invalid-memory message is logged at Warn once and
        /// at Debug afterwards.
        /// </summary>
        private static bool _incorrectTotalPhysicalMemoryWarned = false;

        public static int GetCpuUsagePercent()
        {
            // Reads the _Total processor time counter and converts it to int, rounding to the
            // nearest whole percent.
            return Convert.ToInt32(TotalCpuCounter.NextValue());
        }

        public static int GetMemoryUsagePercent()
        {
            ulong total = Computer.TotalPhysicalMemory;
            ulong availableBytes = Computer.AvailablePhysicalMemory;

            // Requires a non-zero total that is no smaller than available memory; otherwise usage
            // falls back to 0.
            if (total >= availableBytes && total > 0)
            {
                try
                {
                    // Integer arithmetic truncates the result: 16 GiB total with 4 GiB available
                    // gives 12 GiB × 100 / 16 GiB = 75.
                    return Convert.ToInt32((total - availableBytes) * 100 / total);
                }
                catch (Exception)
                {
                    // Falls through to returning 0.
                }
            }

            Log.Log(_incorrectTotalPhysicalMemoryWarned ? AlviRel.Log.LogLevel.Debug : AlviRel.Log.LogLevel.Warn, $"Returning machine memory usage as 0. Need non zero total bytes ({total}) >= available bytes ({availableBytes}).");
            _incorrectTotalPhysicalMemoryWarned = true;
            return 0;
        }
    }
}
