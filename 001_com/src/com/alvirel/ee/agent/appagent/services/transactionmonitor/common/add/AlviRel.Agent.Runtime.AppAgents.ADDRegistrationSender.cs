/*
 * Sends registration requests for application diagnostic data to the controller and checks the
 * replies. sendADDRequest builds a request from the configuration channel's controller host, port,
 * machine ID and node ID, sends it, and wraps the request and response in an ADDSenderResponse
 * with an error flag. checkADDRegistrationForError then inspects a request object for failure
 * states and returns either a null-object response or null.
 */
using AlviRel.Common;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel.config;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.spi;
using System.Collections.Generic;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common.@add
{
    public class ADDRegistrationSender
    {
        private readonly IConfigurationChannel configChannel;
        private readonly RestRequestFactory restRequestFactory;

        public ADDRegistrationSender(
            IConfigurationChannel configurationChannel,
            RestRequestFactory restRequestFactory)
        {
            configChannel = configurationChannel;
            this.restRequestFactory = restRequestFactory;
        }

        /// <summary>
        /// Builds a new request on every call, so each send reads the current controller host, port
        /// and machine ID from the configuration channel.
        /// </summary>
        private IBTRegistrationRequest getBtRegistrationRequest(ILogger ilogger)
        {
            return restRequestFactory.agentRestRequestFactory()
                .getBTRegistrationRequest(
                    configChannel.getControllerHost(), configChannel.getControllerPort(),
                    configChannel.getMachineID(), ilogger);
        }

        /// <summary>
        /// Carries the request and response together so that a caller can still inspect both when
        /// errorOccurred is true.
        /// </summary>
        public class ADDSenderResponse
        {
            public readonly IBTRegistrationRequest request;
            public readonly IHttpExecutionResponse response;
            public readonly bool errorOccurred;

            public ADDSenderResponse(IBTRegistrationRequest request,
                IHttpExecutionResponse response,
                bool errorOccurred)
            {
                this.request = request;
                this.response = response;
                this.errorOccurred = errorOccurred;
            }
        }

        /// <summary>
        /// A transport exception and a non-OK status both count as failure; either way the request
        /// and response are returned, and only the flag differs.
        /// </summary>
        public virtual ADDSenderResponse sendADDRequest(ILogger logger,
            ICollection<ApplicationDiagnosticData> toRegister)
        {
            // The request gets a ChattyLogger wrapper, while failures here are logged through the
            // plain logger passed in.
            var request =
                getBtRegistrationRequest(new ChattyLogger(logger));
            request.setComponentNodeId(configChannel.getNodeIDString());
            request.registerApplicationDiagnosticData(toRegister);
            var response = request.sendRequest();
            if (response.isExceptionHappened() || response.isStatusNotOk())
            {
                logger.Error($"Failed to register ADD {response.getExceptionMessage()}");
                return new ADDSenderResponse(request, response, true);
            }

            return new ADDSenderResponse(request, response, false);
        }

        /// <summary>
        /// Returns null when no problem is found, so callers must treat null as "continue
        /// processing". On failure it returns the shared null-object response instead of throwing.
        /// The response parameter is typed as a request, and its status and map are read from it.
        /// </summary>
        public virtual ADDRegistrationResponse checkADDRegistrationForError(
            IBTRegistrationRequest request,
            IBTRegistrationRequest response,
            ILogger logger)
        {
            // Contextual logging happens before any status check, so it runs for failed replies as
            // well.
            if (response.isContextualLoggingEnabled())
            {
                AgentRequestLogger.log("ADDRegistration", request, response);
            }

            if (!response.isStatusSuccess())
            {
                logger.Error($"Controller failed to register errors, reason :{response.getStatusMessage()}");
                return ADDRegistrationResponse.getNullADDRegistrationResponse();
            }

            // A successful status with a null map still counts as a failure; the raw payload is
            // logged to help find the cause.
            if (response.getRegisteredApplicationDiagnosticDataMap() == null)
            {
                logger.Error(
                    $"Controller response with NULL map for registered errors, payload from controller :{response.toStringPayload()}");
                return ADDRegistrationResponse.getNullADDRegistrationResponse();
            }

            return null;
        }
    }
}
