/*
 * Declares factories for controller REST exchanges in two halves. Builders create a request from
 * the controller host, port and usually the machine id. Parsers turn an IHttpExecutionResponse
 * into an object of the same interface type as the matching builder, so callers handle the request
 * and its parsed reply through one interface. Every builder and parser here also takes an ILogger.
 * A handler for piggy-backed response objects is registered separately through the last method.
 */
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.spi;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.agent.commonservices;
using com.alvirel.ee.rest.controller.request;


namespace com.alvirel.ee.agent.appagent.kernel.nonboot.spi
{
    public interface IAgentRESTRequestFactory
    {

        IAppAgentConfigurationRequest getAppAgentConfigurationRequest(string controllerHost, int port,
                                                                                       string machineId,
                                                                                       ILogger logger);

        IMetricRegistrationRequest getMetricRegistrationRequest(string controllerHost, int port, string machineId,
                                                                       ILogger logger);

        IMetricDataRequest getMetricDataRequest(string controllerHost, int port, string machineId,
                                                                       ILogger logger);

        IBTRegistrationRequest getBTRegistrationRequest(string controllerHost, int port, string machineId,
                                                                       ILogger logger);

        ISnapshotDataRequest getSnapshotDataRequest(string controllerHost, int port, string machineId,
                                                                       ILogger logger);

        IEventDataRequest getEventDataRequest(string controllerHost, int port, string machineId,
                                                                       ILogger logger);

        ITransientEventDataRequest getTransientEventDataRequest(string controllerHost, int port, string machineId,
                                                                       ILogger logger);

        /// <summary>
        /// Takes no machine id, unlike the other builders; the reregistration overloads below do
        /// take one.
        /// </summary>
        ISystemAgentRegistrationRequest getSystemAgentRegistrationRequest(string controllerHost, int port,
                                                                                ILogger logger);

        ISystemAgentReregistrationRequest getSystemAgentReregistrationRequest(string controllerHost, int port,
                                                                                string machineId, ILogger logger);

        /// <summary>
        /// Same as the previous overload with an agent id inserted before the logger.
        /// </summary>
        ISystemAgentReregistrationRequest getSystemAgentReregistrationRequest(string controllerHost, int port,
                                                                                string machineId, string agentId, ILogger logger);

        /// <summary>
        /// The only builder taking extra request parameters, as NameValuePair entries; it has no
        /// parser counterpart here.
        /// </summary>
        IFileUploadRequest getFileUploadRequest(string controllerHost, int port,
                                                                                string machineId, ILogger logger,
                                                                                IList<NameValuePair> paramsList);

        /// <summary>
        /// Parameter order differs: logger first, then host, port and machine id, so positional
        /// calls must follow this order.
        /// </summary>
        ITopSummaryStatsRequest getTopSummaryStatsControllerRequest(ILogger logger, string controllerHost, int port,
                                                                            string machineId);

        IAppAgentNodeNameRequest getAppAgentNodeNameRequest(string controllerHost, int controllerPort, string machineId, ILogger logger);

        IMultiAppAppWideConfigurationRequest getMultiAppAppWideConfigurationRequest(string controllerHost, int controllerPort,
                                                                                        string machineId, ILogger logger);

        /// <summary>
        /// Returns the concrete MarkNodeHistoricalRequest rather than an interface and takes the
        /// node id as a string; no parser is declared for it.
        /// </summary>
        MarkNodeHistoricalRequest getMarkNodeHistoricalRequest(string controllerHost, int controllerPort,
                                                            string machineId, string nodeIdString, ILogger logger);


        IAppAgentConfigurationRequest getAppAgentConfigurationResponse(IHttpExecutionResponse response,
                                                                               ILogger logger);

        /// <summary>
        /// Takes the raw response body string, not an IHttpExecutionResponse, so callers extract
        /// the body first.
        /// </summary>
        IMetricRegistrationRequest getMetricRegistrationResponse(string responseBody, ILogger logger);
        IMetricDataRequest getMetricDataResponse(IHttpExecutionResponse response, ILogger logger);

        IBTRegistrationRequest getBTRegistrationResponse(IHttpExecutionResponse response, ILogger logger);


        ISnapshotDataRequest getSnapshotDataResponse(IHttpExecutionResponse response, ILogger logger);

        IEventDataRequest getEventDataResponse(IHttpExecutionResponse response, ILogger logger);

        ITransientEventDataRequest getTransientEventDataResponse(IHttpExecutionResponse response, ILogger logger);


        ISystemAgentRegistrationRequest getSystemAgentRegistrationResponse(IHttpExecutionResponse response,
                                                    ILogger logger);

        ISystemAgentReregistrationRequest getSystemAgentReregistrationResponse(IHttpExecutionResponse response, ILogger logger);

        ITopSummaryStatsRequest getTopSummaryStatsControllerResponse(IHttpExecutionResponse response, ILogger logger);

        IAppAgentNodeNameRequest getAppAgentNodeNameResponse(IHttpExecutionResponse response, ILogger logger);

        IMultiAppAppWideConfigurationRequest getMultiAppAppWideConfigurationResponse(
            IHttpExecutionResponse response, ILogger logger);

        /// <summary>
        /// Registers a handler for objects piggy-backed on responses; its effect on the parsers
        /// above is defined by implementations.
        /// </summary>
        void registerResponsePiggyBackObjectHandler(IResponsePiggyBackObjectHandler piggyBackObjectHandler);
    }
}
