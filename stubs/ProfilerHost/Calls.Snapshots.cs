// Part of the profiler host example (stand-in for the native profiler): requests whose business
// transactions end in error or slow, repeated for 15 s as an application's traffic would be: the agent
// registers a new business transaction with the controller within 10 s and takes snapshots only of
// registered ones.
using System;
using System.Diagnostics;
using System.Threading;

namespace ProfilerHost
{
    internal static partial class Calls
    {
        internal static object FailingRequests()
        {
            return Repeat("/orders/fail", () => throw new InvalidOperationException("order store unavailable"));
        }

        internal static object SlowRequests()
        {
            return Repeat("/orders/slow", () =>
            {
                Thread.Sleep(1000);
                return "done";
            });
        }

        private static object Repeat(string path, Func<object> body)
        {
            int requests = 0, errors = 0;
            for (var clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 15; requests++)
            {
                try
                {
                    Request(path, body);
                }
                catch (InvalidOperationException)
                {
                    errors++;
                }
                Thread.Sleep(500);
            }
            return requests + " requests to " + path + ", " + errors + " failed";
        }
    }
}
