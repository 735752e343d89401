/*
 * Persists a transaction definition element. In .NET mode it is serialized into an in-memory
 * store. Otherwise it is written to filePath, with the file created if needed. An
 * XMLWriteException is logged as a warning and swallowed. The same element is returned in every
 * case, so a failed write is invisible to the caller apart from the log.
 */
using com.alvirel.ee.agent.appagent.kernel.config.xml;
using com.alvirel.ee.transactiondefinition.config.xml.boot;
using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml
{
    using AgentProperties = com.alvirel.ee.agent.appagent.kernel.AgentProperties;
    using Element = com.alvirel.org.w3c.dom.Element;
    using XMLParseUtility = com.alvirel.ee.util.xml.XMLParseUtility;
    using XMLWriteException = com.alvirel.ee.util.xml.XMLWriteException;
    using XMLWriter = com.alvirel.ee.util.xml.XMLWriter;

    public class TransactionConfigUpdater : TagNames
    {
        /// <summary>
        /// Shared by every instance, since it is static.
        /// </summary>
        static internal AlviRel.Log.ILogger logger = new AlviRel.Log.LazyLogger("com.alvirel.TransactionConfigUpdater");

        /// <summary>
        /// Used only on the file path, the non-.NET branch.
        /// </summary>
        internal string filePath;

        public TransactionConfigUpdater(string file)
        {
            filePath = file;
        }

        public virtual Element updateConfiguration(Element transactionDefinitionElement)
        {
            try
            {
                // The .NET branch writes no file; filePath is ignored there.
                if (AgentProperties.getInstance().isDotNet())
                {
                    InMemoryTransactionsXMLStore.setTransactionXML(XMLWriter.safeGetStringRepresentationForElement(transactionDefinitionElement));
                }
                else
                {
                    logger.Info($"Updating transactions.xml to {filePath}");
                    // Runs before the save, so saveToFile has a file to write to.
                    TransactionConfigUpdaterHelper.createFileIfNeeded(this);
                    XMLWriter.saveToFile(transactionDefinitionElement, filePath);

                    setPythonFilePermissions();
                }
            }
            catch (XMLWriteException e)
            {
                // Only XMLWriteException is caught here; any other exception reaches the caller.
                logger.Warn(e, "Could not persist transactions configuration");
            }

            return transactionDefinitionElement;
        }

        private void setPythonFilePermissions()
        {

        }
    }
}
