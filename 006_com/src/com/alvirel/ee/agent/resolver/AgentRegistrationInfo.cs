/*
 * Describes how an agent registers: one or more application names, a component name (shown as Tier
 * by ToString), a node name, a runtime directory, several flags and an optional self-service name
 * provider. Every constructor funnels into the eleven-argument one, which rejects a null name set
 * and stores the rest as given. The node name can later be overridden through
 * setApplicationComponentNodeName. getApplicationComponentNodeName, Equals and GetHashCode use
 * that override, while isFullAgentRegistrationInfoSpecified and ToString read the constructor's
 * value.
 */
using System;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;

namespace com.alvirel.ee.agent.resolver
{
	/// <summary>
	/// Holds information about agent registration
	/// </summary>
	public class AgentRegistrationInfo
	{
		/// <summary>
		/// Never null, because the full constructor throws on null. The caller's set is stored by
		/// reference, so later changes the caller makes to it show through here and through
		/// getApplicationNames.
		/// </summary>
		private readonly ADHashSet<string> applicationNames;
		/// <summary>
		/// Can be changed after construction through setApplicationComponentName; volatile makes a
		/// write from one thread visible to readers on other threads.
		/// </summary>
		private volatile string applicationComponentName;
		private readonly string applicationComponentNodeName;
		private readonly string agentRuntimeDir;

		/// <summary>
		/// Override for the node name, null until setApplicationComponentNodeName is called. It
		/// does not replace applicationComponentNodeName, which stays as constructed.
		/// </summary>
		private string nodeNameFromController;
		private readonly bool forceAgentRegistrationConfig;
		private readonly bool autoResolution;
		private readonly bool selfService;
		private readonly bool deferredRegistration;
		private readonly bool componentNameGenerated;
		private readonly bool ephemeralNode;
		private ISelfServiceNameProvider selfServiceNameProvider;

		/// <summary>
		/// Passes null for agentBaseDir, false for the four extra flags and no name provider. A
		/// null applicationName leaves the name set empty.
		/// </summary>
		public AgentRegistrationInfo(string applicationName, string applicationComponentName, string applicationComponentNodeName, bool forceAgentRegistrationConfig) : this(applicationName, applicationComponentName, applicationComponentNodeName, null, forceAgentRegistrationConfig, false, false, false, false, null)
		{
		}

		/// <summary>
		/// Unlike the other single-name constructors, this one builds the set through ADHashSet's
		/// own constructor instead of the null check below. It is also the only short form that
		/// sets ephemeralNode.
		/// </summary>
		public AgentRegistrationInfo(string applicationName, string applicationComponentName, string applicationComponentNodeName, bool forceAgentRegistrationConfig, bool ephemeralNode) : this(new ADHashSet<string>(applicationName), applicationComponentName, applicationComponentNodeName, null, forceAgentRegistrationConfig, false, false, false, false, ephemeralNode, null)
		{
		}

		public AgentRegistrationInfo(string applicationName, string applicationComponentName, string applicationComponentNodeName, string agentBaseDir, bool forceAgentRegistrationConfig) : this(applicationName, applicationComponentName, applicationComponentNodeName, agentBaseDir, forceAgentRegistrationConfig, false, false, false, false, null)
		{
		}

		public AgentRegistrationInfo(string applicationName, string applicationComponentName, string applicationComponentNodeName, string agentBaseDir, bool forceAgentRegistrationConfig, bool autoResolution, bool selfService, bool deferredRegistration, bool componentNameGenerated, ISelfServiceNameProvider selfServiceNameProvider) : this(new ADHashSet<string>(), applicationComponentName, applicationComponentNodeName, agentBaseDir, forceAgentRegistrationConfig, autoResolution, selfService, deferredRegistration, componentNameGenerated, selfServiceNameProvider)
		{
			// The name is added after the chained constructor has stored the empty set, so a null
			// name simply leaves it empty. isFullAgentRegistrationInfoSpecified then returns false
			// for every supported agent type.
			if (applicationName != null)
			{
				this.applicationNames.add(applicationName);
			}
		}

