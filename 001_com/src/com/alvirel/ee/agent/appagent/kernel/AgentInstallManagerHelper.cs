/*
 * Supplies the install manager with its named logger and the fixed agent type DOT_NET_APP_AGENT.
 * initNodeDir does nothing, and setupJavaSpecificInfo returns false without reading its arguments.
 */
using AlviRel.Log;
using com.alvirel.ee.controller.api.constants;

namespace com.alvirel.ee.agent.appagent.kernel
{
    using ILogger = AlviRel.Log.ILogger;
    using ISelfServiceNameProvider = com.alvirel.ee.agent.resolver.ISelfServiceNameProvider;

    public class AgentInstallManagerHelper
    {
        internal static ILogger getAgentInstallManagerLogger()
        {
            // Each call asks LogManager for the logger named com.alvirel.AgentInstallManager; the
            // logger is not cached here.
            return LogManager.GetLogger("com.alvirel.AgentInstallManager");
        }

        internal static AgentType? getAppAgentType()
        {
            return AgentType.DOT_NET_APP_AGENT;
        }

        internal static void initNodeDir(AgentInstallManager agentInstallManager, string p)
        {
        }

        internal static bool setupJavaSpecificInfo(AgentInstallManager agentInstallManager, string installDir, ISelfServiceNameProvider selfServiceNameProvider, string baseDir)
        {
            return false;
        }
    }
}
