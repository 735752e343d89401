/*
 * Manages custom exit-point definitions for the .NET agent. The constructor registers a singleton
 * interceptor bound to the definition manager and this applier, and subscribes to the
 * disable-custom-exit-points-for property. applyRules prunes stored definitions, stores the new
 * ones, and, when push config is on, sends one instrumentation request with a class match per
 * definition. An integer context id can later be mapped back to its definition through
 * getCustomExitPointDefinitionFromIntId.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using AlviRel.Agent;
using AlviRel.Agent.Conf;
using static AlviRel.Agent.Conf.CustomTransformation.Types;
using AlviRel.Agent.Interceptors;
using AlviRel.Agent.ManagedAPI;
using AlviRel.Log;
using AlviRel.Shared;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.bciengine;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.stringop;


namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.exitpoint
{
    public class ExitPointRuleApplier : IServicePropertyListener
    {
        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.tm.ExitPointRuleApplier");
        /// <summary>
        /// Null means no exit points are disabled, and servicePropertyChanged never leaves an empty
        /// set here.
        /// </summary>
        private ADHashSet<String> disabledExitPoints;
        private CustomExitPointDefinitionManager _customExitPointDefinitionManager;
        private readonly ICustomTransformationIdResolver _transformationContextIdMapper;
        /// <summary>
        /// Assigns context ids for custom exit points, and is created only when the configured id
        /// mapper is a CustomTransformationContextIdMapper.
        /// </summary>
        private readonly IContextIdGenerator _instrumentationMapper;
        public ExitPointRuleApplier(IConfigManager configManager, CustomExitPointDefinitionManager customExitPointDefinitionManager)
        {
            _customExitPointDefinitionManager = customExitPointDefinitionManager;
            DotNetAgent.InterceptorFactory.RegisterSingletonInstance(new DotNetCustomExitPointInterceptor(customExitPointDefinitionManager, this));
            configManager.registerConfigPropertyChangeListener("TransactionMonitoringService", "disable-custom-exit-points-for", this);
            _transformationContextIdMapper = DotNetAgent.Configuration.InstrumentationIdMapper;
            if (DotNetAgent.Configuration.InstrumentationIdMapper is CustomTransformationContextIdMapper c)
            {
                _instrumentationMapper = c.CreateTypedInstrumentationMapper(CustomTransformationType.CustomExitPoint);
            }
        }

        public CustomExitPointDefinition getCustomExitPointDefinitionFromIntId(int ctxId)
        {
            // Resolves the integer context id to the definition's id; an id the mapper does not
            // know yields null, and no manager lookup is made.
            var res = _transformationContextIdMapper.ResolveCustomTransformationId(ctxId);
            if (res is not null)
            {
                return _customExitPointDefinitionManager.getCustomExitPointDefinitionForId(res.Value);

            }

            return null;
        }

        public void applyRules(ICollection<CustomExitPointDefinition> customExitPointDefinitions)
        {

            #region cleanup

            var curExitPointIdVsDefinition = _customExitPointDefinitionManager.getExitPointIdVsDefinition();
            // Every stored key that is not among the custom activity exit point ids is removed, so
            // only those ids survive into the set that the loop below refills.
            foreach (var key in curExitPointIdVsDefinition.getAllKeys())
            {
                if (!_customExitPointDefinitionManager.getCustomActivityExitPointIds().contains(key))
                    curExitPointIdVsDefinition.remove(key);
            }

            #endregion

            foreach (var customExitPointDefinition in customExitPointDefinitions)
            {
                // The definition's id, as a string, doubles as its exit-point definition id; for
                // example, id 42 gives "42".
                customExitPointDefinition.setExitPointDefinitionId(customExitPointDefinition.getId().ToString());

                _customExitPointDefinitionManager.addCustomExitPointDefinition(customExitPointDefinition);
            }

            // Without push config, the definitions are only stored and no reinstrumentation
            // request is sent.
            if (DotNetAgent.Configuration.AgentPushConfig)
            {
                TriggerReinstrumentation(customExitPointDefinitions);
            }
        }

        void TriggerReinstrumentation(ICollection<CustomExitPointDefinition> customExitPointDefinitions)
        {
            var instrumentation = new Instrumentation("CustomExitPointInstrumentor", true, true);

            foreach (var cepd in customExitPointDefinitions)
            {
                // Each definition gets a context id from the typed mapper, and that integer is
                // embedded in its class match so it can be resolved back through
                // getCustomExitPointDefinitionFromIntId.
                var classMatch = DtoToConf.CepdToClassMatch(cepd, _instrumentationMapper
                                                       .AssignContextId(cepd.getId()));
                instrumentation.ClassMatches.Add(classMatch);
            }

            ManagedAgentApi.Instance.SendNewInstrumentation(instrumentation);
        }

        public void applyOOTBRules()
        {

        }

        public void servicePropertyChanged(String serviceName, String propertyName, String newPropertyValue)
        {
            Log.Info($"ExitPointRuleApplier property {propertyName} value [{newPropertyValue}]");
            if (propertyName.Equals("disable-custom-exit-points-for"))
            {
                ADHashSet<String> oldDisabledExitPoints = disabledExitPoints;
                // An empty value clears the set, and a value that parses to no entries is also
                // turned into null, so absent and empty compare the same below.
                disabledExitPoints = StringOperations.isEmpty(newPropertyValue) ? null : StringOperations.parseCommaSeparatedStringAsSet(newPropertyValue);
                if (disabledExitPoints != null && disabledExitPoints.Count == 0)
                {
                    disabledExitPoints = null;
                }
                // Rules are reapplied when the set appears (null to {a}), when it disappears ({a}
                // to null), or when an existing set does not Equals the new one.
                if (oldDisabledExitPoints == null && disabledExitPoints != null || oldDisabledExitPoints != null && disabledExitPoints == null || (oldDisabledExitPoints != null && !oldDisabledExitPoints.Equals(disabledExitPoints)))
                {
                    applyOOTBRules();
                }
            }
        }

        public static TransformationInfo getTransformationInfo(int transformationID)
        {
            // Static lookup through the transaction monitor's BCI engine rule engine, independent
            // of any applier instance.
            return TransactionMonitoringService.getTransactionMonitor().getBciEngine().geTransformationRuleEngine().getTransformationInfo(transformationID);
        }
    }
}
