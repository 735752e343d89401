/*
 * Holds the shared configuration and detection state for one kind of transaction entry point,
 * while subclasses supply the tag name, parsers, acceptor and start/stop logic. configure turns an
 * entry-point configuration into a TransactionMatchPointConfig, creates the acceptor the first
 * time such a config arrives, stores the config and then recomputes whether detection is enabled,
 * notifying observers of entryPointDetection. Service endpoint definitions, exclusions and match
 * configs are written into a single ServiceEndPointConfiguration created by the constructor, and
 * each reconfigure variant simply repeats its configure counterpart. start hands the current match
 * point and endpoint configs to the subclass's _start and only then marks the delegate started.
 */
using AlviRel.Common;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.instrumentation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations;
using com.alvirel.ee.controller.api.dto.serviceendpoint;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.transactiondefinition.config.xml;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.xml;
using com.alvirel.org.w3c.dom;
using System.Collections;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
	public abstract class AEntryPointDelegate : IEntryPointDelegate, IConfigHolder, ITransientBTSessionListener
	{
		private static readonly ILogger logger = new LazyLogger("com.alvirel.AEntryPointDelegate");
		/// <summary>
		/// Empty until configure first receives a non-null match point config, when the subclass's
		/// initTransactionAcceptor is expected to fill it; the detection checks read its entry
		/// point type for logging.
		/// </summary>
		protected internal readonly IAgentAtomicReference<ATransactionAcceptor> txAcceptor = new AgentAtomicReferenceImpl<ATransactionAcceptor>();
		protected internal readonly IAgentAtomicReference<TransactionMatchPointConfig> transactionMatchPointConfig = new AgentAtomicReferenceImpl<TransactionMatchPointConfig>();
		protected internal readonly IAgentAtomicReference<ServiceEndPointConfiguration> serviceEndPointConfiguration = new AgentAtomicReferenceImpl<ServiceEndPointConfiguration>();
		protected internal readonly EntryPointDetectionObservable entryPointDetection = new EntryPointDetectionObservable();
		/// <summary>
		/// Cached result of the last configureDetection: true only when the match point config is
		/// disabled and no agent-local custom rule exists; disableEntryType reads it back.
		/// </summary>
		protected internal readonly IAgentAtomicBoolean disableEntryTypeValue = new AgentAtomicBooleanImpl();
		/// <summary>
		/// Set only after _start returns, so isStarted stays false if _start throws.
		/// </summary>
		protected internal bool started = false;

		public AEntryPointDelegate() : base()
		{
			// Created up front so the service endpoint configure methods can write into it through
			// get() without a null check.
			serviceEndPointConfiguration.set(new ServiceEndPointConfiguration());
		}

		public virtual void reconfigure(IEntryPointConfiguration configuration)
		{
			configure(configuration);
		}

		public virtual ITransactionAcceptor getTransactionAcceptor()
		{
			return txAcceptor.get();
		}

		public virtual TransactionMatchPointConfig getTransactionConfig()
		{
			return transactionMatchPointConfig.get();
		}

		public virtual void onTransientBTConfigChange(TransactionMatchPointConfig config)
		{
		}

		public virtual void onTransientBTSessionEnd()
		{
		}

		public virtual ServiceEndPointConfiguration getServiceEndPointConfig()
		{
			return serviceEndPointConfiguration.get();
		}

		public virtual void configure(IEntryPointConfiguration configuration)
		{
			// A null result, as returned for an unsupported configuration type, leaves the
			// acceptor, the stored config and the detection state unchanged.
			TransactionMatchPointConfig matchPointConfig = createTransactionMatchPointConfig(configuration);
			if(matchPointConfig != null)
			{
				// The acceptor must exist before configureDetection runs, because its discovery
				// and custom-rule checks log the acceptor's entry point type.
				if(txAcceptor.get() == null)
				{
					initTransactionAcceptor();
				}
				// Stored before configureDetection because the detection checks read the config
				// back through the atomic reference rather than taking it as an argument.
				transactionMatchPointConfig.set(matchPointConfig);
				configureDetection();
			}
		}

		public abstract void init(IServiceConfig serviceConfig, IConfigManager configManager);
		protected internal abstract string getEntryPointTagName();
		protected internal abstract IMatchPointRuleParser getMatchRuleParser();
		public abstract INamingSchemeParser getNamingSchemeParser();
		protected internal abstract void initTransactionAcceptor();

		public virtual bool isServiceEndpointAutoDiscoveryApplicable()
		{
			return true;
		}

		public virtual void configureServiceEndpointMatchConfig(IList<ServiceEndpointMatchConfig> serviceEndpointMatchConfigs)
		{
			// A null list keeps the previously stored match configs; an empty list replaces them.
			if(serviceEndpointMatchConfigs == null)
			{
				return;
			}
			serviceEndPointConfiguration.get().setServiceEndpointMatchConfigs(serviceEndpointMatchConfigs);
		}

		public virtual void reconfigureServiceEndpointMatchConfig(IList<ServiceEndpointMatchConfig> serviceEndpointMatchConfigs)
		{
			configureServiceEndpointMatchConfig(serviceEndpointMatchConfigs);
		}

		public virtual void configureServiceEndPoints(IList<ServiceEndpointDefinition> serviceEndpointDefinitions)
		{
			if(serviceEndpointDefinitions == null)
			{
				return;
			}
			serviceEndPointConfiguration.get().setServiceEndpointDefinitions(serviceEndpointDefinitions);
		}

		public virtual void configureExcludedServiceEndpoints(IList<ServiceEndpointDefinition> excludedServicedEndpoints)
		{
			if(excludedServicedEndpoints == null)
			{
				return;
			}
			// Only when debug logging is on is each definition checked, with a debug message for
			// any that is not an exclude rule; all definitions are stored either way.
			if(logger.IsDebugEnabled)
			{
				foreach(ServiceEndpointDefinition excludedServicedEndpoint in excludedServicedEndpoints)
				{
					if(!excludedServicedEndpoint.getMatchPointRule().isExcluded())
					{
						logger.Debug("ERROR: For configureExcludedServiceEndpoints(), ServiceEndpointDefinition should only be exclude rules.");
					}
				}
			}
			serviceEndPointConfiguration.get().setServiceEndpointExcludeDefinitions(excludedServicedEndpoints);
		}

		public virtual void reconfigureExcludedServiceEndPoints(IList<ServiceEndpointDefinition> serviceEndpointDefinitions)
		{
			configureExcludedServiceEndpoints(serviceEndpointDefinitions);
		}

		public virtual void reconfigureServiceEndPoints(IList<ServiceEndpointDefinition> serviceEndpointDefinitions)
		{
			configureServiceEndPoints(serviceEndpointDefinitions);
		}

		private TransactionMatchPointConfig createTransactionMatchPointConfig(IEntryPointConfiguration configuration)
		{
			if(configuration.getType() == EntryPointConfigurationType.XML)
			{
				// The whole root element is traced, but only its first direct child named by the
				// subclass's tag is parsed into the match point config.
				Element rootElement = ((XMLEntryPointConfiguration)configuration).getRootElement();
				if(logger.IsTraceEnabled)
				{
					logger.Trace($"Configuration for [{getEntryPointTagName()}]{XMLWriter.safeGetStringRepresentationForElement(rootElement)}");
				}
				EntryPointConfigParser configParser = new EntryPointConfigParser(XMLParseUtility.getFirstDirectChildUnderWithName(rootElement, getEntryPointTagName()), getMatchRuleParser(), getNamingSchemeParser());
				return configParser.parseMatchPointConfig();
			}
			else if(configuration.getType() == null)
			{
				// A configuration with no type is taken to already carry a built match point
				// config, so it is cast and returned without parsing.
				return ((EntryPointConfiguration)configuration).getTransactionMatchPointConfig();

			}
			// Any other configuration type yields null, which configure treats as nothing to
			// apply.
			return null;
		}

		protected internal virtual void configureDetection()
		{
			// Detection is disabled when the whole entry type is disabled, or when auto discovery
			// is off and no custom rules exist; for example, an enabled config with discovery off
			// and zero custom definitions leaves disableEntryTypeValue false yet still disables
			// detection.
			disableEntryTypeValue.set(isTransactionMatchPointDisabledAndNoLocalRules());
			if(disableEntryTypeValue.get() || (isAutoDiscoveryOff() && noCustomRulesDefined()))
			{
				entryPointDetection.disable();
			}
			else
			{
				entryPointDetection.enable();
			}
			// Called whether or not the state changed, so observers are notified after every
			// successful configure.
			entryPointDetection.valueChanged();
		}

		private bool isTransactionMatchPointDisabledAndNoLocalRules()
		{
			return (!(transactionMatchPointConfig.get().isEnabled())) && noLocalRulesDefined();
		}

		private bool isAutoDiscoveryOff()
		{
			// A missing discovery config counts the same as a disabled one.
			if(transactionMatchPointConfig.get().getDiscoveryConfig() == null || !transactionMatchPointConfig.get().getDiscoveryConfig().isEnabled())
			{
				logger.Debug($"Auto discovery off for{txAcceptor.get().getTransactionEntryPointType()}");
				return true;
			}
			return false;
		}

		private bool noCustomRulesDefined()
		{
			// Either a null custom definitions object or an empty definitions list counts as no
			// custom rules.
			if(transactionMatchPointConfig.get().getCustomDefinitions() == null || transactionMatchPointConfig.get().getCustomMatchPointDefinitionsAsArrayList().Count == 0)
			{
				logger.Debug($"No custom rules defined for{txAcceptor.get().getTransactionEntryPointType()}");
				return true;
			}
			return false;
		}

		private bool noLocalRulesDefined()
		{
			// Unlike the other checks this tolerates a missing config; with no config, or no
			// definition marked local to the agent, the answer is true.
			TransactionMatchPointConfig config = transactionMatchPointConfig.get();
			if(config != null)
			{
				foreach(CustomMatchPointDefinition customMatchPointDefinition in config.getCustomMatchPointDefinitionsAsArrayList())
				{
					if(customMatchPointDefinition.isLocalToAgent())
					{
						return false;
					}
				}
			}

			return true;
		}

		public virtual bool isTransactionDetectionDisabled()
		{
			return entryPointDetection.isDetectionDisabled();
		}

		public virtual bool disableEntryType()
		{
			return disableEntryTypeValue.get();
		}

		public void start(DynamicRulesManager dynamicRulesManager, IBCIEngineService bciEngine,

			ITransactionSnapshotServiceBase snapshotService)
		{
			// Passes whatever configs are current at this moment; the match point config is null
			// if configure never stored one.
			_start(dynamicRulesManager, bciEngine, snapshotService, this.getTransactionConfig(), getServiceEndPointConfig());
			started = true;
		}

		public abstract void stop();

		protected internal abstract void _start(DynamicRulesManager dynamicRulesManager, IBCIEngineService bciEngine, ITransactionSnapshotServiceBase snapshotService,
			TransactionMatchPointConfig transactionMatchPointConfig, ServiceEndPointConfiguration serviceEndPointConfiguration);

		private static void Main(string[] args)
		{
			IAgentAtomicBoolean val = new AgentAtomicBooleanImpl();
			val.set(false);

			long start = ClockUtils.getNanoTime();
			val.get();

			AgentOutput.WriteLine((ClockUtils.getNanoTime() - start).ToString());
		}

		public bool isStarted()
		{
			return started;
		}
	}
}
