/*
 * Holds the custom exit point instrumentation and replaces it whole. UpdateInstrumentation builds
 * a fresh Instrumentation from the dictionary's values and only then assigns it to the volatile
 * field that the property returns. A reader therefore gets either the previous complete set or the
 * new one, and earlier definitions are not carried over.
 */
using AlviRel.Agent.Conf;
using com.alvirel.ee.controller.api.dto;
using AlviRel.Shared;
using System.Collections.Generic;

namespace AlviRel.Agent.Instrumentors
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class CustomExitPointInstrumentor : AInstrumentor
    {
        private volatile Instrumentation _instrumentation;
        public CustomExitPointInstrumentor() : base()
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

        public void UpdateInstrumentation(Dictionary<long, CustomExitPointDefinition> exitPointDefinitions, IContextIdGenerator idMapper)
        {
            var newInstrumentation = CreateDefaultInstrumentationInstance(true);

            /* add custom exit point classes */
            foreach (CustomExitPointDefinition customExitPointDefinition in exitPointDefinitions.Values)
            {
                // The dictionary keys are not used: each definition's own id goes to
                // idMapper.AssignContextId, and the context id it returns goes into that
                // definition's class match.
                newInstrumentation.ClassMatches.Add(DtoToConf.CepdToClassMatch(customExitPointDefinition, idMapper.AssignContextId(customExitPointDefinition.getId())));
            }
            _instrumentation = newInstrumentation;
        }
    }
}
