using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.agent.commonservices;
using System.Collections.Generic;
using com.alvirel.ee.events;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.util.spi;

using ILogger = AlviRel.Log.ILogger;

namespace com.alvirel.ee.agent.appagent.kernel.nonboot.spi
{
	using NameValuePair = com.alvirel.ee.controller.api.dto.NameValuePair;
	using ISimpleHttpClientWrapper = com.alvirel.ee.util.httpclient.ISimpleHttpClientWrapper;


    /// <summary>
    /// Factory to return builders for the request objects.
    /// </summary>
    public interface IAgentRESTRequestFactory
	{

		/// <param name="logger"> </param>
		/// <returns> the appAgentConfigurationReq </returns>
		IAppAgentConfigurationRequest getAppAgentConfigurationRequest(string controllerHost, int port, string machineId, ILogger logger);

		/// <param name="logger"> </param>
		/// <returns> the metricRegistrationReq </returns>
		IMetricRegistrationRequest getMetricRegistrationRequest(string controllerHost, int port, string machineId, ILogger logger);

		/// <param name="logger"> </param>
		/// <returns> the metricDataReq </returns>
		IMetricDataRequest getMetricDataRequest(string controllerHost, int port, string machineId, ILogger logger);

		/// <param name="logger"> </param>
		/// <returns> the btRegistrationReq </returns>
		IBTRegistrationRequest getBTRegistrationRequest(string controllerHost, int port, string machineId, ILogger logger);

		/// <param name="logger"> </param>
		/// <returns> the snapshotDataReq </returns>
		ISnapshotDataRequest getSnapshotDataRequest(string controllerHost, int port, string machineId, ILogger logger);

		/// <param name="logger"> </param>
		/// <returns> the eventDataReq </returns>
		IEventDataRequest getEventDataRequest(string controllerHost, int port, string machineId, ILogger logger);

		/// <param name="logger"> </param>
		/// <returns> the transientEventDataReq </returns>
		ITransientEventDataRequest getTransientEventDataRequest(string controllerHost, int port, string machineId, ILogger logger);

		/// <summary>
		/// The system agent registration request is done without a machineId as if this is the first time the agent has launched it
		/// will not have a machineId configured since the system agent generates the machine id. In the case where the machine
		/// is already properly configured the machine id and account access key will be returned again on the description which
		/// is what we expect for an existing machine.
		/// </summary>
		/// <param name="logger"> </param>
		/// <returns> the systemAgentRegistrationReq </returns>
		ISystemAgentRegistrationRequest getSystemAgentRegistrationRequest(string controllerHost, int port, ILogger logger);

		/// <summary>
		/// The system agent reregistration to sync secure application keys
		/// </summary>
		/// <param name="logger"> </param>
		/// <returns> the systemAgentReregistrationReq </returns>
		ISystemAgentReregistrationRequest getSystemAgentReregistrationRequest(string controllerHost, int port, string machineId, ILogger logger);

		/// <summary>
		/// The system agent reregistration to sync secure application keys with agentId actually 
		/// </summary>
		/// <param name="logger"> </param>
		/// <returns> the systemAgentReregistrationReq </returns>
		ISystemAgentReregistrationRequest getSystemAgentReregistrationRequest(string controllerHost, int port, string machineId, string agentId, ILogger logger);

		/// <summary>
		/// The file upload request
		/// </summary>
		/// <param name="logger"> </param>
		/// <returns> the system agent file upload request </returns>
		IFileUploadRequest getFileUploadRequest(string controllerHost, int port, string machineId, ILogger logger, IList<NameValuePair>paramsList);

		/// <param name="logger"> </param>
		/// <returns> the top summary stats request </returns>
		ITopSummaryStatsRequest getTopSummaryStatsControllerRequest(ILogger logger, string controllerHost, int port, string machineId);

		/// <summary>
		/// getAppAgentNodeNameRequest
		/// </summary>
		/// <param name="logger"> </param>
		/// <returns> the AppAgentNodeNameReq </returns>
		IAppAgentNodeNameRequest getAppAgentNodeNameRequest(string controllerHost, int controllerPort, string machineId, ILogger logger);

		/// <summary>
		/// getMultiAppAppWideConfigurationRequest
		/// </summary>
		/// <param name="logger"> </param>
		/// <returns> the MultiAppAppWideConfigurationReq </returns>
		IMultiAppAppWideConfigurationRequest getMultiAppAppWideConfigurationRequest(string controllerHost, int controllerPort, string machineId, ILogger logger);

		/// <summary>
		/// MarkNodeHistoricalRequest
		/// </summary>
		/// <param name="nodeIdString"> </param>
		/// <returns> the MarkNodeHistoricalRequest </returns>
		MarkNodeHistoricalRequest getMarkNodeHistoricalRequest(string controllerHost, int controllerPort, string machineId, string nodeIdString, ILogger logger);

		/// <summary>
		/// Each get...Response method returns the same interface type as its matching get...Request
		/// builder, so a parsed reply arrives as a request object and not as a separate response
		/// type.
		/// </summary>
		IAppAgentConfigurationRequest getAppAgentConfigurationResponse(IHttpExecutionResponse response, ILogger logger);

		/// <summary>
		/// This is the only parser that takes the body as a string instead of an
		/// IHttpExecutionResponse, so the caller must read the body first, and status or header
		/// data never reach it.
		/// </summary>
		IMetricRegistrationRequest getMetricRegistrationResponse(string responseBody, ILogger logger);

		IMetricDataRequest getMetricDataResponse(IHttpExecutionResponse response, ILogger logger);

		IBTRegistrationRequest getBTRegistrationResponse(IHttpExecutionResponse response, ILogger logger);

		ISnapshotDataRequest getSnapshotDataResponse(IHttpExecutionResponse response, ILogger logger);

		IEventDataRequest getEventDataResponse(IHttpExecutionResponse response, ILogger logger);

		ITransientEventDataRequest getTransientEventDataResponse(IHttpExecutionResponse response, ILogger logger);

		/// <summary>
		/// Parsing needs no machine id, which matches the registration builder. For a machine that
		/// is already configured, the builder's summary says the reply carries the machine id and
		/// account access key again.
		/// </summary>
		ISystemAgentRegistrationRequest getSystemAgentRegistrationResponse(IHttpExecutionResponse response, ILogger logger);

		/// <summary>
		/// One parser serves both reregistration builder overloads, the one with an agentId and the
		/// one without.
		/// </summary>
		ISystemAgentReregistrationRequest getSystemAgentReregistrationResponse(IHttpExecutionResponse response, ILogger logger);

		/// <summary>
		/// The builder for this type takes the logger first, but this parser keeps the
		/// response-then-logger order of the other parsers.
		/// </summary>
		ITopSummaryStatsRequest getTopSummaryStatsControllerResponse(IHttpExecutionResponse response, ILogger logger);

		IAppAgentNodeNameRequest getAppAgentNodeNameResponse(IHttpExecutionResponse response, ILogger logger);

		IMultiAppAppWideConfigurationRequest getMultiAppAppWideConfigurationResponse(IHttpExecutionResponse response, ILogger logger);

		/// <summary>
		/// Registered handlers receive ResponsePiggyBackObject instances through
		/// IResponsePiggyBackObjectHandler.
		/// </summary>
		void registerResponsePiggyBackObjectHandler(IResponsePiggyBackObjectHandler piggyBackObjectHandler);
	}

}