		/// <summary>
		/// Same as the full constructor with ephemeralNode set to false.
		/// </summary>
		public AgentRegistrationInfo(ADHashSet<string> applicationNames, string applicationComponentName, string applicationComponentNodeName, string agentBaseDir, bool forceAgentRegistrationConfig, bool autoResolution, bool selfService, bool deferredRegistration, bool componentNameGenerated, ISelfServiceNameProvider selfServiceNameProvider) : this(applicationNames, applicationComponentName, applicationComponentNodeName, agentBaseDir, forceAgentRegistrationConfig, autoResolution, selfService, deferredRegistration, componentNameGenerated, false, selfServiceNameProvider)
		{

		}

		public AgentRegistrationInfo(ADHashSet<string> applicationNames, string applicationComponentName, string applicationComponentNodeName, string agentBaseDir, bool forceAgentRegistrationConfig, bool autoResolution, bool selfService, bool deferredRegistration, bool componentNameGenerated, bool ephemeralNode, ISelfServiceNameProvider selfServiceNameProvider)
		{
			if (applicationNames == null)
			{
				throw new System.ArgumentException("applicationNames must not be null");
			}
			this.applicationNames = applicationNames;
			this.applicationComponentName = applicationComponentName;
			this.applicationComponentNodeName = applicationComponentNodeName;
			this.agentRuntimeDir = agentBaseDir;
			this.forceAgentRegistrationConfig = forceAgentRegistrationConfig;
			this.autoResolution = autoResolution;
			this.selfService = selfService;
			this.deferredRegistration = deferredRegistration;
			this.componentNameGenerated = componentNameGenerated;
			this.ephemeralNode = ephemeralNode;
			this.selfServiceNameProvider = selfServiceNameProvider;
		}

		public virtual bool isMultipleApplicationRegistration()
		{
			return this.applicationNames.Count > 1;
		}

		/// <summary>
		/// Returns the first name the set enumerates, or null when the set is empty. With several
		/// names, which one comes first depends on the set's order, so check
		/// isMultipleApplicationRegistration when all of them matter.
		/// </summary>
		public virtual string getApplicationName()
		{
			foreach (string appName in this.applicationNames)
			{
				return appName;
			}
			return null;
		}

		public virtual ADHashSet<string> getApplicationNames()
		{
			return this.applicationNames;
		}

		public virtual string getApplicationComponentName()
		{
			return this.applicationComponentName;
		}

		/// <summary>
		/// A node name received through setApplicationComponentNodeName takes precedence. Example:
		/// constructed with "node-a" and then set to "node-b", this returns "node-b" while ToString
		/// still shows "node-a".
		/// </summary>
		public virtual string getApplicationComponentNodeName()
		{
			if (this.nodeNameFromController != null)
			{
				return this.nodeNameFromController;
			}
			return this.applicationComponentNodeName;
		}

		public virtual void setApplicationComponentName(string applicationComponentName)
		{
			this.applicationComponentName = applicationComponentName;
		}

		/// <summary>
		/// A null type gives false, and any type not listed throws InvalidOperationException.
		/// Application-style agents need at least one application name plus the component and node
		/// names; machine agents need only the first two. The node name checked is the constructor
		/// value, not the override.
		/// </summary>
		public virtual bool isFullAgentRegistrationInfoSpecified(AgentType? agentType)
		{
			if (agentType == null)
			{
				return false;
			}

			switch (agentType.Value)
			{
				case AgentType.APP_AGENT:
				case AgentType.PHP_APP_AGENT:
				case AgentType.NODEJS_APP_AGENT:
				case AgentType.PYTHON_APP_AGENT:
				case AgentType.DB_AGENT:
				case AgentType.DB_COLLECTOR:
				case AgentType.RUBY_APP_AGENT:
					return this.applicationNames.Count > 0 && this.applicationComponentName != null && this.applicationComponentNodeName != null;

				case AgentType.MACHINE_AGENT:
				case AgentType.DOT_NET_MACHINE_AGENT:
				case AgentType.PHP_MACHINE_AGENT:
				case AgentType.NODEJS_MACHINE_AGENT:
					// note that we don't check node name, because we may well not provide anything
					return this.applicationNames.Count > 0 && this.applicationComponentName != null;
			}
			throw new System.InvalidOperationException("Agent type " + agentType + " not supported");
		}


