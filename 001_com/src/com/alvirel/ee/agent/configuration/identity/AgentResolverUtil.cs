using com.alvirel.ee.agent.resolver;
using com.alvirel.ee.agent.util.container;
using AlviRel.Log;
using System;

namespace com.alvirel.ee.agent.configuration.identity
{
	using ResolverGroup = com.alvirel.ee.agent.resolver.ResolverGroup;
	using ISelfServiceNameProvider = com.alvirel.ee.agent.resolver.ISelfServiceNameProvider;
	using AgentResolver = com.alvirel.ee.agent.resolver.AgentResolver;
	using AWSResolver = com.alvirel.ee.agent.resolver.AWSResolver;
	using CloudInstanceIPAddressResolver = com.alvirel.ee.agent.resolver.CloudInstanceIPAddressResolver;
	using CloudResolver = com.alvirel.ee.agent.resolver.CloudResolver;
	using DefaultAgentAccountInfoResolver = com.alvirel.ee.agent.resolver.DefaultAgentAccountInfoResolver;
	using DefaultControllerInfoResolver = com.alvirel.ee.agent.resolver.DefaultControllerInfoResolver;
	using DefaultHostIdentifierResolver = com.alvirel.ee.agent.resolver.DefaultHostIdentifierResolver;
	using DefaultIPAddressResolver = com.alvirel.ee.agent.resolver.DefaultIPAddressResolver;
	using FullAgentRegistrationInfoResolver = com.alvirel.ee.agent.resolver.FullAgentRegistrationInfoResolver;
	using KubernetesResolver = com.alvirel.ee.agent.resolver.KubernetesResolver;
	using VMWareResolver = com.alvirel.ee.agent.resolver.VMWareResolver;
	using File = AlviRel.Utils.Wrappers.File;
	using StringOperations = com.alvirel.ee.util.stringop.StringOperations;
	using SystemUtils = com.alvirel.ee.util.system.SystemUtils;
	using XMLParseUtility = com.alvirel.ee.util.xml.XMLParseUtility;

	/// <summary>
	/// Inherits TagNames only so the tag constants such as ENABLE_ORCHESTRATION can be used
	/// unqualified.
	/// </summary>
	public class AgentResolverUtil : TagNames
	{

		/// <summary>
		/// Holds the built resolver together with the two flags that decided how it was built, so
		/// callers can read which mode was chosen.
		/// </summary>
		public class AgentResolverState
		{

			private readonly AgentResolver agentResolver;
			private readonly bool orchestrationEnabled;
			private readonly bool virtualizationResolversEnabled;

			public AgentResolverState(AgentResolver agentResolver, bool orchestrationEnabled, bool virtualizationResolversEnabled)
			{
				this.agentResolver = agentResolver;
				this.orchestrationEnabled = orchestrationEnabled;
				this.virtualizationResolversEnabled = virtualizationResolversEnabled;
			}

			public virtual AgentResolver getAgentResolver()
			{
				return agentResolver;
			}

			public virtual bool isOrchestrationEnabled()
			{
				return orchestrationEnabled;
			}

			public virtual bool isVirtualizationResolversEnabled()
			{
				return virtualizationResolversEnabled;
			}
		}

		/// <summary>
		/// Builds the group of root-level identity resolvers; every path in configFilePath is
		/// handed to the resolvers that read XML.
		/// </summary>
		private static ResolverGroup getBasicResolverGroup(ILogger logger, ISelfServiceNameProvider selfServiceNameProvider, params string[] configFilePath)
		{
			ResolverGroup resolverGroup = new ResolverGroup(logger);
			// Populate the resolver group for root-level agent identity details
			resolverGroup.addResolver(new DefaultControllerInfoResolver(logger));
			// The Kubernetes resolver is always added here, whatever the orchestration flags say.
			resolverGroup.addResolver(new KubernetesResolver(logger, ContainerIdExtractor.getInstance()));
			resolverGroup.addResolver(new DefaultHostIdentifierResolver(logger, configFilePath));
			resolverGroup.addResolver(new DefaultIPAddressResolver(logger));
			resolverGroup.addResolver(new DefaultAgentAccountInfoResolver(logger));
			resolverGroup.addResolver(new FullAgentRegistrationInfoResolver(logger, selfServiceNameProvider, configFilePath));
			// All XML parsed identities and host environment details are resolved by XMLIdentityManager
			resolverGroup.addResolver(new XMLIdentityManager(logger, configFilePath));
			// All XML parsed root account info details are resolved by XMLAgentAccountInfoResolver
			resolverGroup.addResolver(new XMLAgentAccountInfoResolver(logger, configFilePath));
			return resolverGroup;
		}

		/// <summary>
		/// Single-file overload; passes no self-service name provider and wraps the path in a
		/// one-element array.
		/// </summary>
		public static AgentResolverState getAgentResolverState(ILogger logger, string configFilePath)
		{
			return getAgentResolverState(logger, null, new string[] { configFilePath });
		}

