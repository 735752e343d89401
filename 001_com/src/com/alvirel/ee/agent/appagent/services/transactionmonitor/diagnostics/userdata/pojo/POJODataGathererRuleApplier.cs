/*
 * Turns method data gatherer configs into a reinstrumentation payload and hands it to the managed
 * agent API. It also resolves an instrumentation context id back to its gatherer config. The
 * constructor registers a singleton interceptor that wraps the analytics gatherer. applyRules
 * builds and sends the payload only when the agent's push-config setting is on.
 */
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using JetBrains.Annotations;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.userdata.pojo
{
    using System.Collections.Generic;

    using com.alvirel.ee.agent.appagent.kernel;

    using AlviRel.Agent;
    using AlviRel.Agent.Conf;
    using static AlviRel.Agent.Conf.CustomTransformation.Types;
    using AlviRel.Agent.ManagedAPI;
    using AlviRel.Agent.Interceptors;
    using AlviRel.Log;
    using AlviRel.Shared;

    public class POJODataGathererRuleApplier
    {
        private static readonly ICustomTransformationIdResolver _transformationContextIdMapper;
        private static readonly IContextIdGenerator _instrumentationMapper;

        /// <summary>
        /// Both mappers come from the agent configuration once per process.
        /// </summary>
        static POJODataGathererRuleApplier()
        {
            _transformationContextIdMapper = DotNetAgent.Configuration.InstrumentationIdMapper;
            // Stays null when the configured mapper is not a CustomTransformationContextIdMapper.
            _instrumentationMapper = (DotNetAgent.Configuration.InstrumentationIdMapper as CustomTransformationContextIdMapper)?.CreateTypedInstrumentationMapper(CustomTransformationType.InfoPoint);
        }

        public POJODataGathererRuleApplier(IBCIEngineService bciEngine, POJODataGathererInterceptor pojoDataGathererInterceptor)
        {
            DotNetAgent.InterceptorFactory.RegisterSingletonInstance(new DotNetPocoDataGathererInterceptor(pojoDataGathererInterceptor.getAnalyticsPojoDataGatherer()));
        }

        [CanBeNull]
        public static POJODataGathererConfig getPOJODataGathererConfigFromIntId(int ctxId)
        {
            // Yields null when the int id cannot be resolved. A null data gatherer configuration
            // also gives null through the conditional access.
            var configId = _transformationContextIdMapper.ResolveCustomTransformationId(ctxId);

            return configId == null
                ? null
                : TransactionMonitoringService.getConfigurationChannel().getDataGathererConfiguration()
                    ?.getPOJOGatherer((long)configId);
        }

        public void applyRules(ICollection<POJODataGathererConfig> collection)
        {
            // With push config off, nothing is built or sent.
            if (this.PushConfig())
            {
                var instrumentation = this.PrepareReinstrumentationPayload(collection);
                this.SendReinstrumentationPayload(instrumentation);
            }
        }

        /// <summary>
        /// This check, the payload build and the send are protected virtual, so a subclass can
        /// replace each step separately.
        /// </summary>
        protected virtual bool PushConfig()
        {
            return DotNetAgent.Configuration.AgentPushConfig;
        }

        protected virtual Instrumentation PrepareReinstrumentationPayload(ICollection<POJODataGathererConfig> configs)
        {
            var instrumentation = new Instrumentation("POCODataGathererInstrumentor",true, false);

            foreach (var config in configs)
            {
                var definition = config.getDefinition();

                // Each config gets a context id assigned by the InfoPoint-typed mapper from its
                // own config id, and then adds one class match built from its definition.
                var transformation = new MethodTransformation("POCO Data Gatherer", _instrumentationMapper.AssignContextId(config.getId()));

                instrumentation.ClassMatches
                    .Add(DtoToConf.PojoToClassMatch(definition, transformation));
            }

            return instrumentation;
        }

        protected virtual void SendReinstrumentationPayload(Instrumentation payload)
        {
            // Sends the whole instrumentation object in one call.
            ManagedAgentApi.Instance.SendNewInstrumentation(payload);
        }
    }
}
