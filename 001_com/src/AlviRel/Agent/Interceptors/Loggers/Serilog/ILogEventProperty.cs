/*
 * Reads the name and value of a Serilog LogEventProperty; Value stays an untyped object of runtime
 * type LogEventPropertyValue, which IScalarValue can read when it is a scalar.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.Loggers.Serilog
{
    [RuntimeTarget(
        "Serilog.Events.LogEventProperty, Serilog",
        MinimumSupportedVersion = "2.0")]
    [NugetPackage("Serilog", Versions = "[2.0,)")]
    public interface ILogEventProperty
    {
        string Name { get; }

        [RuntimeType("Serilog.Events.LogEventPropertyValue, Serilog")]
        object Value { get; }
    }
}
