/*
 * Six instances, TRACE through FATAL, each wrap one NLog level, and Logger reads nlogLevel both to
 * filter and to tag events. The protected constructor means only subclasses can add further
 * levels.
 */
namespace com.alvirel.util.org.apache.log4j
{
    /// <summary>
    /// A log4j level, backed by the NLog level of the same name.
    /// </summary>
    public class Level
    {
        public static readonly Level TRACE = new Level(NLog.LogLevel.Trace);
        public static readonly Level DEBUG = new Level(NLog.LogLevel.Debug);
        public static readonly Level INFO = new Level(NLog.LogLevel.Info);
        public static readonly Level WARN = new Level(NLog.LogLevel.Warn);
        public static readonly Level ERROR = new Level(NLog.LogLevel.Error);
        public static readonly Level FATAL = new Level(NLog.LogLevel.Fatal);

        /// <summary>
        /// Internal, so Logger can hand it to NLog while code outside the assembly works only with
        /// the constants.
        /// </summary>
        internal readonly NLog.LogLevel nlogLevel;

        protected Level(NLog.LogLevel nlogLevel)
        {
            this.nlogLevel = nlogLevel;
        }

        public override string ToString()
        {
            // The NLog name upper-cased with the invariant culture, so Warn prints as "WARN".
            return nlogLevel.Name.ToUpperInvariant();
        }
    }
}
