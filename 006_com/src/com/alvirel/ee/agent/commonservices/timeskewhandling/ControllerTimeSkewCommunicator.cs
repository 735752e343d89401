/*
 * Makes a single controller time request for a skew handler. It takes the machine ID and account
 * key from the handler and sends a small XML body to a per-machine relative URI. It then reads the
 * timestamp from the XML reply and passes it to calculateSkew. Invoke returns true only when the
 * skew was calculated; each failure is logged and returns false.
 */
using AlviRel.Controller_api.Communication.Http;
using com.alvirel.ee.util.xml;
using System;
using System.Xml;

namespace com.alvirel.ee.agent.commonservices.timeskewhandling
{
    using XMLParseUtility = com.alvirel.ee.util.xml.XMLParseUtility;
    using HttpCommunicator = AlviRel.Controller_api.Communication.Http.HttpCommunicator;
    using HttpCommunicatorException = AlviRel.Controller_api.Communication.Http.HttpCommunicatorException;
    using AlviRel.Log;

    internal class ControllerTimeSkewCommunicator
    {
        private AControllerTimeSkewHandler handler;
        private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("com.alvirel.ControllerTimeSkewCommunicator");

        internal ControllerTimeSkewCommunicator(AControllerTimeSkewHandler inHandler)
        {
            handler = inHandler;
        }

        internal virtual bool Invoke()
        {
            string machineId = handler.getSkewRequestMachineID();
            string accountKey = handler.getAccountKey();
            // The agent has not registered yet, so there is nothing to identify the request. It
            // returns without contacting the controller.
            if (string.IsNullOrEmpty(machineId) || string.IsNullOrEmpty(accountKey))
            {
                Log.Trace("Not registered");
                return false;
            }

            HttpCommunicator contollerCommunicator = handler.getControllerCommunicator();

            string responseMessage;
            try
            {
                // Example: machine ID 42 gives "/controller/instance/42/current-time".
                Uri timeSkewUri = new Uri("/controller/instance/" + machineId + "/current-time", UriKind.Relative);

                string requestMessage = "<request><account-key>" + accountKey + "</account-key></request>";
                // Send failures reported as HttpCommunicatorException log a warning. Any other
                // exception goes to the outer catch and logs an error.
                try
                {
                    responseMessage = contollerCommunicator.Send( requestMessage, timeSkewUri);
                }
                catch (HttpCommunicatorException e)
                {
                    Log.Warn(e, "Failed to send controller time skew");
                    return false;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "Exception in ControllerTimeSkewCommunicator");
                return false;
            }

            try
            {
                // Expects a reply shaped as /request/timestamp. A missing node gives null, and a
                // non-numeric value makes Convert throw; both are caught below. The value is
                // compared with ClockUtils.getCurrentTime, so it must use the same unit.
                XmlNode timestamp = XMLParseUtility.getXmlDocumentFromString(responseMessage).getBaseDoc().SelectSingleNode("/request/timestamp");
                handler.calculateSkew(Convert.ToInt64(timestamp.InnerText));
                return true;
            }
            catch (Exception e)
            {
                Log.Warn(e, "Failed to parse timestamp or calculate skew");
                return false;
            }
        }
    }
}
