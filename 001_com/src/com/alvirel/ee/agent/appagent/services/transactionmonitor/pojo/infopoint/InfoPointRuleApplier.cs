/*
 * Keeps the active info-point configurations and turns them into an instrumentation request. Each
 * config's id is assigned an integer context id, which is placed on its method transformation.
 * When the instrumented method runs, that integer is resolved back through the configured mapper
 * to a long id and then to the stored config. All state sits in one static instance built in the
 * static constructor.
 */
using System.Collections.Generic;
using AlviRel.Agent;
using AlviRel.Agent.Conf;
using AlviRel.Shared;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint
{
    public class InfoPointRuleApplier : ARuleApplier<InfoPointGathererConfig>
    {
        private static readonly ICustomTransformationIdResolver _TransformationContextIdMapper;
        private static readonly IContextIdGenerator _InstrumentationMapper;
        private static readonly InfoPointRuleApplier _RuleApplier;

        static InfoPointRuleApplier()
        {
            _RuleApplier = new InfoPointRuleApplier();
            _TransformationContextIdMapper = DotNetAgent.Configuration.InstrumentationIdMapper;
            // The configured mapper, viewed as a CustomTransformationContextIdMapper and typed to
            // info-point transformations. If the configured mapper is of another type, this is
            // null.
            _InstrumentationMapper = (DotNetAgent.Configuration.InstrumentationIdMapper as CustomTransformationContextIdMapper)?.CreateTypedInstrumentationMapper(CustomTransformation.Types.CustomTransformationType.InfoPoint);
        }

        public static InfoPointGathererConfig getInfoPointContextFromIntId(int ctxId)
        {
            // Returns null when the integer id resolves to no long id; otherwise it returns the
            // shared applier's lookup for that id.
            long? id = _TransformationContextIdMapper.ResolveCustomTransformationId(ctxId);
            if (id.HasValue)
            {
                return _RuleApplier.GetValue(id.Value);
            }
            return null;
        }

        public void applyRules(ICollection<InfoPointGathererConfig> infoPointConfigs)
        {
            // Whichever instance is called, the rules go to the shared static applier.
            _RuleApplier.ApplyRules(infoPointConfigs);
        }

        protected override Instrumentation PrepareReinstrumentationPayload(ICollection<InfoPointGathererConfig> configs)
        {
            Instrumentation instrumentation = new Instrumentation("InfoPointInstrumentor", true, false);
            foreach (InfoPointGathererConfig config in configs)
            {
                POJOMethodDefinition methodDef = config.getMethodDefinition();
                // Each config adds one class match whose method transformation carries the context
                // id assigned to that config's id.
                MethodTransformation methodMatch = new MethodTransformation("Info Point", _InstrumentationMapper.AssignContextId(config.getId()));
                instrumentation.ClassMatches.Add(DtoToConf.PojoToClassMatch(methodDef, methodMatch));
            }
            return instrumentation;
        }
    }
}
