/*
 * Unwraps the plain .NET value held in a Serilog ScalarValue, for Serilog 2.0 and later.
 */
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Common.Utilities.Reflection.Internal;
using AlviRel.Common.Utilities.TestUtils;
using AlviRel.Common.Utilities.TypeUtils;

namespace AlviRel.Agent.Interceptors.Loggers.Serilog
{
    [RuntimeTarget(
        "Serilog.Events.ScalarValue, Serilog",
        MinimumSupportedVersion = "2.0")]
    [NugetPackage("Serilog", Versions = "[2.0,)")]
    public interface IScalarValue
    {
        object Value { get; }
    }
}
