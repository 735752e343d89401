/*
 * Builds the controller request objects the agent sends and wraps the controller's responses in
 * typed request objects. Each outgoing request takes the account key, node ID and application ID
 * fresh from the kernel's configuration channel on each call, and is sent through the shared
 * DotNetAgent.ControllerCommunicator. Several response builders pass their result through
 * handlePiggyBack, which hands any piggy-back object attached to the response to every handler
 * registered through registerResponsePiggyBackObjectHandler. Requests that belong to the system
 * agent or to node-name and multi-app flows throw NotSupportedException in both directions.
 */
using System.Collections;

using com.alvirel.ee.agent.appagent.kernel;
using static com.alvirel.ee.agent.appagent.kernel.DotNetAgent;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.rest.controller.request;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.events;
using com.alvirel.ee.agent.commonservices;
using AlviRel.Log;
using System;

namespace AlviRel.Agent.Communication.Controller
{
    public sealed class DotNetAgentRESTRequestFactory : IAgentRESTRequestFactory
    {
        // Add this instance variable to handle the response piggy backs
        private ArrayList _piggyBackHandlers = ArrayList.Synchronized(new ArrayList());

        #region Request methods

        /// <summary>
        /// Configuration is read again on each call rather than cached, so a changed node or
        /// application ID is picked up by the next request.
        /// </summary>
        public IAppAgentConfigurationRequest getAppAgentConfigurationRequest(string controllerHost, int port, string machineId, ILogger logger)
        {
            IConfigurationChannel iConfigChannel = Kernel.getConfigManager().getIConfigChannel();
            return new AppAgentConfigurationRequest(logger, DotNetAgent.ControllerCommunicator, machineId, iConfigChannel.getAccountKey(), iConfigChannel.getNodeIDString(), iConfigChannel.getApplicationID());
        }

        public IMetricRegistrationRequest getMetricRegistrationRequest(string controllerHost, int port, string machineId, ILogger logger)
        {
            IConfigurationChannel iConfigChannel = Kernel.getConfigManager().getIConfigChannel();
            // Same argument order as the other data requests: account key, node ID string, then
            // application ID.
            return new com.ralbevel.ee.rest.controller.request.MetricRegistrationRequest(logger, DotNetAgent.ControllerCommunicator, machineId, iConfigChannel.getAccountKey(), iConfigChannel.getNodeIDString(), iConfigChannel.getApplicationID());
        }

        public IMetricDataRequest getMetricDataRequest(string controllerHost, int port, string machineId, ILogger logger)
        {
            IConfigurationChannel iConfigChannel = Kernel.getConfigManager().getIConfigChannel();
            return new MetricDataRequest(logger, DotNetAgent.ControllerCommunicator, machineId, iConfigChannel.getAccountKey(), iConfigChannel.getNodeIDString(), iConfigChannel.getApplicationID());
        }

        public IBTRegistrationRequest getBTRegistrationRequest(string controllerHost, int port, string machineId, ILogger logger)
        {
            IConfigurationChannel iConfigChannel = Kernel.getConfigManager().getIConfigChannel();
            return new BTRegistrationRequest(logger, DotNetAgent.ControllerCommunicator, machineId, iConfigChannel.getAccountKey(), iConfigChannel.getNodeIDString(), iConfigChannel.getApplicationID());
        }

        public ISnapshotDataRequest getSnapshotDataRequest(string controllerHost, int port, string machineId, ILogger logger)
        {
            IConfigurationChannel iConfigChannel = Kernel.getConfigManager().getIConfigChannel();
            // Unlike the other data requests, the snapshot request also carries the component ID.
            return new SnapshotDataRequest(logger, DotNetAgent.ControllerCommunicator, machineId, iConfigChannel.getAccountKey(), iConfigChannel.getNodeIDString(), iConfigChannel.getApplicationID(), iConfigChannel.getComponentID());
        }

