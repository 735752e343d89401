/*
 * Reads the agent's custom activity XML and turns each producer or consumer entry into
 * transformation rules, which it adds to the rule engine reached through
 * TransactionMonitoringService. start parses the XML and passes the result to
 * ApplyActivitiesConfig, which sends each entry to ApplyProducerRule or ApplyConsumerRule by its
 * producer flag. Those methods pick one case from the entry's flags, build a CustomActivityContext
 * through CustomActivityContextHelper, pair it with an interceptor factory from the shared
 * ActivityInterceptorContainer, and register the rule under the id of the entry's instrumentation
 * method. Interceptors are passed as lambdas, so the container is not queried while rules are
 * built.
 */
using AlviRel.Agent;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall.custom;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.custom.activity;
using Interceptors = AlviRel.Agent.Interceptors;
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.activity
{
	using IConfigManager = IConfigManager;
	using IServiceConfig = IServiceConfig;
	using ExitPointRuleContext = ExitPointRuleContext;
	using CustomExitPointDefinitionManager = CustomExitPointDefinitionManager;
	using CustomExitPointInterceptor = CustomExitPointInterceptor;
	using LazyLogger = AlviRel.Log.LazyLogger;
	using JavaNotImplemented = AlviRel.Common.Translation.JavaNotImplementedAttribute;

	public class CustomActivityRuleApplier
	{
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.correlation.customactivity.RuleApplier");

        private readonly IConfigManager configManager;

		private readonly CustomExitPointDefinitionManager customExitPointDefinitionManager;
		/// <summary>
		/// Supplies the interceptor for most rules built here; the factory lambdas capture it
		/// rather than calling it during setup.
		/// </summary>
		private readonly ActivityInterceptorContainer activityInterceptorContainer;

		public CustomActivityRuleApplier(IConfigManager configManager, CustomExitPointDefinitionManager customExitPointDefinitionManager, ActivityInterceptorContainer activityInterceptorContainer)
		{
			this.configManager = configManager;
			this.customExitPointDefinitionManager = customExitPointDefinitionManager;
			this.activityInterceptorContainer = activityInterceptorContainer;
		}

		[JavaNotImplemented]
		public void onChange(string fileName, long lastModifiedTime, long newModifiedTime)
		{
        }

		[JavaNotImplemented]
		public void onDelete(string filePath)
		{
        }

		[JavaNotImplemented]
		public void servicePropertyChanged(string serviceName, string propertyName, string newPropertyValue)
		{
        }

		public void start()
		{
			// Any exception from parsing or from applying is logged as a warning and swallowed, so
			// start still returns normally; rules registered before the failure stay registered,
			// and the later entries are skipped.
			try
			{
				// Obtain custom activity config from xml
				ActivitiesConfig customActivityConfig = CustomActivityXmlConfigParser.parseXmlFromString(com.alvirel.ee.agent.appagent.kernel.config.xml.AgentDotNetConfigXML.getAppAgentCustomActivityConfigXML(), "Coordinator");

				// With no parsed config, start returns without registering any rule.
				if (customActivityConfig == null)
				{
					return;
				}

				// Instrumentation
				ApplyActivitiesConfig(customActivityConfig);

			}
			catch (Exception e)
			{
                Log.Warn($"Problem parsing custom activity config: {e}");
            }
		}

		public void init(IServiceConfig serviceConfig)
		{
			configManager.registerConfigPropertyChangeListener(this);
        }

		public void removeAllRules()
		{
		}

		private void ApplyActivitiesConfig(ActivitiesConfig activitiesConfig)
		{
			ActivityProducerConsumerConfiguration[] activityProducerConsumerConfigurations = activitiesConfig.getActivityProducerConsumerConfigurations();
			// Naming rules and a rules config alone register nothing; only producer/consumer
			// entries produce instrumentation.
			if (activityProducerConsumerConfigurations == null)
			{
				return;
			}

			// Apply all producer-consumer rules
			foreach (ActivityProducerConsumerConfiguration config in activityProducerConsumerConfigurations)
			{
				// Any entry whose producer flag is false takes the consumer path. Both paths
				// receive the same naming rule array, which may be null.
				if (config.isActivityProducer())
				{
					ApplyProducerRule(config, activitiesConfig.getNamingRules());
				}
				else
				{
					ApplyConsumerRule(config, activitiesConfig.getNamingRules());
				}
			}
		}

		/// <summary>
		/// Checks the cases in a fixed order (in-process, split exit, exit point definition, then
		/// plain producer) and handles only the first that matches. So an entry flagged both
		/// in-process and split exit gets only the in-process interceptor.
		/// </summary>
		private void ApplyProducerRule(ActivityProducerConsumerConfiguration producerConfig, CustomActivityNamingRule[] namingRules)
		{
			TransformationRule activityProducerInstrumentationRule;

			// Handle in-process situation
			if (producerConfig.isInProcess())
			{
				CustomActivityContext inProcessProducerContext = CustomActivityContextHelper.createProducerInProcessContext(producerConfig, namingRules);

				// Create Transformation rule
				activityProducerInstrumentationRule = new TransformationRule(() => activityInterceptorContainer.getActivityInProcessProducerInterceptor(), inProcessProducerContext);

				// Apply the transformation rule
				ApplyTransformationRule(activityProducerInstrumentationRule, producerConfig.getInstrumentationConfig());
				return;
			}

			// Handle Split-exit requests
			if (producerConfig.isSplitExit())
			{
				// The split-exit context is built from the entry alone; the naming rules are not
				// passed.
				CustomActivityContext splitExitProducerContext = CustomActivityContextHelper.createProducerSplitExitContext(producerConfig);

				// Create Transformation rule
				activityProducerInstrumentationRule = new TransformationRule(() => activityInterceptorContainer.getActivityProducerMultiExitInterceptor(), splitExitProducerContext);

				// Apply the transformation rule
				ApplyTransformationRule(activityProducerInstrumentationRule, producerConfig.getInstrumentationConfig());
				return;
			}

			// Apply exit point definition for custom activities
			if (producerConfig.getExitPointDefinition() != null)
			{
				POJOMethodDefinition producerInstrumentationConfig = producerConfig.getInstrumentationConfig();
				CustomExitPointDefinition exitPointDefinition = producerConfig.getExitPointDefinition();
				// The definition's id is stored, as a string, as its exit point definition id
				// before the definition is added to the manager.
				exitPointDefinition.setExitPointDefinitionId(exitPointDefinition.getId().ToString());

				// Add custom transaction exit point type
				customExitPointDefinitionManager.addCustomActivityExitPointDefinition(exitPointDefinition);

				// The rule context reuses the id and type of the definition added above. This
				// branch also dereferences getCorrelationConfiguration unconditionally, so such
				// entries need a non-null correlation configuration.
				ExitPointRuleContext producerExitPointRuleContext = new ExitPointRuleContext(exitPointDefinition.getId(), exitPointDefinition.getType());

				activityProducerInstrumentationRule = new TransformationRule(() => new CustomExitPointInterceptor(customExitPointDefinitionManager), producerExitPointRuleContext);

				ApplyTransformationRule(activityProducerInstrumentationRule, producerInstrumentationConfig);

				// Create context
				CustomActivityContext customActivityContext = CustomActivityContextHelper.createProducerExitPointDefinitionContext(producerConfig, namingRules);

				// Where this outgoing correlation rule is attached depends on whether the
				// correlation configuration names its own instrumentation method.
				TransformationRule outgoingInstrumentationRule = new TransformationRule(() => activityInterceptorContainer.getActivityProducerOutgoingCorrelationInterceptor(), customActivityContext);

				// by default, read the correlation config from the producer config itself.
				customActivityContext.setInstrumentationPointValidatorConfig(producerConfig.getInstrumentationPointValidatorConfig());

				// Generate instrumentation for propagation.
				if (producerConfig.getCorrelationConfiguration().getInstrumentationConfig() != null)
				{
					// override the correlation config with the one in the correlation config if provided.
					customActivityContext.setInstrumentationPointValidatorConfig(producerConfig.getCorrelationConfiguration().getInstrumentationPointValidatorConfig());
					// The outgoing rule goes on the correlation config's own method, with that
					// config's validator settings replacing the producer's.
					ApplyTransformationRule(outgoingInstrumentationRule, producerConfig.getCorrelationConfiguration().getInstrumentationConfig());
				}
				else
				{
					// Otherwise the exit point rule and the outgoing rule are registered together
					// as one list on the producer method, keeping the producer's validator config.
					ApplyTransformationRule(new List<TransformationRule>() {activityProducerInstrumentationRule, outgoingInstrumentationRule}, producerInstrumentationConfig);
				}
				return;
			}

			// Create context
			CustomActivityContext producerContext = CustomActivityContextHelper.createProducerContext(producerConfig, namingRules);

			// Fallback when no flag or exit point definition applies: only the outgoing
			// correlation interceptor is attached, on the producer method.
			activityProducerInstrumentationRule = new TransformationRule(() => activityInterceptorContainer.getActivityProducerOutgoingCorrelationInterceptor(), producerContext);

			ApplyTransformationRule(activityProducerInstrumentationRule, producerConfig.getInstrumentationConfig());
		}

		/// <summary>
		/// Picks exactly one entry-point rule by checking, in order, processed-in-loop, in-process,
		/// demarcator and POCO entry, with a read-start-transaction rule as the fallback. The
		/// demarcator and POCO cases also register a correlation-read rule on the correlation
		/// config's method first. Every case ends by registering the entry-point rule on the
		/// consumer's instrumentation method.
		/// </summary>
		private void ApplyConsumerRule(ActivityProducerConsumerConfiguration consumerConfig, CustomActivityNamingRule[] namingRules)
		{
			// Create context
			TransformationRule activityEntryPointInstrumentationRule;

			// Handle processed-in-loop backends
			if (consumerConfig.isActivityProcessedInLoop())
			{
				CustomActivityContext consumerProcessedInLoopContext = CustomActivityContextHelper.createConsumerProcessedInLoopContext(consumerConfig, namingRules);

				activityEntryPointInstrumentationRule = new TransformationRule(() => activityInterceptorContainer.getActivityProcessingLoopInterceptor(), consumerProcessedInLoopContext);

			}
			// Handle in-process situation
			else if (consumerConfig.isInProcess())
			{
				CustomActivityContext consumerInProcessContext = CustomActivityContextHelper.createConsumerInProcessContext(consumerConfig, namingRules);

				activityEntryPointInstrumentationRule = new TransformationRule(() => activityInterceptorContainer.getActivityInProcessConsumerInterceptor(), consumerInProcessContext);


			}
			else if (consumerConfig.isActivityDemarcator())
			{
				// Demarcator: the marker interceptor goes on the consumer method, while an
				// init-transaction reader goes on the correlation method and is registered before
				// it.
				CustomActivityContext consumerDemarcatorContext = CustomActivityContextHelper.createConsumerDemarcatorContext(consumerConfig, namingRules);
				activityEntryPointInstrumentationRule = new TransformationRule(() => activityInterceptorContainer.getActivityMarkerInterceptor(), consumerDemarcatorContext);

				// Get correlation transform info for the consumer begin
				POJOMethodDefinition consumerCorrelationReadMethodDefinition = consumerConfig.getCorrelationConfiguration().getInstrumentationConfig();

				CustomActivityContext consumerDemarcatorCorrelationReadContext = CustomActivityContextHelper.createConsumerInitTransactionContext(consumerConfig, namingRules);
				TransformationRule consumerDemarcatorCorrelationReadRule = new TransformationRule(() => activityInterceptorContainer.getActivityConsumerReadInitTransactionInterceptor(), consumerDemarcatorCorrelationReadContext);

				ApplyTransformationRule(consumerDemarcatorCorrelationReadRule, consumerCorrelationReadMethodDefinition);
			}

			// Handle POJO consumer cases
			else if (consumerConfig.isPojoEntry())
			{
				// The transaction monitoring service is not looked up here; its lookup through the
				// lifecycle injector is wrapped in a lambda handed to DaggerLazyImpl.
				DaggerLazyImpl<TransactionMonitoringService> tms = new DaggerLazyImpl<TransactionMonitoringService>(() => com.alvirel.ee.agent.appagent.kernel.LifeCycleManager.getInjector().getTransactionMonitorService());

				// This empty context goes both into the entry interceptor's rule and into
				// createConsumerPojoContext, which builds the correlation-read context from it.
				CustomActivityContext pojoContext = new CustomActivityContext();
				activityEntryPointInstrumentationRule = new TransformationRule(() => new Interceptors.ActivityConsumerPOCOEntryPointInterceptor(tms), pojoContext);

				// Get correlation transformation info for the consumer begin
				POJOMethodDefinition consumerCorrelationReadMethodDefinition = consumerConfig.getCorrelationConfiguration().getInstrumentationConfig();

				CustomActivityContext consumerPojoCorrelationReadContext = CustomActivityContextHelper.createConsumerPojoContext(pojoContext, consumerConfig, namingRules);
				// Unlike the fallback case, the read-start-transaction interceptor is attached
				// here to the correlation method, not to the consumer method.
				TransformationRule consumerPojoCorrelationReadRule = new TransformationRule(() => activityInterceptorContainer.getActivityConsumerReadStartTransactionInterceptor(), consumerPojoCorrelationReadContext);


				ApplyTransformationRule(consumerPojoCorrelationReadRule, consumerCorrelationReadMethodDefinition);
			}
			else
			{
				// Fallback consumer: the read-start-transaction interceptor goes directly on the
				// consumer method.
				CustomActivityContext consumerReadStartTransactionContext = CustomActivityContextHelper.createConsumerReadStartTransactionContext(consumerConfig, namingRules);
				activityEntryPointInstrumentationRule = new TransformationRule(() => activityInterceptorContainer.getActivityConsumerReadStartTransactionInterceptor(), consumerReadStartTransactionContext);

			}

			// Create Transformation rule
			POJOMethodDefinition activityConsumerInstrumentationConfig = consumerConfig.getInstrumentationConfig();

			// Apply the transformation rule
			ApplyTransformationRule(activityEntryPointInstrumentationRule, activityConsumerInstrumentationConfig);
		}

		/// <summary>
		/// Wraps one rule in a one-element list, so that every registration goes through the list
		/// overload.
		/// </summary>
		private void ApplyTransformationRule(TransformationRule instrumentationRule, POJOMethodDefinition pojoMethodDefinition)
		{
			ApplyTransformationRule(new List<TransformationRule>(1) {instrumentationRule}, pojoMethodDefinition);
		}

		/// <summary>
		/// The method definition's id is converted with Convert.ToInt32 to key the
		/// TransformationInfo. A null definition, an id that isn't numeric, or one outside int
		/// range throws here, and through start's catch this stops the remaining entries.
		/// </summary>
		private void ApplyTransformationRule(List<TransformationRule> instrumentationRules, POJOMethodDefinition pojoMethodDefinition)
		{
			// Custom activity instrumentation
			TransformationInfo activityConsumerTransformationInfo = new TransformationInfo(Convert.ToInt32(pojoMethodDefinition.getId()), instrumentationRules);
			// Each call builds and adds a new TransformationInfo, even for a method id already
			// used by an earlier call.
			TransactionMonitoringService.getTransactionMonitor().getBciEngine().geTransformationRuleEngine().AddTransformationInfo(activityConsumerTransformationInfo);
		}
	}

}
