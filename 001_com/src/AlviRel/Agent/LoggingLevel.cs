/*
 * Ordered logging levels, from None through All.
 */
namespace AlviRel.Agent
{
    public enum LoggingLevel
    {
        None,
        Error,
        Info,
        Debug,
        Verbose,
        All
    }
}
