/*
 * Builds POCO instrumentation from two atomically held configurations: agent API match points and
 * service endpoint definitions. start stores both configurations. applyRules later reads them,
 * merges the enabled definitions into one list, stamps each definition with a fresh transformation
 * id, and passes the list to the base ApplyRules. PrepareReinstrumentationPayload, an override of
 * the base hook, turns each definition into a class match with one method match per method
 * pattern. It tags the method matches that come from service endpoints.
 */
using System.Collections.Generic;
using AlviRel.Agent;
using AlviRel.Agent.Conf;
using AlviRel.Agent.ManagedAPI;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.spi.data;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.instrumentation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.serviceendpoints;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.pojo;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.spi;
using AlviRel.Log;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.dotnet.poco.transaction
{
	public class POCORuleApplier : ARuleApplier<CustomMatchPointDefinition>, IEntryPointRuleApplier
	{
	    private static readonly LazyLogger Log = new LazyLogger("POCORuleApplier");

	    // Bag describing agent's active transaction matchpoint configuration (i.e. what BT's to detect)
		protected IAgentAtomicReference<TransactionMatchPointConfig> transactionMatchPointConfig;

		// Bag describing agent's active ServiceEndpoint configuration
		protected IAgentAtomicReference<ServiceEndPointConfiguration> serviceEndPointConfig;

		/// <summary>
		/// Both references start empty, so start or setTransactionMatchPointConfig must run before
		/// applyRules, which reads the match point config without a null check.
		/// </summary>
		public POCORuleApplier()
		{
			transactionMatchPointConfig = new AgentAtomicReferenceImpl<TransactionMatchPointConfig>();
			serviceEndPointConfig = new AgentAtomicReferenceImpl<ServiceEndPointConfiguration>();
		}

		/// <summary>
		/// Does nothing; configuration arrives through start and the setters instead.
		/// </summary>
		public void init(IServiceConfig serviceConfig, IConfigManager configManager)
		{
		}

		/// <summary>
		/// Only the two configurations are kept; the rules manager, BCI engine and snapshot service
		/// arguments are not used here, and nothing is instrumented until applyRules is called.
		/// </summary>
		public void start(DynamicRulesManager dynamicRulesManager, IBCIEngineService bciEngine, ITransactionSnapshotServiceBase snapshotService, TransactionMatchPointConfig matchPointConfig, ServiceEndPointConfiguration serviceEndPointConfig)
		{
			setTransactionMatchPointConfig(matchPointConfig);
			setServiceEndPointConfig(serviceEndPointConfig);
		}

		public void setTransientBTMatchPointConfig(TransactionMatchPointConfig config)
		{
			// POCO doesn't support this. Expected at this point.
		}

		public void setTransactionMatchPointConfig(TransactionMatchPointConfig transactionMatchPointConfig)
		{
			// Replaces the held config atomically, so the next applyRules call sees the new value.
			this.transactionMatchPointConfig.set(transactionMatchPointConfig);
		}

		public void setServiceEndPointConfig(ServiceEndPointConfiguration serviceEndPointConfig)
		{
			this.serviceEndPointConfig.set(serviceEndPointConfig);
		}

		public virtual void applyRules()
		{
			List<CustomMatchPointDefinition> definitionsToBeApplied = new List<CustomMatchPointDefinition>();

			// Agent API matchpoint definitions
			TransactionMatchPointConfig transactionMatchPointConfig = this.transactionMatchPointConfig.get();
			// Match point definitions go into the list first, and service endpoint definitions are
			// added after them.
			if (transactionMatchPointConfig.isEnabled())
			{
				definitionsToBeApplied.AddRange(transactionMatchPointConfig.getCustomMatchPointDefinitionsAsArrayList());
			}

			// ServiceEndpoint definitions
			ServiceEndPointConfiguration serviceEndpointConfiguration = serviceEndPointConfig.get();
			// The endpoint config may be absent; a null or disabled config adds nothing.
			if (serviceEndpointConfiguration != null && serviceEndpointConfiguration.isEnabled())
			{
				ICollection<CustomMatchPointDefinition> serviceEndpointDefinitions = serviceEndpointConfiguration.getCustomMatchPointDefinitions();
				definitionsToBeApplied.AddRange(serviceEndpointDefinitions);
			}

			// Assign ids to all transformations so we can cancel them later
			foreach (CustomMatchPointDefinition definition in definitionsToBeApplied)
			{
				// Ids are drawn on every apply, so the same definition gets a new id each time
				// applyRules runs; one match point plus two endpoint definitions take three ids.
				int transformationId = ManagedAgentApi.Instance.NextTransformationId();
				definition.setId(transformationId);
			}

			// The ids set above travel into each method match through
			// PrepareReinstrumentationPayload.
			ApplyRules(definitionsToBeApplied);
		}

		protected override Instrumentation PrepareReinstrumentationPayload(ICollection<CustomMatchPointDefinition> configs)
		{
			Instrumentation payload = new Instrumentation("POCOInstrumentor", true, true);

			foreach (CustomMatchPointDefinition config in configs)
			{
				// A definition counts as a service endpoint only if the current endpoint config
				// contains it; the config is re-read for each definition, so a replacement made
				// during the loop can change the answer partway through.
				bool serviceEndpoint = false;
				ServiceEndPointConfiguration serviceConfig = serviceEndPointConfig.get();
				if (serviceConfig != null)
				{
					serviceEndpoint = serviceConfig.getCustomMatchPointDefinitions().Contains(config);
				}

				// Every definition's rule must be a POJOMatchRule, since the as cast gives null
				// otherwise and the next line dereferences the result.
				POJOMatchRule matchRule = config.getMatchPointRule() as POJOMatchRule;
				ClassMatch classMatch = new ClassMatch(AlviRel.Shared.DtoToConf.DtoStringMatchToPb(matchRule.getClassMatch()), AlviRel.Shared.DtoToConf.DtoClassMatchTypeToPb(matchRule.getMatchClassType()), DotNetVersion.DotNetAny);
				// The rule name prefers the display name, then the business transaction name, then
				// an empty string, so RuleName is never set to null.
				if (!string.IsNullOrEmpty(matchRule.getDisplayName()))
				{
					classMatch.RuleName = matchRule.getDisplayName();
				}
				else
				{
					classMatch.RuleName = config.getBusinessTransactionName() ?? string.Empty;
				}

				// Each method pattern becomes its own method match carrying the definition id and
				// the endpoint flag; a rule with three method patterns yields one class match with
				// three method matches.
				foreach (com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.StringMatch methodMatch in matchRule.getMethodMatch())
				{
					var dtoMethodMatch = AlviRel.Shared.DtoToConf.DtoPocoMethodMatchToPb(methodMatch, (int)config.getId(), serviceEndpoint);
					classMatch.MethodMatches.Add(dtoMethodMatch);
				}

				payload.ClassMatches.Add(classMatch);
			}

			return payload;
		}
	}
}
