/*
 * Parses the custom logger definitions stored per application into arrays of DTOs and passes the
 * whole map to the instrumentation manager. Rebuild clears and refills one long-lived dictionary
 * in place, keyed by application name, with one array entry per matching XML node. Load and
 * Persist move Config to and from the Persistence store.
 */
using AlviRel.Coordinator.MachineAgent;
using AlviRel.Log;
using System;
using System.Collections.Generic;
using System.Xml;

namespace AlviRel.Coordinator.InstrumentationConfiguration
{
    public class CustomLoggerConfiguration : AAppBasedConfiguration
    {
        #region Static Accessor

        public static CustomLoggerConfiguration Instance
        {
            get
            {
                return MachineAgentManager.Instance.InstrumentationConfig.CustomLoggerConfig;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Created once and refilled by each Rebuild, so the same dictionary object is passed to
        /// the manager on every rebuild.
        /// </summary>
        private readonly Dictionary<string, com.alvirel.ee.controller.api.dto.CustomLoggerDefinition[]> customLoggers
            = new Dictionary<string, com.alvirel.ee.controller.api.dto.CustomLoggerDefinition[]>();

        #endregion

        #region Logger

        private static readonly LazyLogger Log = new LazyLogger("com.alvirel.bci.CustomLoggerConfiguration");

        #endregion

        #region Constructor

        public CustomLoggerConfiguration(InstrumentationConfiguration config): base(config)
        {

        }

        #endregion

        #region Overwritten operations

        public override void Rebuild()
        {
            try
            {
                // The map is cleared before parsing. If a later step throws or returns early, it
                // holds only the applications handled so far.
                customLoggers.Clear();
                foreach (KeyValuePair<string, XmlNode> variable in Config)
                {

                    string appname = variable.Key;
                    // The XPath joins the two tag constants with a slash, selecting definition
                    // nodes nested inside the definitions container of this application's node.
                    XmlNodeList customLoggerNodeList = variable.Value.SelectNodes(string.Format("{0}/{1}", CUSTOM_LOGGER_DEFINITIONS, CUSTOM_LOGGER_DEFINITION));

                    //All tiers do not have customlogger definitions.So we need not throw any exception here
                    if (customLoggerNodeList == null)
                    {
                        // This return leaves the whole method, not just this application. Later
                        // applications are not parsed and the manager is not updated.
                        return;
                    }
                    // The array is sized to the node count, so an application with no matching
                    // nodes gets an empty array rather than a missing key.
                    customLoggers[appname] = new com.alvirel.ee.controller.api.dto.CustomLoggerDefinition[customLoggerNodeList.Count];
                    for (int i = 0; i < customLoggerNodeList.Count; i++)
                    {
                        var loggerDef = DtoXmlDeserializer.deserializeCustomLoggerDefinition(customLoggerNodeList[i]);
                        customLoggers[appname][i] = loggerDef;
                    }
                }
                CoordinatorService.Instance.ConfManager.InstrumentationManager.UpdateCustomLoggerInstrumentation(customLoggers);
            }
            catch (Exception e)
            {
                Log.Warn("Failed to load Error configuration from file: " + e);
            }
        }

        public override Dictionary<string, XmlNode> Load()
        {
            return Persistence.LoadCustomLoggerDefinitions();
        }

        public override void Persist()
        {
            Persistence.SaveCustomLoggerDefinitions(Config);
        }

        #endregion   
    }
}
