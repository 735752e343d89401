// Part of the profiler host example (stand-in for the native profiler): the "instrumented" calls it can
// play, one static method each, named on the command line with --call.
namespace ProfilerHost
{
    internal static partial class Calls
    {
    }
}
