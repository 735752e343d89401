/*
 * Keeps the custom logger instrumentation behind a volatile field and rebuilds it on each
 * UpdateInstrumentation call. Every array in the dictionary is walked, and each enabled logger
 * definition becomes a class match with the Custom Logger Error interceptor and a context id
 * assigned from its id. The finished instance then replaces the old one in a single assignment.
 * Nothing is carried over, so a definition that is missing from the latest dictionary, or is now
 * disabled, drops out of what the property returns.
 */
using AlviRel.Agent.Conf;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using System.Collections.Generic;

namespace AlviRel.Agent.Instrumentors
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal class CustomLoggerInstrumentor : AInstrumentor
    {
        public const string InterceptorName = "Custom Logger Error";
        private volatile Instrumentation _instrumentation;

        public CustomLoggerInstrumentor() : base()
        {
            _instrumentation = CreateDefaultInstrumentationInstance(true);
        }

        public override Instrumentation Instrumentation
        {
            get
            {
                return _instrumentation;
            }
        }

        public void UpdateInstrumentation(Dictionary<string, CustomLoggerDefinition[]> customLoggers, IContextIdGenerator idMapper)
        {
            var newInstrumentation = CreateDefaultInstrumentationInstance(true);
            /* add custom logger log rules classes */
            foreach (CustomLoggerDefinition[] customLogDefs in customLoggers.Values)
            {
                // Disabled definitions are skipped before any id is assigned, so AssignContextId
                // is called only for enabled loggers.
                foreach (CustomLoggerDefinition customLog in customLogDefs)
                {
                    /* custom loggers don't need disable filters like other instrumentors, as they are readily included/excluded with their severity control filter */
                    if (!customLog.isDisable())
                    {
                        POJOMethodDefinition customLogPojo = customLog.getDefinition();
                        /* intercept errors and exceptions */
                        MethodTransformation customLogMethodTransformation = new MethodTransformation(InterceptorName, idMapper.AssignContextId(customLog.getId()));

                        newInstrumentation.ClassMatches.Add(PojoToClassMatch(customLogPojo, customLogMethodTransformation));
                    }
                }
            }

            _instrumentation = newInstrumentation;
        }
    }
}
