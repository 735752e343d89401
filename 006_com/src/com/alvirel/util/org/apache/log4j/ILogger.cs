/*
 * Minimal logger contract: a debug-enabled check plus debug and info writes.
 */
using System;

namespace com.alvirel.util.org.apache.log4j
{
    public interface ILogger
    {
        bool isDebugEnabled();

        void debug(object message);

        void info(object message);
    }
}
