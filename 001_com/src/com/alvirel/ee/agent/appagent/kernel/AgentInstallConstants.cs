/*
 * Names of the agent's configuration and log directories and of its configuration files.
 */
namespace com.alvirel.ee.agent.appagent.kernel {
    public class AgentInstallConstants {
        /// <summary>
        /// Being const, these values are copied into callers at compile time.
        /// </summary>
        public const string CONF_DIRECTORY = "conf";
        public const string LOGS_DIRECTORY = "logs";
        public const string APP_AGENT_CONFIG_FILE = "app-agent-config.xml";
        public const string CONTROLLER_INFO_FILE = "controller-info.xml";
        public const string OPEN_TELEMETRY_CONFIG_FILE = "open-telemetry.yml";
    }
}
