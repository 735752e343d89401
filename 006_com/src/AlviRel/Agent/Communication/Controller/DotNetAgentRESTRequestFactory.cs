/*
 * Builds the request objects the coordinator sends to the controller, and rebuilds them from the
 * controller's responses. Every outgoing request goes through the shared communicator in
 * CoordinatorService.Instance, or one the caller passes in, and carries AgentContext.AccountKey;
 * no method here reads its controllerHost or port arguments. Parsed event, BT registration and
 * snapshot responses go through HandlePiggyBack, which passes their piggy-backed object to the
 * handlers registered before. Metric data is not parsed at all: getMetricDataRequest keeps the
 * request it builds, and getMetricDataResponse hands that same object back, so the two calls must
 * come in that order. App agent configuration, node name and file upload requests throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.agent.commonservices;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.events;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.spi;
using com.ralbevel.ee.rest.controller.request;
using AlviRel.Coordinator;
using AlviRel.Controller_api.Communication.Http;
using AlviRel.Shared.customimpls.com.alvirel.ee.rest.controller.request;

namespace AlviRel.Agent.Communication.Controller
{
    /// <summary>
    /// This factory is used by the AppAgentManager in the ESBAppAgent to create various types
    /// requests to be sent to the Controller. This factory will create requests
    /// for many of the native agent's types, such as the metric manager, event manager, app
    /// config manger, etc...
    /// </summary>
    class DotNetAgentRESTRequestFactory : IAgentRESTRequestFactory
    {
        // currentDataRequest is used to share the request between the creation and parsing phases
        private IMetricDataRequest currentDataRequest;
        /// <summary>
        /// Guarded by a lock on the list itself for both registration and dispatch, so a handler
        /// registered while responses are being handled waits until the current dispatch ends.
        /// </summary>
        private readonly List<IResponsePiggyBackObjectHandler> _piggyBackHandlers = new List<IResponsePiggyBackObjectHandler>();

        public IMetricRegistrationRequest getMetricRegistrationRequest(string controllerHost, int port, string machineId, ILogger logger)
        {
            // Host and port are ignored here and in the other builders; the request is sent
            // through the coordinator's shared communicator.
            return new MetricRegistrationRequest(logger, CoordinatorService.Instance.ContollerCommunicator, machineId, AgentContext.AccountKey, "0", "0");
        }

        public IMetricDataRequest getMetricDataRequest(string controllerHost, int port, string machineId, ILogger logger)
        {
            // Overwrites any earlier request. getMetricDataResponse returns whatever is stored
            // here, so a second data request made before the first response is read replaces the
            // one that response is paired with.
            currentDataRequest = new MetricDataRequest(logger, CoordinatorService.Instance.ContollerCommunicator, machineId, AgentContext.AccountKey, "0", "0");
            return currentDataRequest;
        }

        public ISnapshotDataRequest getSnapshotDataRequest(string controllerHost, int port, string machineId, ILogger logger)
        {
            // Unlike the other builders, this one passes two nulls and a zero after the account
            // key.
            return new SnapshotDataRequest(logger, CoordinatorService.Instance.ContollerCommunicator, machineId, AgentContext.AccountKey, null, null, 0);
        }

        public ISystemAgentRegistrationRequest getSystemAgentRegistrationRequest(string controllerHost, int port, ILogger logger)
        {
            return new SystemAgentRegistrationRequest(logger, CoordinatorService.Instance.ContollerCommunicator, AgentContext.AccountKey);
        }

        /// <summary>
        /// The only registration builder that uses a communicator chosen by the caller instead of
        /// the shared one.
        /// </summary>
        public ISystemAgentRegistrationRequest getSystemAgentRegistrationRequest(HttpCommunicator controller, ILogger logger)
        {
            return new SystemAgentRegistrationRequest(logger, controller, AgentContext.AccountKey);
        }

        public ISystemAgentReregistrationRequest getSystemAgentReregistrationRequest(string controllerHost, int port, string machineId, ILogger logger)
        {
            return new SystemAgentReregistrationRequest(logger, CoordinatorService.Instance.ContollerCommunicator, machineId, AgentContext.AccountKey);
        }

        public ISystemAgentReregistrationRequest getSystemAgentReregistrationRequest(string controllerHost, int port, string machineId, string agentId, ILogger logger)
        {
            // agentId is not used, so this gives the same request as the overload without it.
            return new SystemAgentReregistrationRequest(logger, CoordinatorService.Instance.ContollerCommunicator, machineId, AgentContext.AccountKey);
        }

        public ISystemAgentReregistrationRequest getSystemAgentReregistrationRequest(HttpCommunicator controller, string machineId, ILogger logger)
        {
            // Caller-supplied communicator, as in the registration overload above.
            return new SystemAgentReregistrationRequest(logger, controller, machineId, AgentContext.AccountKey);
        }

        public IMultiAppAppWideConfigurationRequest getMultiAppAppWideConfigurationRequest(string controllerHost, int controllerPort, string machineId, ILogger logger)
        {
            return new MultiAppWideConfigurationRequest(logger, CoordinatorService.Instance.ContollerCommunicator, machineId,
                AgentContext.AccountKey);
        }

        public IBTRegistrationRequest getBTRegistrationRequest(string controllerHost, int port, string machineId, ILogger logger)
        {
            return new BTRegistrationRequest(logger, CoordinatorService.Instance.ContollerCommunicator, machineId, AgentContext.AccountKey, "0", "0");
        }

        public IEventDataRequest getEventDataRequest(string controllerHost, int port, string machineId, ILogger logger)
        {
            return new EventDataRequest(logger, CoordinatorService.Instance.ContollerCommunicator, machineId, AgentContext.AccountKey);
        }

        public ITransientEventDataRequest getTransientEventDataRequest(string controllerHost, int port, string machineId, ILogger logger)
        {
            return new TransientEventDataProtobufRequest(logger, CoordinatorService.Instance.ContollerCommunicator, machineId, AgentContext.AccountKey, "0", "0");
        }

        public ITopSummaryStatsRequest getTopSummaryStatsControllerRequest(ILogger logger, string controllerHost, int port, string machineId)
        {
            return new TopSummaryStatsRequest(logger, CoordinatorService.Instance.ContollerCommunicator, machineId, AgentContext.AccountKey, "0", "0");
        }

        public MarkNodeHistoricalRequest getMarkNodeHistoricalRequest(string controllerHost, int controllerPort, string machineId, string nodeIdString, ILogger logger)
        {
            // Returns the concrete type and, unlike the other builders, passes no account key.
            return new MarkNodeHistoricalRequest(logger, CoordinatorService.Instance.ContollerCommunicator, machineId, nodeIdString);
        }

        /// <summary>
        /// App agent configuration, node name and file upload requests belong to the app agent,
        /// which has its own factory; the coordinator has none of them.
        /// </summary>
        public IAppAgentConfigurationRequest getAppAgentConfigurationRequest(string controllerHost, int port, string machineId, ILogger logger)
        {
            throw new NotSupportedException("The coordinator sends no app agent configuration request");
        }

        public IAppAgentNodeNameRequest getAppAgentNodeNameRequest(string controllerHost, int controllerPort, string machineId, ILogger logger)
        {
            throw new NotSupportedException("The coordinator sends no app agent node name request");
        }

        public IFileUploadRequest getFileUploadRequest(string controllerHost, int port, string machineId, ILogger logger, IList<NameValuePair> paramsList)
        {
            throw new NotSupportedException("The coordinator sends no file upload request");
        }

        /// <summary>
        /// Handlers receive the piggy-backed object of every parsed event, BT registration and
        /// snapshot response.
        /// </summary>
        public void registerResponsePiggyBackObjectHandler(IResponsePiggyBackObjectHandler piggyBackObjectHandler)
        {
            // Duplicate registrations are kept, so the same handler added twice is called twice
            // per response.
            lock (_piggyBackHandlers)
            {
                _piggyBackHandlers.Add(piggyBackObjectHandler);
            }
        }

        /// <summary>
        /// Reads the piggy-backed object from an already parsed request. When it is null, no
        /// handler runs. Otherwise each handler gets it in registration order, and an exception
        /// from one handler stops the rest and reaches the caller. The request itself is returned
        /// unchanged, so the response builders can wrap their construction in this call.
        /// </summary>
        private T HandlePiggyBack<T>(T request) where T : IAgentRequest
        {
            ResponsePiggyBackObject piggyBackObject = request.getPiggyBackObject();
            if (piggyBackObject != null)
            {
                lock (_piggyBackHandlers)
                {
                    foreach (IResponsePiggyBackObjectHandler handler in _piggyBackHandlers)
                    {
                        handler.handleResponsePiggyBackObject(piggyBackObject);
                    }
                }
            }
            return request;
        }

        //
        // The functions below create requests based on a response object that was sent back from the controller.
        //

        public IBTRegistrationRequest getBTRegistrationResponse(IHttpExecutionResponse response, ILogger logger)
        {
            return HandlePiggyBack(new BTRegistrationRequest(response, logger));
        }

        public IEventDataRequest getEventDataResponse(IHttpExecutionResponse response, ILogger logger)
        {
            return HandlePiggyBack(new EventDataRequest(response, logger));
        }

        public ITransientEventDataRequest getTransientEventDataResponse(IHttpExecutionResponse response, ILogger logger)
        {
            // Transient event responses skip HandlePiggyBack, so handlers never see their
            // piggy-backed object.
            return new TransientEventDataProtobufRequest(response, logger);
        }

        public ITopSummaryStatsRequest getTopSummaryStatsControllerResponse(IHttpExecutionResponse response, ILogger logger)
        {
            // Also returned without passing through the piggy-back handlers.
            return new TopSummaryStatsRequest(response, logger);
        }

        public IAppAgentConfigurationRequest getAppAgentConfigurationResponse(IHttpExecutionResponse response, ILogger logger)
        {
            throw new NotSupportedException("The coordinator reads no app agent configuration response");
        }

        public IAppAgentNodeNameRequest getAppAgentNodeNameResponse(IHttpExecutionResponse response, ILogger logger)
        {
            throw new NotSupportedException("The coordinator reads no app agent node name response");
        }

        public IMultiAppAppWideConfigurationRequest getMultiAppAppWideConfigurationResponse(IHttpExecutionResponse response, ILogger logger)
        {
            return new MultiAppWideConfigurationRequest(response, logger);
        }

        public IMetricRegistrationRequest getMetricRegistrationResponse(string responseBody, ILogger logger)
        {
            // The only response builder that takes the raw body string rather than an
            // IHttpExecutionResponse.
            return new MetricRegistrationRequest(responseBody, logger);
        }

        public IMetricDataRequest getMetricDataResponse(IHttpExecutionResponse response, ILogger logger)
        {
            // Ignores the response and returns the request stored by getMetricDataRequest. This is
            // null if no data request has been built yet, and it stays the same object on repeated
            // calls until a new request replaces it.
            return currentDataRequest;
        }

        public ISnapshotDataRequest getSnapshotDataResponse(IHttpExecutionResponse response, ILogger logger)
        {
            return HandlePiggyBack(new SnapshotDataRequest(response, logger));
        }

        public ISystemAgentRegistrationRequest getSystemAgentRegistrationResponse(IHttpExecutionResponse response, ILogger logger)
        {
            return new SystemAgentRegistrationRequest(response, logger);
        }

        public ISystemAgentReregistrationRequest getSystemAgentReregistrationResponse(IHttpExecutionResponse response, ILogger logger)
        {
            return new SystemAgentReregistrationRequest(response, logger);
        }
    }
}
