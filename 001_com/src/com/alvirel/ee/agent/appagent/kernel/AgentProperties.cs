/*
 * Holds agent-wide properties in one process-wide instance, which is handed to setIAgentProperties
 * as soon as the type is initialized. Version, account profile and two Java-runtime flags are
 * stored locally. Agent type, directories and getVersion are read through an install manager
 * instead, so setInstallManager must run before those getters are called.
 */
namespace com.alvirel.ee.agent.appagent.kernel
{
    using com.alvirel.ee.agent.appagent.kernel.spi;
    using com.alvirel.ee.controller.api.constants;
    using com.alvirel.ee.controller.api.dto;

    public class AgentProperties : AgentPropertiesBase, IAgentProperties
    {
        /// <summary>
        /// Static field initializers run before the static constructor body, so INSTANCE already
        /// exists when it is registered below.
        /// </summary>
        private static readonly AgentProperties INSTANCE = new AgentProperties();
        private readonly JavaAgentProperties javaAgentProperties = new JavaAgentProperties();
        private IAgentInstallManager installManager;
        private string version;
        private AccountProfile accountProfile;
        static AgentProperties()
        {
            setIAgentProperties(INSTANCE);
        }
        public virtual AccountProfile getAccountProfile()
        {
            return accountProfile;
        }
        public static AgentProperties getInstance()
        {
            return INSTANCE;
        }
        public virtual void setAccountProfile(AccountProfile newProfile)
        {
            accountProfile = newProfile;
        }
        public virtual string getAgentVersion()
        {
            return version;
        }
        /// <summary>
        /// getAgentVersion returns this stored value, which is separate from getVersion; getVersion
        /// asks the install manager instead.
        /// </summary>
        internal virtual void setVersion(string version)
        {
            this.version = version;
        }
        public virtual bool isSunJVM()
        {
            return javaAgentProperties.isSunJVM();
        }
        internal virtual void setSunJVM(bool sunJVM)
        {
            javaAgentProperties.setSunJVM(sunJVM);
        }
        /// <summary>
        /// A null agent type compares unequal to APP_AGENT here, so this returns false rather than
        /// throwing.
        /// </summary>
        public virtual bool isJavaAgent()
        {
            return installManager.getAgentType() == AgentType.APP_AGENT;
        }
        public virtual AgentType? getAgentType()
        {
            return installManager.getAgentType();
        }
        /// <summary>
        /// GetValueOrDefault turns a null agent type into the enum's default value before the
        /// comparison.
        /// </summary>
        public virtual bool isDotNet()
        {
            return installManager.getAgentType().GetValueOrDefault() == AgentType.DOT_NET_APP_AGENT;
        }
        public virtual bool isPythonAgent()
        {
            return installManager.getAgentType().GetValueOrDefault() == AgentType.PYTHON_APP_AGENT;
        }
        public virtual string getAgentRuntimeDir()
        {
            return installManager.getAgentRuntimeDir();
        }
        public virtual string getAgentInstallDir()
        {
            return installManager.getInstallDir();
        }
        public virtual IAgentInstallManager getInstallManager()
        {
            return installManager;
        }
        public virtual bool isInPreMain()
        {
            return javaAgentProperties.isInPremain();
        }
        public virtual void setInPreMain(bool inPreMain)
        {
            javaAgentProperties.setInPremain(inPreMain);
        }
        /// <summary>
        /// Until this is called, every getter that calls into installManager throws a
        /// NullReferenceException, while getInstallManager returns null.
        /// </summary>
        public virtual void setInstallManager(IAgentInstallManager installManager)
        {
            this.installManager = installManager;
        }
        public virtual string getVersion()
        {
            return installManager.getVersion();
        }
    }
}

namespace com.alvirel.ee.agent.appagent.kernel
{
    /// <summary>
    /// Two mutable flags, both false until set, which AgentProperties reads and writes through its
    /// Sun JVM and pre-main accessors.
    /// </summary>
    sealed class JavaAgentProperties
    {

        private bool inPremain = false;
        private bool sunJVM = false;

        public bool isInPremain()
        {
            return inPremain;
        }

        public void setInPremain(bool inPremain)
        {
            this.inPremain = inPremain;
        }

        public bool isSunJVM()
        {
            return sunJVM;
        }

        public void setSunJVM(bool sunJVM)
        {
            this.sunJVM = sunJVM;
        }
    }
}
