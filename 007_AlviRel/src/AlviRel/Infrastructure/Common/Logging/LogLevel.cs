/*
 * Five log severities, ordered from Debug up to FatalError.
 */
namespace AlviRel.Infrastructure.Common.Logging
{
    public enum LogLevel
    {
        Debug,
        Information,
        Warning,
        Error,
        FatalError
    }
}
