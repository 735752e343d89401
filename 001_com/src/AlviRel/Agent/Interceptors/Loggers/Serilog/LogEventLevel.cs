/*
 * Mirrors Serilog's six log levels, in order from Verbose up to Fatal.
 */
namespace AlviRel.Agent.Interceptors.Loggers.Serilog
{
    public enum LogEventLevel
    {
        Verbose,
        Debug,
        Information,
        Warning,
        Error,
        Fatal
    }
}
