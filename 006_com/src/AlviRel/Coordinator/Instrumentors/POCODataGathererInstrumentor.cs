/*
 * Keeps two configurations that are rebuilt lazily whenever the POJO loader's LastUpdate moves
 * forward. One is a plain new configuration. The other holds one class match for each POJO data
 * gatherer setting. Each configuration has its own timestamp field, so rebuilding one does not
 * mark the other as current.
 */
using System;
using System.Collections.Generic;
using AlviRel.Coordinator.InstrumentationConfiguration;
using AlviRel.Agent.Conf;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;


namespace AlviRel.Coordinator.Instrumentors
{
    #region Class: POCODataGathererInstrumentor

    sealed class POCODataGathererInstrumentor : AInstrumentor
    {
        DateTime lastConfigurationUpdate = DateTime.MinValue;
        DateTime lastPojoUpdate = DateTime.MinValue;

        Instrumentation configuration = null;
        Instrumentation pojoConfiguration = null;

        /// <summary>
        /// Returns the cached object unless the loader is newer than the last rebuild, which makes
        /// repeated calls cheap. Before the first rebuild it returns null. The call with false
        /// binds to the inherited overload, not to this one.
        /// </summary>
        Instrumentation GetNewConfiguration()
        {
            if (lastConfigurationUpdate < POJOLoader.INSTANCE.LastUpdate)
            {
                lastConfigurationUpdate = POJOLoader.INSTANCE.LastUpdate;

                configuration = GetNewConfiguration(false);
            }
            return this.configuration;
        }

        /// <summary>
        /// Each time the timestamp moves, this starts from an empty configuration, so class matches
        /// from earlier settings are dropped. Every definition in every list gets its own class
        /// match, including duplicates.
        /// </summary>
        Instrumentation GetPojoInstrumentationConfiguration()
        {
            if (lastPojoUpdate < POJOLoader.INSTANCE.LastUpdate)
            {
                lastPojoUpdate = POJOLoader.INSTANCE.LastUpdate;

            pojoConfiguration = GetNewConfiguration(false);
                foreach (List<POJODataGathererConfig> pojoDataGathererConfigList in POJOLoader.INSTANCE.POJODataGathererSettings.Values)
                {
                    foreach (POJODataGathererConfig pojoDataGatherConfig in pojoDataGathererConfigList)
                    {
                        var pojoMethodDefinition = pojoDataGatherConfig.getDefinition();
                        // The transformation pairs a fixed code template that has a {0}
                        // placeholder with the definition's id narrowed to 16 bits.
                        var instrumentation = new MethodTransformation("iPojoTransactionMonitor.run({0}, com.alvirel.TranslatableException.vd.JP(612, new com.alvirel.TranslatableException.rc().iY(1003, 1048, 1034), 1864984213, 20303));", ContextIdHelper.GetLongIdAsUInt16(pojoDataGatherConfig.getDefinition().getId()));
                        pojoConfiguration.class_matches.Add(GetClassMatch(pojoMethodDefinition, instrumentation));
                    }
                }
            }
            return pojoConfiguration;
        }
    }

    #endregion
}
