
/*
 * Declares the logger-manager contract and the LogLevel scale.
 */
namespace AlviRel.Log
{
    internal interface ILogManager
    {
        ILogger GetLogger(string name);

        ILogger GetLogger(ref ILogger instance, string name);

        ILogger CreateNullLogger(ref ILogger instance);

        string GetLogFilesArchive(LogManager.LogCaptureParameters logCaptureParameters);
    }

    /// <summary>
    /// Same order and numbering as LogLevelType, so a value converts between the two by an explicit
    /// cast.
    /// </summary>
    public enum LogLevel
    {
        /* Val:0 */
        Trace,

        /* Val:1 */
        Debug,

        /* Val:2 */
        Info,

        /* Val:3 */
        Warn,

        /* Val:4 */
        Error,

        /* Val:5 */
        Fatal,

        /* Val:6 */
        Off,
    }
}