        public IEventDataRequest getEventDataRequest(string controllerHost, int port, string machineId, ILogger logger)
        {
            IConfigurationChannel iConfigChannel = Kernel.getConfigManager().getIConfigChannel();
            return new EventDataRequest(logger, DotNetAgent.ControllerCommunicator, machineId, iConfigChannel.getAccountKey(), iConfigChannel.getNodeIDString(), iConfigChannel.getApplicationID());
        }

        public ITransientEventDataRequest getTransientEventDataRequest(string controllerHost, int port, string machineId, ILogger logger)
        {
            IConfigurationChannel iConfigChannel = Kernel.getConfigManager().getIConfigChannel();
            // Only the account key comes from configuration; the string "0" goes in the two
            // positions where the other requests pass node ID and application ID.
            return new TransientEventDataProtobufRequest(logger, DotNetAgent.ControllerCommunicator, machineId, iConfigChannel.getAccountKey(), "0", "0");
        }

        public MarkNodeHistoricalRequest getMarkNodeHistoricalRequest(string controllerHost, int controllerPort, string machineId, string nodeIdString, ILogger logger)
        {
            // Takes the node ID string from the caller instead of from the configuration channel.
            return new MarkNodeHistoricalRequest(logger, DotNetAgent.ControllerCommunicator, machineId, nodeIdString);
        }

        public ISystemAgentRegistrationRequest getSystemAgentRegistrationRequest(string controllerHost, int port, ILogger logger)
        {
            // Callers of these system-agent and node-name members get NotSupportedException
            // instead of a request object.
            throw new NotSupportedException("The app agent sends no system agent registration request");
        }

        public ISystemAgentReregistrationRequest getSystemAgentReregistrationRequest(string controllerHost, int port, string machineId, ILogger logger)
        {
            throw new NotSupportedException("The app agent sends no system agent reregistration request");
        }

        public ISystemAgentReregistrationRequest getSystemAgentReregistrationRequest(string controllerHost, int port, string machineId, string agentId, ILogger logger)
        {
            throw new NotSupportedException("The app agent sends no system agent reregistration request");
        }

        public IFileUploadRequest getFileUploadRequest(string controllerHost, int port, string machineId, ILogger logger, System.Collections.Generic.IList<com.alvirel.ee.controller.api.dto.NameValuePair> paramsList)
        {
            // The parameter list is passed on as given, with no configuration values added.
            return new FileUploadRequest(logger, DotNetAgent.ControllerCommunicator, machineId, paramsList);
        }

        public IAppAgentNodeNameRequest getAppAgentNodeNameRequest(string controllerHost, int controllerPort, string machineId, ILogger logger)
        {
            throw new NotSupportedException("The app agent sends no node name request");
        }

        public IMultiAppAppWideConfigurationRequest getMultiAppAppWideConfigurationRequest(string controllerHost, int controllerPort, string machineId, ILogger logger)
        {
            throw new NotSupportedException("The app agent sends no multi-app configuration request");
        }

        #endregion

        #region response methods

        public ISystemAgentRegistrationRequest getSystemAgentRegistrationResponse(IHttpExecutionResponse response, ILogger logger)
        {
            throw new NotSupportedException("The app agent reads no system agent registration response");
        }

        public ISystemAgentReregistrationRequest getSystemAgentReregistrationResponse(IHttpExecutionResponse response, ILogger logger)
        {
            throw new NotSupportedException("The app agent reads no system agent reregistration response");
        }

        public IAppAgentNodeNameRequest getAppAgentNodeNameResponse(IHttpExecutionResponse response, ILogger logger)
        {
            throw new NotSupportedException("The app agent reads no node name response");
        }

        public IMultiAppAppWideConfigurationRequest getMultiAppAppWideConfigurationResponse(IHttpExecutionResponse response, ILogger logger)
        {
            throw new NotSupportedException("The app agent reads no multi-app configuration response");
        }

