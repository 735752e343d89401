/*
 * Metric subscriber for the system agent. The AMetricSubscriber base drives registration and
 * sending, and this class supplies the requests from the shared AgentRestRequestFactory. Each
 * request gets the machine ID, an optional node ID and an optional HTTP client. Most failure and
 * response hooks do nothing. Empty data requests are still sent, duplicates are not merged, and
 * the limit is the 450-metric default.
 */
namespace com.alvirel.ee.agent.systemagent.components.monitormanager.@managed;

using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics;
using com.alvirel.ee.agent.commonservices.metricgeneration.metrics.spi;
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.httpclient;
using com.alvirel.ee.util.spi;
using System.Collections.Generic;
using ILogger = AlviRel.Log.ILogger;

public class SystemAgentMetricSender : AMetricSubscriber
{
    /// <summary>
    /// Passed to the factory for every registration and data request.
    /// </summary>
    private string machineID = null;
    /// <summary>
    /// When null, no component node ID is set on requests.
    /// </summary>
    private string nodeId = null;
    private readonly AgentType? agentType;
    /// <summary>
    /// Optional. When null, requests keep whatever client the factory gave them.
    /// </summary>
    private readonly SimpleHttpClientWrapper httpClientWrapper;

    public SystemAgentMetricSender(string nodeId, ILogger logger, int controllerPort, string controllerHost, string machineID, AgentType? agentType, SimpleHttpClientWrapper httpClientWrapper, IEventGenerationService egs) : base(logger, controllerPort, controllerHost, egs)
    {

        this.machineID = machineID;
        this.nodeId = nodeId;
        this.agentType = agentType;
        this.httpClientWrapper = httpClientWrapper;
    }


    /// <summary>
    /// Builds a new request on each call.
    /// </summary>
    protected internal override IMetricRegistrationRequest getMetricRegistrationRequest()
    {
        IMetricRegistrationRequest request = AgentRestRequestFactory.getAgentRESTRequestFactory().getMetricRegistrationRequest(controllerHost, controllerPort, machineID, logger);

        // Only requests of type RESTRequest accept the shared client; other request types are left
        // unchanged.
        if (request is RESTRequest && httpClientWrapper != null)
        {
            ((RESTRequest)request).setHttpClient(httpClientWrapper);
        }
        if (nodeId != null)
        {
            request.setComponentNodeId(nodeId);
        }
        return request;
    }

    /// <summary>
    /// Ignores the request argument and builds the response only from the body text.
    /// </summary>
    protected internal override IMetricRegistrationRequest getMetricRegistrationResponse(IMetricRegistrationRequest metricRegistrationRequest, string responseBody)
    {
        return AgentRestRequestFactory.getAgentRESTRequestFactory().getMetricRegistrationResponse(responseBody, logger);
    }
    //implemented abstract methods
    protected internal override IMetricDataRequest getMetricDataRequest()
    {
        IMetricDataRequest request = AgentRestRequestFactory.getAgentRESTRequestFactory().getMetricDataRequest(controllerHost, controllerPort, machineID, logger);
        if (request is RESTRequest && httpClientWrapper != null)
        {
            ((RESTRequest)request).setHttpClient(httpClientWrapper);
        }
        if (nodeId != null)
        {
            request.setComponentNodeId(nodeId);
        }
        return request;
    }

    /// <summary>
    /// Returns null instead of a parsed response. handleMetricDataResponse below does nothing with
    /// its arguments either way.
    /// </summary>
    protected internal override IMetricDataRequest getMetricDataResponse(IHttpExecutionResponse httpExecutionResponse)
    {

        return null;
    }

    protected internal override AgentType? getAgentType()
    {
        return agentType;
    }

    protected internal override int getMetricBlacklistLimit()
    {
        // Returns the 450-metric default.
        return ManagedMonitorDelegateConstants.DEFAULT_MAX_METRICS_ALLOWED;
    }

    /// <summary>
    /// Registration errors and failures, and the end-of-registration event, need no action here.
    /// </summary>
    protected internal override void handleRegistrationRequestError(IList<AgentRawMetricData> unregisteredMetrics, IHttpExecutionResponse httpExecutionResponse)
    {
    }

    protected internal override void handleRegistrationFailed(IList<AgentRawMetricData> unregisteredMetrics)
    {
    }

    protected internal override void onMetricRegistrationEndEvent(IList<RawMetricIdentifier> metricIDList, ADMap<string, string> registeredMetrics, IList<AgentRawMetricData> unregisteredMetrics, ADHashSet<string> invalidMetricNameSet)
    {
    }

    /// <summary>
    /// Sends the request even when it carries no metric data, instead of skipping it.
    /// </summary>
    protected internal override void handleEmptyMetricDataRequest(IMetricDataRequest request)
    {
        request.sendRequest();
    }

    /// <summary>
    /// Send failures and data responses are ignored.
    /// </summary>
    protected internal override void handleMetricSendFailureEvent(MetricsForTimeslice metrics)
    {

    }

    protected internal override void handleMetricDataResponse(MetricsForTimeslice metrics, IMetricDataRequest request, IMetricDataRequest response)
    {

    }

    protected internal override bool isShouldMergeDuplicateMetrics()
    {
        // False, so duplicate metrics are not merged.
        return false;
    }

    public override bool isInitialized()
    {
        // Always reports ready; this class needs no setup beyond its constructor.
        return true;
    }
}
