/*
 * Carries a fixed set of agent details, such as controller address, host identifier, directories,
 * version, registration data and IP addresses, which are set once through the constructor and read
 * back through getters; no member changes a field after construction.
 */
using com.alvirel.ee.agent.resolver;

namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{
	public class AgentInfo
	{
		public AgentInfo (string controllerHost, int controllerPort, string resolvedHostIdentifier, string installDir, string agentRuntimeDir, string logsDir, string version, AgentRegistrationInfo agentRegistrationInfo, string[] ipAddresses)
		{
			this.controllerHost = controllerHost;
			this.controllerPort = controllerPort;
			this.resolvedHostIdentifier = resolvedHostIdentifier;
			this.installDir = installDir;
			this.agentRuntimeDir = agentRuntimeDir;
			this.logsDir = logsDir;
			this.version = version;
			this.agentRegistrationInfo = agentRegistrationInfo;
			this.ipAddresses = ipAddresses;
		}

		private readonly string controllerHost;
		private readonly int controllerPort;
		private readonly string resolvedHostIdentifier;
		private readonly string installDir;
		private readonly string version;
		private readonly AgentRegistrationInfo agentRegistrationInfo;
        private readonly string agentRuntimeDir;
		private readonly string logsDir;
		private readonly string[] ipAddresses;

		public virtual string getControllerHost ()
		{
			return controllerHost;
		}

		public virtual int getControllerPort ()
		{
			return controllerPort;
		}

		public virtual string getResolvedHostIdentifier ()
		{
			return resolvedHostIdentifier;
		}

		public virtual string getInstallDir ()
		{
			return installDir;
		}

		public virtual string getAgentRuntimeDir ()
		{
			return agentRuntimeDir;
		}

		public virtual string getLogsDir ()
		{
			return logsDir;
		}

		public virtual string getVersion ()
		{
			return version;
		}

		public virtual AgentRegistrationInfo getAgentRegistrationInfo ()
		{
			return agentRegistrationInfo;
		}

		/// <summary>
		/// Returns the stored array itself rather than a copy, so element changes made by one
		/// caller are seen by every later caller.
		/// </summary>
		public virtual string[] getIPAddresses ()
		{
			return ipAddresses;
		}
	}
}
