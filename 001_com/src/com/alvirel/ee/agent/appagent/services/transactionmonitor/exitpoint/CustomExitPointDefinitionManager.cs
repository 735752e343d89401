/*
 * Keeps custom exit point definitions keyed by id. Ids added through the activity path are also
 * recorded in a separate set so callers can tell those definitions apart. Turbo exit point rule
 * contexts live in a static map shared by every manager instance, and TurboCacheCleaner clears the
 * cache of each registered context when run. Transformation lookups go to the rule engine taken
 * from the BCI engine at construction.
 */
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint
{
	public class CustomExitPointDefinitionManager
	{
		private readonly ITransformationRuleEngine transformationEngine;
		private readonly ADConcurrentHashMap<long?, CustomExitPointDefinition> customExitPointIdVsDefinition = new ADConcurrentHashMap<long?, CustomExitPointDefinition>();
		/// <summary>
		/// Holds only ids added by addCustomActivityExitPointDefinition; the definitions themselves
		/// stay in the map above.
		/// </summary>
		private readonly ADHashSet<long?> customActivityExitPointId = new ADHashSet<long?>();

		/// <summary>
		/// Reads only the static context map, so it needs no manager instance to run.
		/// </summary>
		protected internal class TurboCacheCleaner : IAgentRunnable
		{
			public virtual void run()
			{
				foreach (TurboExitPointRuleContext turboExitPointRuleContext in CollectionHelper.getAllValues<long?, TurboExitPointRuleContext>(turboExitContexts))
				{
					turboExitPointRuleContext.clearCache();
				}
			}
		}

		/// <summary>
		/// Static, so contexts registered through any instance are seen by every instance and by
		/// TurboCacheCleaner.
		/// </summary>
		private static readonly ADConcurrentHashMap<long?, TurboExitPointRuleContext> turboExitContexts = new ADConcurrentHashMap<long?, TurboExitPointRuleContext>();

		public CustomExitPointDefinitionManager(IBCIEngineService bciEngine)
		{
			transformationEngine = bciEngine.geTransformationRuleEngine();
		}

		public virtual ADConcurrentHashMap<long?, CustomExitPointDefinition> getExitPointIdVsDefinition()
		{
			return customExitPointIdVsDefinition;
		}

		public virtual ADHashSet<long?> getCustomActivityExitPointIds()
		{
			return customActivityExitPointId;
		}

		public virtual CustomExitPointDefinition getCustomExitPointDefinitionForId(long id)
		{
			return customExitPointIdVsDefinition.get(id);
		}

		public virtual void addCustomActivityExitPointDefinition(CustomExitPointDefinition customExitPointDefinition)
		{
			// Writes the id to the activity set as well as to the definition map;
			// addCustomExitPointDefinition fills only the map.
			customActivityExitPointId.add(customExitPointDefinition.getId());
			customExitPointIdVsDefinition.put(customExitPointDefinition.getId(), customExitPointDefinition);
		}

		public virtual void addCustomExitPointDefinition(CustomExitPointDefinition customExitPointDefinition)
		{
			customExitPointIdVsDefinition.put(customExitPointDefinition.getId(), customExitPointDefinition);
		}

		protected internal virtual TransformationInfo getTransformationInfo(int transformationId)
		{
			return transformationEngine.getTransformationInfo(transformationId);
		}

		public virtual ADConcurrentHashMap<long?, TurboExitPointRuleContext> getTurboExitContexts()
		{
			return turboExitContexts;
		}

		public virtual void putTurboExitContext(long exitId, TurboExitPointRuleContext exitPointRuleContext)
		{
			turboExitContexts.put(exitId, exitPointRuleContext);
		}
	}
}