		/// <summary>
		/// The orchestration flag is computed first because the virtualization decision defaults
		/// from it.
		/// </summary>
		public static AgentResolverState getAgentResolverState(ILogger logger, ISelfServiceNameProvider selfServiceNameProvider, params string[] configFilePath)
		{
			AgentResolver agentResolver = new AgentResolver(logger);
			bool orchestrationEnabled = enableOrchestration(logger, configFilePath);
			bool virtualizationResolversEnabled = enableVirtualizationResolvers(orchestrationEnabled, logger, configFilePath);
			// cloud resolver
			if (virtualizationResolversEnabled)
			{
				// Cloud and VM resolvers go into their own group, added before the basic group, so
				// that group sits first in the agent resolver.
				ResolverGroup virtualCloudResolverGroup = new ResolverGroup(logger);
				virtualCloudResolverGroup.addResolver(new CloudInstanceIPAddressResolver(logger));
				virtualCloudResolverGroup.addResolver(new AWSResolver(logger));
				virtualCloudResolverGroup.addResolver(new CloudResolver(logger));
				virtualCloudResolverGroup.addResolver(new VMWareResolver(logger));
				agentResolver.addResolverGroup(virtualCloudResolverGroup);
				logger.Debug("Adding virtualization resolvers to the agent resolver.");
			}

			// The basic group is always added, whether or not virtualization resolvers are
			// enabled.
			ResolverGroup resolverGroup = getBasicResolverGroup(logger, selfServiceNameProvider, configFilePath);
			agentResolver.addResolverGroup(resolverGroup);
			return new AgentResolverState(agentResolver, orchestrationEnabled, virtualizationResolversEnabled);
		}



		/// <summary>
		/// Checks if the [enable-virtualization-resolvers] system property is present or the [enable-virtualization-resolvers]
		/// property is present in the [agent-identity] tag in the xml.
		/// The 'enable-virtualization-resolvers' system property is provided to support
		/// environments where some form of orchestration is controlling the agent configuration
		/// but the containers it is creating are not managed by 'Kubernetes'.
		/// </summary>
		///  <returns> true if 'enable-virtualization-resolvers' is passed in as a system property or
		///  is present in XML and the token is set to true - false otherwise </returns>
		private static bool enableVirtualizationResolvers(bool enableOrchestration, ILogger logger, params string[] configFilePath)
		{
			try
			{
				// A set system property wins outright; the XML files are read only when the
				// property is absent.
				string enableKubernetesResolver = SystemUtils.getProperty("alvirel.agent.enableVirtualizationResolvers");
				if (null == enableKubernetesResolver)
				{
					foreach (string path in configFilePath)
					{
						// Null or missing paths are skipped; the first file giving a non-empty
						// value stops the scan, so earlier paths take priority.
						if (null != path && (new File(path).exists()))
						{
							enableKubernetesResolver = XMLParseUtility.getTextForTagForElement(XMLParseUtility.getXmlDocumentFromFile(new File(path)).getDocumentElement(), ENABLE_VIRTUALIZATION_RESOLVERS);
							if (!StringOperations.isEmpty(enableKubernetesResolver))
							{
								break;
							}
						}
					}
				}
				// The explicit setting only overrides the default, which follows orchestration:
				// for example, orchestration on with no setting gives true, and orchestration on
				// with "false" gives false.
				if (enableOrchestration)
				{
					// Convert.ToBoolean throws FormatException on text other than true or false,
					// which lands in the catch below.
					if (enableKubernetesResolver != null && !Convert.ToBoolean(enableKubernetesResolver))
					{
						logger.Info("Orchestration is enabled - but virtualization resolvers were disabled explicitly.");
						return false;
					}
					logger.Info("Orchestration is enabled - enabling virtualization resolvers by default.");
					return true;
				}
				else
				{
					// An empty string from XML is not null here, and Convert.ToBoolean treats an
					// empty string as an error, which the catch turns into false.
					if (enableKubernetesResolver != null && Convert.ToBoolean(enableKubernetesResolver))
					{
						logger.Info("Orchestration is disabled - but virtualization resolvers were enabled explicitly.");
						return true;
					}
					logger.Info("Orchestration is disabled - disabling virtualization resolvers by default.");
					return false;
				}
			}
			catch (Exception ex)
			{
				// Any failure, including a bad file or a non-boolean value, is treated as
				// disabled.
				logger.Error(ex, "Virtualization resolvers are disabled since the [enable-virtualization-resolvers] property check failed");
				return false;
			}
		}

		/// <summary>
		/// Checks if the [enable-orchestration] system property is present or the [enable-orchestration]
		/// property is present in the [agent-identity] tag in the xml.
		/// The 'enable-orchestration' system property is provided to support
		/// environments where some form of orchestration is controlling the agent configuration.
		/// </summary>
		///  <returns> true if 'enable-orchestration' is passed in as a system property or is present in XML and the token is
		///  set to true - false otherwise </returns>
		private static bool enableOrchestration(ILogger logger, params string[] configFilePath)
		{
			try
			{
				// Convert.ToBoolean of a null property is false, so an absent property falls
				// through to the XML check.
				bool enableOrchestration = Convert.ToBoolean(SystemUtils.getProperty("alvirel.agent.enableOrchestration"));
				if (enableOrchestration)
				{
					return true;
				}

				string enableOrchestrationFromXML = null;
				// Unlike the virtualization check, the scan stops at the first non-null value, so
				// an empty tag in an earlier file ends the search.
				foreach (string path in configFilePath)
				{
					if (null != path && (new File(path).exists()))
					{
						enableOrchestrationFromXML = XMLParseUtility.getTextForTagForElement(XMLParseUtility.getXmlDocumentFromFile(new File(path)).getDocumentElement(), ENABLE_ORCHESTRATION);
						if (enableOrchestrationFromXML != null)
						{
							break;
						}
					}
				}
				// With no property set to true and no tag found in any file, orchestration is off.
				if (null == enableOrchestrationFromXML)
				{
					return false;
				}
				return Convert.ToBoolean(enableOrchestrationFromXML);
			}
			catch (Exception ex)
			{
				// A malformed value or unreadable file disables orchestration instead of letting
				// startup fail.
				logger.Error(ex, "Orchestration is disabled since the [enable-orchestration] property check failed");
				return false;
			}
		}

	}

}