		public virtual bool isForceAgentRegistrationConfig()
		{
			return this.forceAgentRegistrationConfig;
		}

		public virtual bool isAutoResolution()
		{
			return this.autoResolution;
		}

		public virtual string getAgentRuntimeDir()
		{
			return this.agentRuntimeDir;
		}

		public override bool Equals(object obj)
		{
			if (obj == this)
			{
				return true;
			}
			else
			{
				if (obj is AgentRegistrationInfo)
				{
					AgentRegistrationInfo AgentRegistrationInfo = (AgentRegistrationInfo)obj;
					// Compares the name sets, the component name and the effective node name
					// (override first). Runtime directory, flags and the name provider are
					// ignored, and GetHashCode combines the same three parts.
					return this.getApplicationNames().Equals(AgentRegistrationInfo.getApplicationNames()) && (this.getApplicationComponentName() == null ? AgentRegistrationInfo.getApplicationComponentName() == null : this.getApplicationComponentName().Equals(AgentRegistrationInfo.getApplicationComponentName())) && (this.getApplicationComponentNodeName() != null ? this.getApplicationComponentNodeName().Equals(AgentRegistrationInfo.getApplicationComponentNodeName()) : AgentRegistrationInfo.getApplicationComponentNodeName() == null);
				}
				else
				{
					return false;
				}
			}
		}

		public override int GetHashCode()
		{
			int result = 17;
			// The component name and the node override can both change after construction, so an
			// instance's hash can change too. Changing them while the instance is a key in a
			// hash-based collection leaves it under its old hash.
			result = 37 * result + this.getApplicationNames().GetHashCode();
			result = 37 * result + (this.getApplicationComponentName() == null ? -1 : this.getApplicationComponentName().GetHashCode());
			result = 37 * result + (this.getApplicationComponentNodeName() == null ? -1 : this.getApplicationComponentNodeName().GetHashCode());
			return result;
		}

		/// <summary>
		/// Writes nodeNameFromController, not the constructor's node name, which stays intact.
		/// </summary>
		public virtual void setApplicationComponentNodeName(string nodeName)
		{
			this.nodeNameFromController = nodeName;
		}

		public virtual string getApplicationNamesAsString()
		{
			return StringOperations.convertToCommaSeparateString(this.applicationNames);
		}

		public virtual bool isSelfService()
		{
			return selfService;
		}

		public virtual bool isDeferredRegistration()
		{
			return deferredRegistration;
		}

		public virtual bool isEphemeralNode()
		{
			return ephemeralNode;
		}

		public virtual ISelfServiceNameProvider getSelfServiceNameProvider()
		{
			return selfServiceNameProvider;
		}

		public virtual void setSelfServiceNameProvider(ISelfServiceNameProvider selfServiceNameProvider)
		{
			this.selfServiceNameProvider = selfServiceNameProvider;
		}

		public virtual bool isComponentNameGenerated()
		{
			return componentNameGenerated;
		}

		/// <summary>
		/// Shows the constructor's node name rather than the override, with the application names
		/// joined into one comma-separated string.
		/// </summary>
		public override string ToString()
		{
			return "Agent registration [NodeName:" + this.applicationComponentNodeName + ", agentRuntimeDir:" + this.agentRuntimeDir + ", Tier:" + this.applicationComponentName + ", App:" + this.getApplicationNamesAsString();
		}
	}

}
