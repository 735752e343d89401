/*
 * Saves an updated transaction-definition element. On a .NET agent it is kept as a minimal XML
 * string in an in-memory store; otherwise it is pretty-printed to the file path given at
 * construction. Encoding failures are logged as warnings.
 */
#pragma warning disable 109
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml
{
	using com.alvirel.ee.util.xml;
	using com.alvirel.ee.transactiondefinition.config.xml.boot;
	using com.alvirel.org.w3c.dom;
	using com.alvirel.ee.agent.appagent.kernel;
	using com.alvirel.ee.agent.appagent.kernel.config.xml;
	using com.alvirel.util.org.apache.log4j;

    /// <summary>
    /// 
    /// <p>
    /// This class updates the state of the products back to the existing
    /// transaction-definition xml file.
    /// </summary>
    public class TransactionConfigUpdater : TransactionDefinitionConfigurationConstants
    {
        internal static Logger log;

        /// <summary>
        /// Only the non-.NET branch uses this path.
        /// </summary>
        internal string file;

        static TransactionConfigUpdater()
        {
            log = Logger.getLogger(typeof(TransactionConfigUpdater));
        }

        /// <summary>
        /// 
        /// <p> Constructor for the TransactionConfigUpdater.
        /// </p>
        /// </summary>
        public TransactionConfigUpdater(string file)
        {
            this.file = file;
        }

        public virtual Element updateConfiguration(Element transactionDefinitionElement)
        {
            try
            {
              // When the agent properties report .NET, no file is touched.
              if (AgentProperties.getInstance().isDotNet()) {
		        InMemoryTransactionsXMLStore.setTransactionXML(XMLUtils.toMinimalXMLString(transactionDefinitionElement));
              } else {
                log.info("Writing transaction definition to file: " + file);
                // This call comes before the file write, so the write happens only after it
                // returns.
                TransactionConfigUpdaterHelper.lockForDefinitionWrite(this);
                XMLUtils.printPrettyXMLDocument(transactionDefinitionElement, file);
              }

            }
            catch (XMLEncodingException xee)
            {
                // Only XMLEncodingException is caught; other exceptions reach the caller.
                log.warn("Failed to write new states to transaction-definition XML file.", xee);
            }

            // The input element is returned unchanged, even if writing failed.
            return transactionDefinitionElement;
        }
    }
}
#pragma warning restore 109
