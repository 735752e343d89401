/*
 * Builds, per application, the list of POCO data gatherer definitions from the stored XML and
 * sends that map to the instrumentation manager. Rebuild clears one long-lived dictionary. Then,
 * for each application, it reads every matching node's id attribute and method definition. Load
 * and Persist move Config to and from the Persistence store.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using AlviRel.Coordinator.MachineAgent;
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;

namespace AlviRel.Coordinator.InstrumentationConfiguration
{
    public class DataGatherersConfiguration : AAppBasedConfiguration
    {
        #region Static Accessor

        public static DataGatherersConfiguration Instance
        {
            get
            {
                return MachineAgentManager.Instance.InstrumentationConfig.DataGatherersConfig;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Maps application name to its data gatherer list; each Rebuild clears and refills it in
        /// place.
        /// </summary>
        private readonly Dictionary<string, List<POJODataGathererConfig>> dgcs
            = new Dictionary<string, List<POJODataGathererConfig>>();

        #endregion

        #region Logger

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.bci.DataGatherersConfiguration");

        #endregion

        #region Constructor

        public DataGatherersConfiguration(InstrumentationConfiguration config)
            : base(config)
        {
            
        }

        #endregion

        #region Overwritten operations

        /**
         * Loads the configuration stored in {@link #configs} into {@link #dgcs}
         */
        public override void Rebuild()
        {
            try
            {
                dgcs.Clear();
                foreach (KeyValuePair<string, XmlNode> variable in Config)
                {

                    string appname = variable.Key;
                    XmlNodeList pojoDgNodeList = variable.Value.SelectNodes(POCO_DATA_GATHERER);
                    if (pojoDgNodeList == null)
                    {
                        // Leaves the whole method: the remaining applications are skipped and the
                        // manager is not updated.
                        return;
                    }
                    dgcs[appname] = new List<POJODataGathererConfig>();
                    foreach (XmlNode pojoDgNode in pojoDgNodeList)
                    {
                        // parse Poco dgc
                        POJODataGathererConfig pojoDgc = new POJODataGathererConfig();

                        // set poco id
                        String key = Convert.ToString(pojoDgNode.Attributes["id"].Value);
                        // The id attribute is required. Without it Attributes["id"] is null and
                        // the dereference throws, which ends the rebuild in the catch below. A
                        // non-numeric id throws FormatException.
                        pojoDgc.setId(Convert.ToInt64(key));

                        // set poco method
                        POJOMethodDefinition method = DtoXmlDeserializer.deserializePojoMethodDefinition(pojoDgNode[POJO_METHOD_DEFINITION]);
                        // The method comes from the node's first child element named
                        // POJO_METHOD_DEFINITION.
                        pojoDgc.setDefinition(method);

                        dgcs[appname].Add(pojoDgc);
                    }

                }
                // Reached only if every application parsed; the manager receives the same
                // dictionary object each time.
                CoordinatorService.Instance.ConfManager.InstrumentationManager.UpdatePocoDataGathererInstrumentation(dgcs);
            }
            catch (Exception e)
            {
                // After a failure dgcs may hold a partial map, but it is not sent to the manager.
                Log.Warn("Failed to load data gatherer configuration from file: " + e);
            }
        }

        public override Dictionary<string, XmlNode> Load()
        {
            return Persistence.LoadDataGathererConfigs();
        }

        public override void Persist()
        {
            Persistence.SaveDataGatherersConfiguration(Config);
        }

        #endregion   
    }
}
