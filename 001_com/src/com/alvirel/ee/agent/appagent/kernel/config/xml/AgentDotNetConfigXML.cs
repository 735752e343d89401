/*
 * Static accessors that return configuration XML as strings: the app agent config, the custom
 * activity config, the controller info and the business-transactions document. When the test mode
 * flag on AgentRestRequestFactory is set, the app agent config and controller info come from
 * built-in constants instead of the agent configuration object. The custom activity accessor has
 * no such branch, and the transactions XML is taken from the in-memory store.
 */
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.util.csspecific.collections;

namespace com.alvirel.ee.agent.appagent.kernel.config.xml
{
    using AlviRel.Log;

    /// <summary>
    /// This class retrieves the agent config xml from the controller or the
    /// local FS if registration fallback occurred and returns the xml content.
    /// </summary>
    public class AgentDotNetConfigXML
    {
        /// <summary>
        /// Test-mode agent config: a top-level agent-overwrite property set to false and three
        /// enabled services whose service-dependencies list other service names separated by
        /// commas, SnapshotService naming BCIEngine and TransactionMonitoringService naming both;
        /// the property lines wrapped in XML comments are ignored by a parser.
        /// </summary>
        private const string DUMMY_DOTNET_AGENT_CONFIG_XML = "<app-agent-configuration>\n" +
                                                      "    <configuration-properties>\n" +
                                                      "        <property name='agent-overwrite' value='false'/>\n" +
                                                      "    </configuration-properties>\n" +
                                                      "    <agent-services>\n" +
                                                      "        <agent-service name='BCIEngine' enabled='true'>\n" +
                                                      "            <configuration-properties>\n" +
                                                      "            </configuration-properties>\n" +
                                                      "            <configuration>\n" +
                                                      "            </configuration>\n" +
                                                      "        </agent-service>\n" +
                                                      "        <agent-service name='SnapshotService' enabled='true'>\n" +
                                                      "            <service-dependencies>BCIEngine</service-dependencies>\n" +
                                                      "            <configuration-properties>\n" +
                                                      "                <!-- property name='enable-startup-snapshot-policy' value='true'/ -->\n" +
                                                      "            </configuration-properties>\n" +
                                                      "        </agent-service>\n" +
                                                      "        <agent-service name='TransactionMonitoringService' enabled='true'>\n" +
                                                      "            <service-dependencies>BCIEngine,SnapshotService</service-dependencies>\n" +
                                                      "            <configuration-properties>\n" +
                                                      "                <property name='enable-transaction-correlation' value='false'/>\n" +
                                                      "                <!-- property name='max-business-transactions' value='250'/ -->\n" +
                                                      "                <!--property name='enable-default-http-error-code-reporter' value='true' /-->\n" +
                                                      "                <!--property name='capture-404-urls' value='true' /-->\n" +
                                                      "            </configuration-properties>\n" +
                                                      "        </agent-service>\n" +
                                                      "    </agent-services>\n" +
                                                      "</app-agent-configuration>";

        /// <summary>
        /// Test-mode controller info with a fixed local host and port, placeholder application,
        /// tier and node names, and SSL, orchestration and forced registration all turned off.
        /// </summary>
        private const string DUMMY_CONTROLLER_INFO_XML = "<controller-info>\n" +
                                                  "<controller-host>localhost</controller-host>\n" +
                                                  "<controller-port>8090</controller-port>\n" +
                                                  "<controller-ssl-enabled>false</controller-ssl-enabled>\n" +
                                                  "<enable-orchestration>false</enable-orchestration>\n" +
                                                  "<application-name>Dummy App</application-name>\n" +
                                                  "<tier-name>Dummy Tier</tier-name>\n" +
                                                  "<node-name>Dummy Node</node-name>\n" +
                                                  "<force-agent-registration>false</force-agent-registration>\n" +
                                                  "</controller-info>";


        //Retrieves base config file which controller has properties like node name, AD server url etc.

        public static string getAppAgentConfigXML()
        {
            // Test mode is checked on every call, so switching it changes which document later
            // calls return.
            if (AgentRestRequestFactory.TestMode)
            {
                return DUMMY_DOTNET_AGENT_CONFIG_XML;
            }
            // Outside test mode the XML comes straight from the agent configuration, with no
            // parsing or checks here.
            return DotNetAgent.Configuration.AppAgentXml;
        }

        /// <summary>
        /// No test-mode branch here, so the configuration object is read even in test mode.
        /// </summary>
        public static string getAppAgentCustomActivityConfigXML()
        {
            return DotNetAgent.Configuration.ActivitiesXml;
        }

        public static string getControllerInfoXML()
        {
            // Same test-mode switch as the app agent config, returning the fixed controller
            // document instead.
            if (AgentRestRequestFactory.TestMode)
            {
                return DUMMY_CONTROLLER_INFO_XML;
            }
            return DotNetAgent.Configuration.ControllerXml;
        }

        /// <summary>
        /// Transactions config is loaded using the same XML store that
        /// BTs use internally.
        /// </summary>
        public static string getTransactionXML()
        {
            return InMemoryTransactionsXMLStore.getTransactionXML();
        }
    }
}
