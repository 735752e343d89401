/*
 * Rebuilds the custom logger instrumentation lazily, each time the Instrumentation getter is read.
 * The getter compares its own timestamp with the logging library configuration's LastUpdate and
 * rebuilds only when that value is newer. A rebuild starts from a fresh configuration and adds one
 * class match for each enabled definition, across every array grouped by class and method. Between
 * updates the getter returns the same cached object.
 */
using System;
using AlviRel.Agent.Conf;
using AlviRel.Coordinator.InstrumentationConfiguration;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;

namespace AlviRel.Coordinator.Instrumentors
{
    class CustomLoggerInstrumentor : AInstrumentor
    {
        /// <summary>
        /// Starts at MinValue so the first read rebuilds once LastUpdate is later than that; if it
        /// never is, the getter returns null.
        /// </summary>
        DateTime lastUpdate = DateTime.MinValue;

        Instrumentation configuration;

        public override Instrumentation Instrumentation
        {
            get {
                if (lastUpdate < LoggingLibraryConfig.INSTANCE.LastUpdate)
                {
                    lastUpdate = LoggingLibraryConfig.INSTANCE.LastUpdate;

                    configuration = GetNewConfiguration(true);
                    foreach (CustomLoggerDefinition[] definitions in LoggingLibraryConfig.INSTANCE.DefinitionsByClassMethod.Values)
                    {
                        for (int i = 0; i < definitions.Length; i++)
                        {
                            CustomLoggerDefinition definition = definitions[i];
                            // Disabled definitions are skipped, so they leave no class match in
                            // the rebuilt configuration.
                            if (definition.isDisable())
                                continue;
                            POJOMethodDefinition pojoMethodDefinition = definition.getDefinition();
                            MethodTransformation instrumentation = new MethodTransformation(POJOHelper.ConvertType(CustomMatchTransformation.CUSTOM_LOGGER), ContextIdHelper.GetLongIdAsUInt16(definition.getId()));
                            this.configuration.class_matches.Add(GetClassMatch(pojoMethodDefinition, instrumentation));
                        }
                    }
                }

                return configuration;
            }
        }
    }
}
