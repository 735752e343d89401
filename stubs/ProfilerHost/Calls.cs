// Part of the profiler host example (stand-in for the native profiler): the "instrumented" calls it can
// play, one static method each, named on the command line with --call.
using System.Threading;

namespace ProfilerHost
{
    internal static partial class Calls
    {
        /// <summary>
        /// Waits 15 s: the agent registers the BTs and backends of the calls before it (every 10 s), so
        /// the exit calls of the calls after it are reported in its metrics.
        /// </summary>
        internal static object Pause()
        {
            Thread.Sleep(15000);
            return "15 s";
        }
    }
}
