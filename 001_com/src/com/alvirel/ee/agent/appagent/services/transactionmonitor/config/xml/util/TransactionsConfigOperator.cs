/*
 * Stamps a transactions config document with the host, port and GUID of the controller it came
 * from. Later it can check a loaded document against the active controller. Documents without a
 * stamp count as valid.
 */
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.stringop;
using com.alvirel.org.w3c.dom;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.config.xml.util
{
    using Element = com.alvirel.org.w3c.dom.Element;
    using Document = com.alvirel.org.w3c.dom.Document;
    using XMLParseUtility = com.alvirel.ee.util.xml.XMLParseUtility;

    public class TransactionsConfigOperator
    {
        public static void tagWithControllerConnectionInfo(Document txConfigDoc, string host, int port, string controllerGUID)
        {
            // Appended as a child of the document element. The port is stored as its decimal
            // string, for example 8090 becomes "8090".
            Element element = txConfigDoc.createElement("connection-identifier");
            element.setAttribute("controllerHost", host);
            element.setAttribute("controllerPort", System.Convert.ToString(port));
            element.setAttribute("controllerGUID", controllerGUID);
            txConfigDoc.getDocumentElement().appendChild(element);
        }

        /// <summary>
        /// Host and port must match exactly, as strings. The GUID is compared only when the active
        /// GUID is non-empty. Example: stored "h", "8090", "g1". Active "h", 8090, "" gives true.
        /// Active "h", 8090, "g2" gives false.
        /// </summary>
        public static bool isValidTransactionXML(Document xmlDoc, string activeControllerHost, int activeControllerPort, string activeControllerGUID)
        {
            Element connectionIdentifier = XMLParseUtility.getFirstDirectChildUnderWithName(xmlDoc.getDocumentElement(), "connection-identifier");
            if (connectionIdentifier == null)
            {
                // this implies that the transactions_cfg file was found in xml and has been generated from an agentnode.xml 
                // for backward compatibility assume that the transactions_cfg file is valid
                return true;
            }

            string host = connectionIdentifier.getAttribute("controllerHost");
            string port = connectionIdentifier.getAttribute("controllerPort");
            string guid = connectionIdentifier.getAttribute("controllerGUID");

            // The port is converted the same way as in tagWithControllerConnectionInfo, so a tag
            // written for port 8090 matches an active port of 8090.
            if (host.Equals(activeControllerHost) && port.Equals(System.Convert.ToString(activeControllerPort)) && (StringOperations.isEmpty(activeControllerGUID) || (StringOperations.isNotEmpty(activeControllerGUID) && guid.Equals(activeControllerGUID))))
            {
                return true;
            }

            return false;
        }
    }
}
