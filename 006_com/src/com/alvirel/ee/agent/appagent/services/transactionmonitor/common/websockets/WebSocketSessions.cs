/*
 * Exposes a static resetMappings that has no effect, and a holder for a single NLog logger
 * reference.
 */
using NLog;
using NLog.Config;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.websockets
{
    public class WebSocketSessions
    {
        public static void resetMappings()
        {
        }
        internal sealed class LoggerHolder {
            internal NLog.Logger logger;
            internal LoggerHolder() { }
        }
    }
}
