/*
 * Asks the controller for its current time and hands the result to the skew handler. Invoke builds
 * a relative URI from the machine ID, sends an XML body carrying the account key, reads
 * /request/timestamp from the reply and passes it to calculateSkew. It returns true only when that
 * succeeds, or at once in test mode.
 */
using System;
using AlviRel.Controller_api.Communication.Http;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.util.xml;
using AlviRel.Log;

namespace com.alvirel.ee.agent.commonservices.timeskewhandling
{
	internal class ControllerTimeSkewCommunicator
	{
		private static readonly LazyLogger Log = new LazyLogger ("com.alvirel.METRICS.ControllerTimeSkewCommunicator");
		private AControllerTimeSkewHandler handler;

		internal ControllerTimeSkewCommunicator (AControllerTimeSkewHandler inHandler)
		{
			this.handler = inHandler;
		}

		internal virtual bool Invoke ()
		{
			// Test mode skips the network call and reports success without touching the handler.
			if (AgentRestRequestFactory.TestMode) {
				return true;
			}

			var httpCommunicator = DotNetAgent.ControllerCommunicator;
			string response;

			try {
				string machineId = DotNetAgent.Kernel.getConfigManager().getIConfigChannel().getMachineID();
				var uri = new Uri ($"/controller/instance/{machineId}/current-time", UriKind.Relative);

				var accountKey = DotNetAgent.Kernel.getConfigManager().getIConfigChannel().getAccountKey();
				var requestBody = $"<request><account-key>{accountKey}</account-key></request>";

				// A send failure is logged as a warning, while any other setup error, such as a
				// config lookup, reaches the outer catch and is logged as an error.
				try {
					response = httpCommunicator.Send( requestBody, uri);
				} catch (HttpCommunicatorException ex){
					Log.Warn(ex, "Failed to send controller time skew");
					return false;
				}
			} catch (Exception ex) {
				Log.Error(ex, "Exception in ControllerTimeSkewCommunicator");
				return false;
			}

			try {
				// If the timestamp node is missing, reading InnerText throws, and the catch below
				// returns false.
				var timestampNode = XMLParseUtility.getXmlDocumentFromString(response).getBaseDoc().SelectSingleNode("/request/timestamp");
				long timestamp = Convert.ToInt64(timestampNode.InnerText);
				handler.calculateSkew(timestamp);
				return true;
			} catch (Exception ex) {
				Log.Warn(ex, "Failed to parse timestamp or calculate skew");
				return false;
			}
		}
	}
}
