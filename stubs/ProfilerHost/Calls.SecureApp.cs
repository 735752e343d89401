// Part of the profiler host example (stand-in for the native profiler): process starts under the
// interceptor the agent puts on System.Diagnostics.Process.Start, which SecureApp's policy lets run
// or blocks.
using System;
using System.Diagnostics;
using System.Threading;

namespace ProfilerHost
{
    internal static partial class Calls
    {
        /// <summary>
        /// Starts "echo" and "touch" every 5 s until a start is blocked (the SecureApp service
        /// starts once the secapp dynamic service sees it enabled) or 2 minutes pass.
        /// </summary>
        internal static object ProcessStarts()
        {
            string result = null;
            for (int i = 0; i < 24 && (result == null || !result.Contains("blocked")); i++)
            {
                Thread.Sleep(5000);
                result = StartProcess("echo", "allowed") + ", " + StartProcess("touch", "/tmp/secapp-touched");
            }
            return result;
        }

        private static string StartProcess(string fileName, string arguments)
        {
            var process = new Process { StartInfo = new ProcessStartInfo(fileName, arguments) { UseShellExecute = false } };
            try
            {
                Program.Call(new[] { "Process Start" }, process, "System.Diagnostics.Process", "Start", new object[0], () => process.Start());
                process.WaitForExit();
                return fileName + " ran";
            }
            catch (Exception e)
            {
                return fileName + " blocked: " + (e.InnerException ?? e).Message;
            }
        }
    }
}
