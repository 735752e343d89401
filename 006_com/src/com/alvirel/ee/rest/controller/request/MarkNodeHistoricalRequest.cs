/*
 * Builds a string controller request that lists the given node IDs in the query string of its
 * path; no account key and no application ID are passed.
 */
using AlviRel.Log;
using AlviRel.Controller_api.Communication.Http;

namespace com.alvirel.ee.rest.controller.request
{
	public class MarkNodeHistoricalRequest : AStringControllerRequest
	{

		public MarkNodeHistoricalRequest(ILogger logger, HttpCommunicator controller, string machineId, string nodeIdString) : base(controller, machineId, null, nodeIdString, null, "controller/rest/mark-nodes-historical?" + "application-component-node-ids=" + nodeIdString, logger){}
	}

}
