/*
 * Creates IADLogger instances. Named loggers are built over a lazily created AlviRel logger, and
 * any failure during creation falls back to a logger over one made by CreateNullLogger, after the
 * error has been written to the agent output. Existing loggers can also be wrapped in a
 * RateLimitLogger.
 */
using System;

namespace com.alvirel.ee.agent.util.log4j
{
    class ADLoggerFactory
    {
        /// <summary>
        /// Uses the simple type name without its namespace, so types with the same name in
        /// different namespaces share a logger name.
        /// </summary>
        public static IADLogger getLogger(Type type)
        {
            return getLogger(type.Name);
        }

        public static IADLogger getLogger(String name)
        {
            try
            {
                return new ADLogger(new AlviRel.Log.LazyLogger(name));
            }

            catch (Exception ex)
            {
                AlviRel.Common.AgentOutput.WriteLine(string.Format("Failed to create logger. Name = {0}, Exception = {1}", name, ex.ToString()));
                AlviRel.Log.ILogger nullLogger = null;
                return new ADLogger(AlviRel.Log.LogManager.CreateNullLogger(ref nullLogger));
            }
        }

        /// <summary>
        /// Debug and trace calls are left unlimited by this overload, since it passes false for
        /// both limit flags.
        /// </summary>
        public static IADLogger getRateLimitLogger(IADLogger logger, int threshold, long minimumIntervalInMSec)
        {
            return new RateLimitLogger(logger, threshold, minimumIntervalInMSec);
        }

        public static IADLogger getRateLimitLogger(IADLogger logger, int threshold, long minimumIntervalInMSec, bool limitDebug, bool limitTrace)
        {
            return new RateLimitLogger(logger, threshold, minimumIntervalInMSec, limitDebug, limitTrace);
        }
    }
}