        public IAppAgentConfigurationRequest getAppAgentConfigurationResponse(IHttpExecutionResponse response, ILogger logger)
        {
            // Configuration, metric data, BT registration, snapshot and event responses go through
            // handlePiggyBack; metric registration, transient event and top summary stats
            // responses are returned without dispatch.
            return handlePiggyBack<AppAgentConfigurationRequest>(new AppAgentConfigurationRequest(response, logger));
        }

        public IMetricRegistrationRequest getMetricRegistrationResponse(string responseBody, ILogger logger)
        {
            // Built from the raw response body string rather than from the HTTP response object.
            return new com.ralbevel.ee.rest.controller.request.MetricRegistrationRequest(responseBody, logger);
        }

        public IMetricDataRequest getMetricDataResponse(IHttpExecutionResponse response, ILogger logger)
        {
            return handlePiggyBack<MetricDataRequest>(new MetricDataRequest(response, logger));
        }

        public IBTRegistrationRequest getBTRegistrationResponse(IHttpExecutionResponse response, ILogger logger)
        {
            return handlePiggyBack<BTRegistrationRequest>(new BTRegistrationRequest(response, logger));
        }

        public ISnapshotDataRequest getSnapshotDataResponse(IHttpExecutionResponse response, ILogger logger)
        {
            return handlePiggyBack<SnapshotDataRequest>(new SnapshotDataRequest(response, logger));
        }

        public IEventDataRequest getEventDataResponse(IHttpExecutionResponse response, ILogger logger)
        {
            return handlePiggyBack<EventDataRequest>(new EventDataRequest(response, logger));
        }

        public ITransientEventDataRequest getTransientEventDataResponse(IHttpExecutionResponse response, ILogger logger)
        {
            return new TransientEventDataProtobufRequest(response, logger);
        }

        public ITopSummaryStatsRequest getTopSummaryStatsControllerRequest(ILogger logger, string controllerHost, int port, string machineId)
        {
            IConfigurationChannel iConfigChannel = Kernel.getConfigManager().getIConfigChannel();
            return new TopSummaryStatsRequest(logger, DotNetAgent.ControllerCommunicator, machineId, iConfigChannel.getAccountKey(), iConfigChannel.getNodeIDString(), iConfigChannel.getApplicationID());
        }

        public ITopSummaryStatsRequest getTopSummaryStatsControllerResponse(IHttpExecutionResponse response, ILogger logger)
        {
            return new TopSummaryStatsRequest(response, logger);
        }

        public void registerResponsePiggyBackObjectHandler(IResponsePiggyBackObjectHandler piggyBackObjectHandler)
        {
            // Adding the same handler twice makes it run twice for each piggy-back object; a
            // registration that arrives during dispatch waits until dispatch ends.
            _piggyBackHandlers.Add(piggyBackObjectHandler);
        }

        /// <summary>
        /// Check if a request has a Piggy Back Object and if it has one then call the server hander to have it processed
        /// before passing it on. This allows for the runtime to "Receive" this piggy backed data.
        /// </summary>
        private T handlePiggyBack<T>(T request) where T : IAgentRequest
        {
            // Responses without a piggy-back object return at once without taking the lock.
            ResponsePiggyBackObject responsePiggyBackObject = request.getPiggyBackObject();
            if (responsePiggyBackObject != null)
            {
                // The synchronized wrapper locks only single calls, so the whole loop holds
                // SyncRoot to keep the list from changing while it is enumerated.
                lock (_piggyBackHandlers.SyncRoot)
                {
                    // Handlers run in order on the caller's thread; an exception from one
                    // propagates to the caller and skips the handlers after it.
                    foreach (object handler in _piggyBackHandlers)
                    {
                        ((IResponsePiggyBackObjectHandler)handler).handleResponsePiggyBackObject(responsePiggyBackObject);
                    }
                }
            }
            // The same object is returned, so callers can chain dispatch with the typed response.
            return request;
        }

        #endregion
    }
}
