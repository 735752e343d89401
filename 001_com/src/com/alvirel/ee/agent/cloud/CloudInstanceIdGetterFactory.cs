/*
 * Creates a new CloudInstanceIdGetter on every call. The logger, system properties and scheduled
 * executor arguments are accepted but neither passed on nor used.
 */
using com.alvirel.ee.agent.resolver;
using com.alvirel.ee.util.spi;
using AlviRel.Common.Translation;
using AlviRel.Log;

namespace com.alvirel.ee.agent.cloud
{
    using ILogger = AlviRel.Log.ILogger;

    public class CloudInstanceIdGetterFactory
    {
        public CloudInstanceIdGetter getInstance(ILogger logger, AgentSystemProperties agentSystemProperties, IAgentScheduledExecutorService agentExecutorService)
        {
            return new CloudInstanceIdGetter();
        }
    }
}
