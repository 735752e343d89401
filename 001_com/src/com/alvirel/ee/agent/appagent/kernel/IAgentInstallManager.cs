/*
 * Declares the agent's install view: agent type, node directory name, runtime, install, base, conf
 * and log paths, plus node-name state, version, registration status and a directory resolver.
 */
using com.alvirel.ee.controller.api.constants;


namespace com.alvirel.ee.agent.appagent.kernel
{
    public interface IAgentInstallManager
    {
        /// <summary>
        /// Nullable return, so callers handle a missing agent type.
        /// </summary>
        AgentType? getAgentType();
        string getNodeDirName();
        string getAgentRuntimeDir();
        string getInstallDir();
        string getBaseDir();
        string getBaseConfDirectory();
        string getConfDirectory();
        /// <summary>
        /// The only directory getter that takes a node name.
        /// </summary>
        string getAgentLogDirectory(string nodeName);
        bool isNodeNameSet();
        void setNodeName(string nodeName);
        void resetLoggerToLog4jLogger();
        string getVersion();
        bool isUnableToRegister();
        IAgentDirectoryResolver getAgentDirectoryResolver();
        void setAgentRuntimeDirConfigured(bool agentRuntimeDirConfigured);

        string getRuntimeConfDirectory();

        bool isDataPipelineEnabled();
    }
}
