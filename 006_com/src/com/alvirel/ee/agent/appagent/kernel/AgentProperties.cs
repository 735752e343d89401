/*
 * Holds agent-wide settings in one process-wide object. The static constructor builds that object
 * and registers it with AgentPropertiesBase, and getInstance returns it. Runtime flags such as
 * premain, IBM binary and Sun JVM are delegated to a JavaAgentProperties kept inside an
 * AgentPropertiesState. Agent type, directories and version are read from the install manager
 * stored in the same state.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.agent.appagent.kernel
{
    public class AgentProperties : AgentPropertiesBase, IAgentProperties
    {
        private static readonly AgentProperties instance;

        /// <summary>
        /// Runs once, before the class is first used. Registering the instance here lets code that
        /// only knows AgentPropertiesBase reach this same object.
        /// </summary>
        static AgentProperties()
        {
            AgentProperties.instance = new AgentProperties();
            AgentPropertiesBase.setIAgentProperties(AgentProperties.instance);
        }

        /// <summary>
        /// The install-manager getters below dereference state.installManager directly, so
        /// setInstallManager must already have supplied a non-null manager before they are called.
        /// </summary>
        private AgentPropertiesState state = new AgentPropertiesState();

        private string agentVersion;

        /// <summary>
        /// Each new AgentProperties gets its own JavaAgentProperties, so flags set on one instance
        /// do not show up on another.
        /// </summary>
        public AgentProperties()
        {
            this.state.javaAgentProperties = new JavaAgentProperties();
        }

        public virtual AccountProfile getAccountProfile()
        {
            return this.accountProfile;
        }

        public static AgentProperties getInstance()
        {
            return AgentProperties.instance;
        }

        public virtual void setAccountProfile(AccountProfile newProfile)
        {
            this.accountProfile = newProfile;
        }

        public virtual string getAgentVersion()
        {
            return this.agentVersion;
        }

        /// <summary>
        /// The version and the runtime flags use internal setters, so only code in this assembly
        /// can change them.
        /// </summary>
        internal virtual void setAgentVersion(string version)
        {
            this.agentVersion = version;
        }

        public virtual bool isIBMBinary()
        {
            return this.state.javaAgentProperties.isIBMBinary();
        }

        internal virtual void setIbmBinary(bool ibmBinary)
        {
            this.state.javaAgentProperties.setIbmBinary(ibmBinary);
        }

        public virtual bool isSunJVM()
        {
            return this.state.javaAgentProperties.isSunJVM();
        }

        internal virtual void setSunJVM(bool sunJVM)
        {
            this.state.javaAgentProperties.setSunJVM(sunJVM);
        }

        public virtual bool isJavaAgent()
        {
            // The agent type is compared with two different values, so isJavaAgent and isDotNet
            // can never both be true at once.
            return this.state.installManager.getAgentType() == AgentType.APP_AGENT;
        }

        public virtual AgentType? getAgentType()
        {
            return this.state.installManager.getAgentType();
        }

        public virtual bool isDotNet()
        {
            return this.state.installManager.getAgentType() == AgentType.DOT_NET_APP_AGENT;
        }

        public virtual string getAgentRuntimeDir()
        {
            return this.state.installManager.getAgentRuntimeDir();
        }

        public virtual string getAgentInstallDir()
        {
            return this.state.installManager.getAgentInstallDir();
        }

        public virtual IAgentInstallManager getInstallManager()
        {
            return this.state.installManager;
        }

        public virtual bool isInPreMain()
        {
            return this.state.javaAgentProperties.isInPremain();
        }

        public virtual void setInPreMain(bool inPreMain)
        {
            this.state.javaAgentProperties.setInPremain(inPreMain);
        }

        public virtual void setInstallManager(IAgentInstallManager installManager)
        {
            this.state.installManager = installManager;
        }

        public virtual string getVersion()
        {
            return this.state.installManager.getVersion();
        }
    }
}
