using System.Threading;
using AlviRel.Utils.Extensions;

namespace AlviRel.Log.Boost
{
    /// <summary>
    /// Hands out loggers that write through the profiler's LOG function, each starting at the level
    /// the profiler's logging configuration gives its channel.
    /// </summary>
    internal class BoostLogManager : ILogManager
    {
        public ILogger GetLogger(string name)
        {
            ILogger instance = null;
            return GetLogger(ref instance, name);
        }

        public ILogger GetLogger(ref ILogger instance, string name)
        {
            return LazyInitializer.EnsureInitialized(ref instance, () => new BoostLogger(name, LoggerAPI.GetChannelLogLevel(name)));
        }

        public ILogger CreateNullLogger(ref ILogger instance)
        {
            return LazyInitializer.EnsureInitialized(ref instance, () => new NullBoostLogger());
        }

        public string GetLogFilesArchive(LogManager.LogCaptureParameters logCaptureParameters)
        {
            return LoggingConfigurationExtension.GetLogFilesArchive(logCaptureParameters);
        }
    }
}
