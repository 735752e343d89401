/*
 * Holds the agent's directory layout and identity: version, agent type, base, install and conf
 * directories, plus mutable node, runtime-directory and data-pipeline settings. The constructor
 * works out the conf paths and passes the half-built instance to
 * AgentInstallManagerHelper.setupJavaSpecificInfo. Only after that does it fix the runtime conf
 * directory, so anything that helper sets through the setters decides that path. Other code reads
 * the layout back through the getters, and getAgentLogDirectory combines the runtime directory
 * with a node name each time it is called.
 */
using AlviRel.Common;
using AlviRel.Log;
using AlviRel.Utils.Wrappers;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.resolver;
using com.alvirel.ee.controller.api.constants;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public class AgentInstallManager : IAgentInstallManager
    {
        /// <summary>
        /// Static and shared by every instance; resetLoggerToLog4jLogger replaces it for all of
        /// them.
        /// </summary>
        protected internal static ILogger logger = AgentInstallManagerHelper.getAgentInstallManagerLogger();
        private readonly AgentType? agentType;
        private readonly string baseDir;
        private readonly string installDir;
        private string nodeDirName;
        private string agentRuntimeDir;
        private bool nodeNameSet;
        private string agentVersion;
        private readonly AgentDirectoryResolver directoryResolver;
        private bool dataPipelineEnabled;
        private readonly string confDirectory;
        private readonly string baseConfDirectory;
        private readonly string agentRuntimeConfDirectory;
        private bool agentRuntimeDirConfigured;
        /// <summary>
        /// Static and rewritten by each constructor call, so isUnableToRegister on any instance
        /// reports the result from the most recently constructed one.
        /// </summary>
        private static bool unableToRegister;

        public AgentInstallManager(string version, string installDir, AgentType? agentType, ISelfServiceNameProvider selfServiceNameResolver,
            AgentDirectoryResolver directoryResolver, string baseDir)
        {
            this.agentVersion = version;
            this.installDir = installDir;
            this.agentType = agentType;
            this.baseDir = baseDir;
            // Always baseDir plus "conf", e.g. "/agent" becomes "/agent/conf" with a "/"
            // separator; the install conf path below is whatever the resolver returns for
            // installDir plus "conf".
            baseConfDirectory = baseDir + File.separator + "conf";
            confDirectory = directoryResolver.getConfDir(installDir + File.separator + "conf");
            this.directoryResolver = directoryResolver;
            // Receives this instance before agentRuntimeConfDirectory is assigned, so the runtime
            // dir and configured flag as they stand after this call decide the next line.
            unableToRegister = AgentInstallManagerHelper.setupJavaSpecificInfo(this, installDir, selfServiceNameResolver, baseDir);
            // Computed once: the install conf directory when the flag is false, otherwise
            // agentRuntimeDir plus "conf"; setters called later do not change it.
            agentRuntimeConfDirectory = !agentRuntimeDirConfigured ? confDirectory : (agentRuntimeDir + File.separator + "conf");
            AgentOutput.WriteLine("Agent runtime conf directory set to " + agentRuntimeConfDirectory);
            logger.Info("Agent runtime conf directory set to " + agentRuntimeConfDirectory);
        }

        public virtual AgentType? getAgentType()
        {
            return agentType;
        }

        public virtual string getAgentDescription()
        {
            return AgentDelegateFactory.getAgentDelegate().getAgentDescription();
        }

        public virtual void setNodeDirName(string nodeDirName)
        {
            this.nodeDirName = nodeDirName;
        }

        public virtual string getNodeDirName()
        {
            return nodeDirName;
        }

        public virtual void setAgentRuntimeDir(string agentRuntimeDir)
        {
            this.agentRuntimeDir = agentRuntimeDir;
        }

        public virtual string getAgentRuntimeDir()
        {
            return agentRuntimeDir;
        }

        public virtual string getInstallDir()
        {
            return installDir;
        }

        public virtual string getBaseDir()
        {
            return baseDir;
        }

        public virtual string getBaseConfDirectory()
        {
            return baseConfDirectory;
        }

        public virtual string getConfDirectory()
        {
            return confDirectory;
        }

        public virtual bool isDataPipelineEnabled()
        {
            return dataPipelineEnabled;
        }

        public virtual void setDataPipelineEnabled(bool dataPipelineEnabled)
        {
            this.dataPipelineEnabled = dataPipelineEnabled;
        }

        public virtual string getAgentLogDirectory(string nodeDirName)
        {
            // Uses the nodeDirName argument, not the stored field. Example: runtime dir "/rt" and
            // node "n1" give "/rt/logs", which the resolver may rewrite; if the result does not
            // already end in "n1" it becomes "/rt/logs/n1", otherwise it is returned as is.
            string logDir = agentRuntimeDir + File.separator + "logs";
            logDir = directoryResolver.getLogDir(logDir);
            if (!logDir.EndsWith(nodeDirName))
            {
                logDir = logDir + File.separator + nodeDirName;
            }
            return logDir;
        }

        public virtual void setNodeNameSet(bool nodeNameSet)
        {
            this.nodeNameSet = nodeNameSet;
        }

        public virtual bool isNodeNameSet()
        {
            return nodeNameSet;
        }

        public virtual void setNodeName(string nodeName)
        {
            // Nothing is stored here; node directory setup is left to
            // AgentInstallManagerHelper.initNodeDir, which is given this instance.
            AgentInstallManagerHelper.initNodeDir(this, nodeName);
        }

        public virtual string getVersion()
        {
            return agentVersion;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public virtual void resetLoggerToLog4jLogger()
        {
            logger = new LazyLogger("com.alvirel.AgentInstallManager");
        }

        public virtual bool isUnableToRegister()
        {
            return unableToRegister;
        }
        public virtual IAgentDirectoryResolver getAgentDirectoryResolver()
        {
            return directoryResolver;
        }

        public virtual void setAgentRuntimeDirConfigured(bool agentRuntimeDirConfigured)
        {
            this.agentRuntimeDirConfigured = agentRuntimeDirConfigured;
        }

        public virtual string getRuntimeConfDirectory()
        {
            return agentRuntimeConfDirectory;
        }
    }
}
