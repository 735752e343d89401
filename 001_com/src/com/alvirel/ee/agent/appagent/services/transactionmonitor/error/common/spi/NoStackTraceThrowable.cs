using System;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.common.spi
{
    /// <summary>
    /// An exception type that carries only a message.
    /// </summary>
    public class NoStackTraceThrowable : Exception
    {
        /// <summary>
        /// Constructs an <code>NoStackTraceThrowable</code> with the specified
        /// message.
        /// </summary>
        /// <param name="message"> the detail message. </param>
        public NoStackTraceThrowable(string message) : base(message)
        {
        }
    }
}
