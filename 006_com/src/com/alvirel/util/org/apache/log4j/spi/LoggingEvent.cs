/*
 * Carries one log call's level, message and exception unchanged, and Logger.forcedLog reads them
 * back. The constructor checks none of the three, but forcedLog needs a non-null level.
 */
using System;

namespace com.alvirel.util.org.apache.log4j.spi
{
    public class LoggingEvent
    {
        private readonly Level level;
        private readonly object message;
        private readonly Exception throwable;

        public LoggingEvent(Level level, object message, Exception throwable)
        {
            this.level = level;
            this.message = message;
            this.throwable = throwable;
        }

        public virtual Level getLevel()
        {
            return level;
        }

        public virtual object getMessage()
        {
            return message;
        }

        public virtual Exception getThrowable()
        {
            return throwable;
        }
    }
}
