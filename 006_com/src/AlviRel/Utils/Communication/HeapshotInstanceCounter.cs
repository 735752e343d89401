using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using AlviRel.Agent.Communication.IPC.Proto;

namespace AlviRel.Utils.Communication
{
    /// <summary>
    /// Counts the live instances per class of a Mono process that runs with the log profiler's
    /// heap shots on demand (--profile=log:heapshot=ondemand,port=N,output=FILE, read from
    /// /proc/pid/cmdline): asks the profiler's command port for a heap shot and reads it from the
    /// profiler's output with mprof-report.
    /// </summary>
    internal class HeapshotInstanceCounter : IInstanceCounter
    {
        private const int HeapShotTimeoutMs = 30000;
        private static readonly Regex ClassRow = new Regex(@"^\s*(\d+)\s+(\d+)\s+\d+\s+(\S.*)$");

        public GetInstanceCountsResponse GetInstanceCounts(int pid)
        {
            string[] options = ProfilerOptions(pid);
            if (options == null)
            {
                throw new InvalidOperationException($"Process {pid} runs without the log profiler's heap shots on demand");
            }
            string output = Option(options, "output");
            output = Path.IsPathRooted(output) ? output : Path.Combine($"/proc/{pid}/cwd", output);
            int shotsBefore = HeapShots(output).Count;
            using (var client = new TcpClient("127.0.0.1", int.Parse(Option(options, "port"))))
            {
                byte[] command = Encoding.ASCII.GetBytes("heapshot\n");
                client.GetStream().Write(command, 0, command.Length);
            }
            List<string> shots;
            var watch = Stopwatch.StartNew();
            while ((shots = HeapShots(output)).Count <= shotsBefore)
            {
                if (watch.ElapsedMilliseconds > HeapShotTimeoutMs)
                {
                    throw new TimeoutException($"No heap shot of process {pid} within {HeapShotTimeoutMs} ms");
                }
                Thread.Sleep(500);
            }
            var response = new GetInstanceCountsResponse();
            foreach (string line in shots.Last().Split('\n'))
            {
                Match row = ClassRow.Match(line);
                if (row.Success)
                {
                    response.Instances.Add(new InstanceInfo { ClassName = row.Groups[3].Value.Trim(), ShallowSize = ulong.Parse(row.Groups[1].Value), Count = ulong.Parse(row.Groups[2].Value) });
                }
            }
            return response;
        }

        /// <summary>
        /// The log profiler's options of the process, null when it takes no heap shots on demand
        /// through a command port into an output file.
        /// </summary>
        internal static string[] ProfilerOptions(int pid)
        {
            string profile = File.ReadAllText($"/proc/{pid}/cmdline").Split('\0').FirstOrDefault(a => a.StartsWith("--profile=log:"));
            string[] options = profile?.Substring("--profile=log:".Length).Split(',');
            return options != null && options.Contains("heapshot=ondemand") && Option(options, "port") != null && Option(options, "output") != null ? options : null;
        }

        private static string Option(string[] options, string name)
        {
            return options.Where(o => o.StartsWith(name + "=")).Select(o => o.Substring(name.Length + 1)).FirstOrDefault();
        }

        /// <summary>
        /// The heap shots mprof-report lists in the file, each as its text.
        /// </summary>
        private static List<string> HeapShots(string output)
        {
            var report = new ProcessStartInfo("mprof-report", "--reports=heapshot --verbose \"" + output + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            string text;
            using (Process process = Process.Start(report))
            {
                text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
            return Regex.Split(text, @"(?m)^\s*Heap shot \d+ at").Skip(1).ToList();
        }
    }
}
