/*
 * Creates named loggers, fills ref logger slots, supplies null loggers and archives log files
 * according to capture parameters.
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
}
