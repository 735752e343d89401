/*
 * Builds, for each application, an InfoPointGathererConfigs wrapper listing one info point per
 * stored XML node, and passes the map to the instrumentation manager. Rebuild clears and refills
 * one long-lived dictionary keyed by application name. Load and Persist move Config to and from
 * the Persistence store.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using AlviRel.Coordinator.MachineAgent;
using AlviRel.Log;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.controller.api.dto.transactionmonitor.transactiondefinition;
using com.alvirel.ee.rest.controller.request;

namespace AlviRel.Coordinator.InstrumentationConfiguration
{
    public class InfoPointsConfiguration : AAppBasedConfiguration
    {
        #region Static Accessor

        public static InfoPointsConfiguration Instance
        {
            get
            {
                return MachineAgentManager.Instance.InstrumentationConfig.InfoPointsConfig;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Maps application name to its info point wrapper; the same dictionary object goes to the
        /// manager on each rebuild.
        /// </summary>
        private readonly Dictionary<string, InfoPointGathererConfigs> appToIpgcs = new Dictionary<string, InfoPointGathererConfigs>();

        #endregion

        #region Logger

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.bci.InfoPointsConfiguration");

        #endregion

        #region Constructor

        public InfoPointsConfiguration(InstrumentationConfiguration config)
            : base(config)
        {

        }

        #endregion


        #region Overwritten operations

        public override void Rebuild()
        {
            try
            {
                // The map is cleared first, so an application missing from Config is no longer
                // passed to the update.
                appToIpgcs.Clear();
                foreach (KeyValuePair<string, XmlNode> variable in Config)
                {

                    string appname = variable.Key;
                    XmlNodeList infoPointConfigNodes = variable.Value.SelectNodes(INFO_POINT_GATHERER_CONFIG);
                    if (infoPointConfigNodes == null)
                    {
                        // Exits the whole method: later applications are not parsed and the
                        // manager is not updated, leaving appToIpgcs partly filled.
                        return;
                    }

                    InfoPointGathererConfigs ipgcs = new InfoPointGathererConfigs();
                    List<InfoPointGathererConfig> ipgcList = new List<InfoPointGathererConfig>();
                    foreach (XmlNode infoPointNode in infoPointConfigNodes)
                    {
                        InfoPointGathererConfig ipgc = new InfoPointGathererConfig();

                        // The method definition comes from the POJO_METHOD_DEFINITION child and
                        // first takes that child's own id attribute.
                        POJOMethodDefinition method = DtoXmlDeserializer.deserializePojoMethodDefinition(infoPointNode[POJO_METHOD_DEFINITION]);

                        // The outer info point node's id then replaces it, and the same value
                        // becomes the gatherer config id. So the method id and info point id
                        // match; e.g. outer id 7 and inner id 3 give 7 for both.
                        method.setId(Convert.ToInt32(ConfigurationUtils.safeGetAttrValue(infoPointNode, "id")));
                        ipgc.setId(method.getId());

                        ipgc.setMethodDefinition(method);

                        ipgcList.Add(ipgc);
                    }
                    // Each application gets a fresh wrapper and list, replacing any entry from an
                    // earlier rebuild.
                    ipgcs.setInfoPointGathererConfigs(ipgcList);
                    appToIpgcs[appname] = ipgcs;
                }
                // Reached only when every application parsed without an exception or early return.
                CoordinatorService.Instance.ConfManager.InstrumentationManager.UpdateInfoPointInstrumentation(appToIpgcs);
            }
            catch (Exception e)
            {
                Log.Warn("Failed to load info point configuration from file: " + e);
            }
        }

        public override Dictionary<string, XmlNode> Load()
        {
            return Persistence.LoadInfoPointConfigs();
        }

        public override void Persist()
        {
            Persistence.SaveInfoPointsConfiguration(Config);
        }

        #endregion   
    }
}
