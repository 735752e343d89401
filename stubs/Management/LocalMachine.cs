// Part of the WMI stand-in (System.Management): the instances of its classes, read from this machine.
// Win32_Process and Win32_PerfRawData_PerfProc_Process have one instance per process under /proc, the latter
// also the idle process (IDProcess 0, Idle) from /proc/stat; Win32_ProcessStartTrace's events are processes
// that appear under /proc; Win32_Service.Name='<name>' is the service's registry key
// HKLM\SYSTEM\CurrentControlSet\services\<name>, its PathName the ImagePath value. Any other class is invalid,
// as the IIS classes (W3SVC, HTTP request queues) are on a Windows machine without IIS. A process is named as
// Mono's Process.ProcessName names it (the program's assembly for the process itself, mono-sgen for another
// Mono process). CPU times and timestamps are in 100 ns: a process's user and system time from
// /proc/<pid>/stat, the idle process's the idle and iowait time of all processors; PrivateBytes is the
// process's anonymous memory in RAM and swap (RssAnon, VmSwap), WorkingSetSize its resident memory (VmRSS).
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace System.Management
{
    internal static class LocalMachine
    {
        private const string ServicesKey = @"SYSTEM\CurrentControlSet\services\";
        private const int ClockTicksPerSecondName = 2;
        private static readonly ulong ClockTicksPerSecond = (ulong)sysconf(ClockTicksPerSecondName);

        public static IDictionary<string, object> Service(string name)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ServicesKey + name))
            {
                if (key == null)
                {
                    throw new ManagementException("Not found");
                }
                return Instance("Name", name, "PathName", key.GetValue("ImagePath") as string);
            }
        }

        public static IEnumerable<IDictionary<string, object>> Instances(string className)
        {
            if (string.Equals(className, "Win32_Process", StringComparison.OrdinalIgnoreCase))
            {
                return EachProcess(ProcessIds(), pid => Instance("ProcessId", (uint)pid, "Name", Name(pid),
                    "CommandLine", CommandLine(pid), "WorkingSetSize", Kilobytes(pid, "VmRSS:") * 1024));
            }
            if (string.Equals(className, "Win32_PerfRawData_PerfProc_Process", StringComparison.OrdinalIgnoreCase))
            {
                ulong timestamp = (ulong)DateTime.UtcNow.ToFileTimeUtc();
                string[] processors = File.ReadLines("/proc/stat").First().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                List<IDictionary<string, object>> processes = EachProcess(ProcessIds(), pid => Instance("IDProcess", (uint)pid, "Name", Name(pid),
                    "PrivateBytes", Kilobytes(pid, "RssAnon:", "VmSwap:") * 1024, "PercentProcessorTime", ProcessorTime(pid), "TimeStamp_Sys100NS", timestamp));
                processes.Insert(0, Instance("IDProcess", 0u, "Name", "Idle", "PrivateBytes", 0UL,
                    "PercentProcessorTime", Ticks(processors[4]) + Ticks(processors[5]), "TimeStamp_Sys100NS", timestamp));
                return processes;
            }
            throw new ManagementException("Invalid class");
        }

        public static List<IDictionary<string, object>> StartTraces(IEnumerable<int> processIds)
        {
            return EachProcess(processIds, pid => Instance("ProcessID", (uint)pid, "ProcessName", Name(pid)));
        }

        public static List<int> ProcessIds()
        {
            var ids = new List<int>();
            foreach (string folder in Directory.GetDirectories("/proc"))
            {
                int pid;
                if (int.TryParse(Path.GetFileName(folder), out pid))
                {
                    ids.Add(pid);
                }
            }
            return ids;
        }

        /// <summary>
        /// A process that ends while it is read is left out.
        /// </summary>
        private static List<IDictionary<string, object>> EachProcess(IEnumerable<int> processIds, Func<int, IDictionary<string, object>> read)
        {
            var instances = new List<IDictionary<string, object>>();
            foreach (int pid in processIds)
            {
                try
                {
                    instances.Add(read(pid));
                }
                catch (Exception e) when (e is IOException || e is ArgumentException || e is InvalidOperationException)
                {
                }
            }
            return instances;
        }

        private static IDictionary<string, object> Instance(params object[] namesAndValues)
        {
            var instance = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                instance[(string)namesAndValues[i]] = namesAndValues[i + 1];
            }
            return instance;
        }

        private static string Name(int pid)
        {
            using (Process process = Process.GetProcessById(pid))
            {
                return process.ProcessName;
            }
        }

        private static string CommandLine(int pid)
        {
            string commandLine = File.ReadAllText("/proc/" + pid + "/cmdline").Replace('\0', ' ').TrimEnd();
            return commandLine.Length == 0 ? null : commandLine;
        }

        private static ulong ProcessorTime(int pid)
        {
            string stat = File.ReadAllText("/proc/" + pid + "/stat");
            string[] fields = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
            return Ticks(fields[11]) + Ticks(fields[12]);
        }

        private static ulong Kilobytes(int pid, params string[] names)
        {
            ulong sum = 0;
            foreach (string line in File.ReadLines("/proc/" + pid + "/status"))
            {
                if (names.Any(line.StartsWith))
                {
                    sum += ulong.Parse(line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)[1], CultureInfo.InvariantCulture);
                }
            }
            return sum;
        }

        private static ulong Ticks(string clockTicks)
        {
            return ulong.Parse(clockTicks, CultureInfo.InvariantCulture) * 10000000 / ClockTicksPerSecond;
        }

        [DllImport("libc")]
        private static extern long sysconf(int name);
    }
}
