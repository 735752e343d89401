/*
 * Builds an NLog-backed log manager from a configuration file. On any exception it writes the
 * message and stack trace through AgentOutput and returns a NullLogManager instead, so callers
 * never get an exception or null. The report itself is guarded, so a failing output path cannot
 * stop that fallback.
 */
using System;
using AlviRel.Common;
using AlviRel.Log.Nlog;

namespace AlviRel.Log
{
    internal class NLogLogger
    {
        public static ILogManager CreateNLogManager(string configPath)
        {
            try
            {
                return NLogManager.FromFileConfiguration(configPath);
            }
            catch (Exception e)
            {
                try
                {
                    AgentOutput.WriteLine($"AlviRel.Agent failed to initialize NLog with exception {e.Message}\r\n{e.StackTrace}");
                }
                catch (Exception)
                {
                }
            }
            return new NullLogManager();
        }
    }
}
