using System.Collections.Generic;
using AlviRel.Agent;
using AlviRel.Agent.Conf;
using AlviRel.Shared;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.controller.api.dto;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.error.logger
{
    /// <summary>
    /// The custom loggers of the error configuration: each enabled one becomes a "Custom Logger
    /// Error" transformation whose context id leads the interceptor back to its definition.
    /// </summary>
    public class LoggerRuleApplier : ARuleApplier<CustomLoggerDefinition>
    {
        private const string INTERCEPTOR_NAME = "Custom Logger Error";

        private readonly ICustomTransformationIdResolver transformationContextIdMapper;
        private readonly IContextIdGenerator instrumentationMapper;

        public LoggerRuleApplier()
        {
            transformationContextIdMapper = DotNetAgent.Configuration.InstrumentationIdMapper;
            instrumentationMapper = (transformationContextIdMapper as CustomTransformationContextIdMapper)?.CreateTypedInstrumentationMapper(CustomTransformation.Types.CustomTransformationType.CustomLogger);
        }

        public virtual void applyCustomRules(ErrorConfiguration errorConfig)
        {
            CustomLoggerDefinition[] definitions = errorConfig.getCustomerLoggerDefinitions();
            List<CustomLoggerDefinition> enabled = new List<CustomLoggerDefinition>();
            if (definitions != null)
            {
                foreach (CustomLoggerDefinition definition in definitions)
                {
                    if (definition != null && !definition.isDisable())
                    {
                        enabled.Add(definition);
                    }
                }
            }
            ApplyRules(enabled);
        }

        /// <summary>
        /// Logback is a Java logger: the .NET loggers (log4net, NLog, Serilog, the event log)
        /// are instrumented by the coordinator's instrumentors, so there is nothing to apply.
        /// </summary>
        public virtual void applyLogbackRules()
        {
        }

        /// <summary>
        /// The custom logger a transformation context id was assigned to; null for any other id.
        /// </summary>
        public virtual CustomLoggerDefinition getLoggerFromIntId(int contextId)
        {
            long? id = transformationContextIdMapper != null ? transformationContextIdMapper.ResolveCustomTransformationId(contextId) : null;
            return id.HasValue ? GetValue(id.Value) : null;
        }

        protected override Instrumentation PrepareReinstrumentationPayload(ICollection<CustomLoggerDefinition> configs)
        {
            Instrumentation instrumentation = new Instrumentation("CustomLoggerInstrumentor", true, false);
            foreach (CustomLoggerDefinition definition in configs)
            {
                MethodTransformation transformation = new MethodTransformation(INTERCEPTOR_NAME, instrumentationMapper.AssignContextId(definition.getId()));
                instrumentation.ClassMatches.Add(DtoToConf.PojoToClassMatch(definition.getDefinition(), transformation));
            }
            return instrumentation;
        }
    }
}
