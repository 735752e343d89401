/*
 * Carries the agent's controller host and port, resolved host identifier, install, runtime,
 * configuration and log directories, version, registration info, IP addresses and proxy credential
 * as one value. The constructor sets it once, and the accessors only read it afterwards.
 * isEphemeral is the one member that computes anything, and it defers to the registration info.
 */
using com.alvirel.ee.agent.resolver;
using com.alvirel.ee.util.httpclient;

namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{
	/*
	 * Hold an immutable copy of tier/agent level info required by AgentSide/ControllerSide to construct their configs
	 */
	public class AgentInfo
	{

        private readonly string controllerHost;
		private readonly int controllerPort;
		private readonly string resolvedHostIdentifier;
		private readonly string installDir;
		private readonly string agentRuntimeDir;
		private readonly string confDir;
		private readonly string logsDir;
		private readonly string version;
		private readonly AgentRegistrationInfo agentRegistrationInfo;
		private readonly string[] ipAddresses;
		private readonly HttpProxyCredential httpProxyCredential;

        /// <summary>
        /// Every argument is stored as given, with no null or range checks. The ipAddresses array
        /// is kept by reference, so a caller that later changes its elements changes what
        /// getIPAddresses returns.
        /// </summary>
        public AgentInfo(string controllerHost, int controllerPort, string resolvedHostIdentifier, string installDir, string agentRuntimeDir, string confDir, string logsDir, string version, AgentRegistrationInfo agentRegistrationInfo, string[] ipAddresses, HttpProxyCredential httpProxyCredential)
		{

			this.controllerHost = controllerHost;
			this.controllerPort = controllerPort;
			this.resolvedHostIdentifier = resolvedHostIdentifier;
			this.installDir = installDir;
			this.agentRuntimeDir = agentRuntimeDir;
			this.confDir = confDir;
			this.logsDir = logsDir;
			this.version = version;
			this.agentRegistrationInfo = agentRegistrationInfo;
			this.ipAddresses = ipAddresses;
			this.httpProxyCredential = httpProxyCredential;
		}

		/* Accessor methods */

		public virtual string getControllerHost()
		{
			return controllerHost;
		}

		public virtual int getControllerPort()
		{
			return controllerPort;
		}

		public virtual string getResolvedHostIdentifier()
		{
			return resolvedHostIdentifier;
		}

		public virtual string getInstallDir()
		{
			return installDir;
		}

		public virtual string getAgentRuntimeDir()
		{
			return agentRuntimeDir;
		}

		public virtual string getConfDir()
		{
			return confDir;
		}

		public virtual string getLogsDir()
		{
			return logsDir;
		}

		public virtual string getVersion()
		{
			return version;
		}

		public virtual AgentRegistrationInfo getAgentRegistrationInfo()
		{
			return agentRegistrationInfo;
		}

		public virtual string[] getIPAddresses()
		{
			return ipAddresses;
		}

		public virtual HttpProxyCredential getHttpProxyCredential()
		{
			return httpProxyCredential;
		}

        /// <summary>
        /// Reads the ephemeral flag from the stored registration info rather than from a field of
        /// its own. If the constructor received null for agentRegistrationInfo, this call throws
        /// NullReferenceException.
        /// </summary>
        public virtual bool isEphemeral()
		{
			return agentRegistrationInfo.isEphemeralNode();
		}

    } //end of AgentInfo
}
