/*
 * Turns async transaction configs into end-to-end latency demarcation rules through the
 * ARuleApplier base. applyRulesFromConfig passes a non-null collection to ApplyRules,
 * getConfigForID reads a stored config back by id, and PrepareReinstrumentationPayload builds the
 * instrumentation for a set of configs.
 */
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.async2
{
	using AlviRel.Agent;
	using Instrumentation = AlviRel.Agent.Conf.Instrumentation;
	using MethodTransformation = AlviRel.Agent.Conf.MethodTransformation;
	using DtoToConf = AlviRel.Shared.DtoToConf;
	using AsyncTransactionConfig = com.alvirel.ee.controller.api.dto.AsyncTransactionConfig;
	using IBCIEngineService = com.alvirel.ee.agent.appagent.services.bciengine.spi.IBCIEngineService;
	using POJOMethodDefinition = com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition.POJOMethodDefinition;

	internal class ETELatencyCorrelationRuleApplier : ARuleApplier<AsyncTransactionConfig>
	{
		public void applyRulesFromConfig(ICollection<AsyncTransactionConfig> config, IBCIEngineService bciEngine)
		{
			// A null collection is ignored, and ApplyRules is not called.
			if (config != null)
			{
				ApplyRules(config);
			}
		}

		public AsyncTransactionConfig getConfigForID(long id)
		{
			return base.GetValue(id);
		}

		protected override Instrumentation PrepareReinstrumentationPayload(ICollection<AsyncTransactionConfig> configs)
		{
			Instrumentation instrumentation = new Instrumentation("ETELatencyDemarcatorInstrumentor", true, false);
			// Adds one class match per config, each built from the config's POJO method definition
			// with the same ETE Demarcator transformation; an empty collection yields an
			// instrumentation with no matches.
			foreach (AsyncTransactionConfig config in configs)
			{
				POJOMethodDefinition methodDef = config.getMethodDefinition();
				MethodTransformation timerTrans = new MethodTransformation("ETE Demarcator", -1);
				instrumentation.ClassMatches.Add(DtoToConf.PojoToClassMatch(methodDef, timerTrans));
			}
			return instrumentation;
		}
	}

}
