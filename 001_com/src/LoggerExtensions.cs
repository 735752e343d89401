/*
 * Derives one level from an ILogger by probing IsEnabled from Trace up to Fatal and returning the
 * first enabled level.
 */
using AlviRel.Log;

static class LoggerExtensions
{

	public static LogLevel GetLevel(this AlviRel.Log.ILogger logger)
	{
		if (logger.IsEnabled(LogLevel.Trace))
		{
			return LogLevel.Trace;
		}
		if (logger.IsEnabled(LogLevel.Debug))
		{
			return LogLevel.Debug;
		}
		if (logger.IsEnabled(LogLevel.Info))
		{
			return LogLevel.Info;
		}
		if (logger.IsEnabled(LogLevel.Warn))
		{
			return LogLevel.Warn;
		}
		if (logger.IsEnabled(LogLevel.Error))
		{
			return LogLevel.Error;
		}
		if (logger.IsEnabled(LogLevel.Fatal))
		{
			return LogLevel.Fatal;
		}
		// Reached only when no level is enabled, for example with NullBoostLogger.
		return LogLevel.Off;
	}

}
