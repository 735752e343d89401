/*
 * Marks Emit on Serilog's SafeAggregateSink as an instrumentation point labelled
 * Serilog.Logger.Dispatch; the log event arrives untyped and can be read through ILogEvent.
 */
using AlviRel.Agent.Instrumentors;
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.Loggers.Serilog
{
    [RuntimeTarget(
        "Serilog.Core.Sinks.SafeAggregateSink, Serilog",
        MinimumSupportedVersion = "2.0")]
    [NugetPackage("Serilog", Versions = "[2.0,)")]
    public interface ISafeAggregateSink
    {
        [InstrumentationPoint("Serilog.Logger.Dispatch")]
        void Emit(
            [RuntimeType("Serilog.Events.LogEvent, Serilog")]
            object logEvent);
    }
}
