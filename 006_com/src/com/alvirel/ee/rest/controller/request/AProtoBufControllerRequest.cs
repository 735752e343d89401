/*
 * Builds key/value protobuf requests for a controller, sends them to a per-machine endpoint, and
 * reads fields back out of a received protobuf payload. Payload is the shared state: CreatePayload
 * adds the identity entries once, subclasses add their own entries in preparePayload, and
 * sendRequest sends it and then sets it to null, so each send starts over. The response-side
 * constructor takes Payload from an execution response, and the getters read named keys from it.
 * When Payload or a key is absent, the getters fall back to null, 0 or success.
 */
using System;
using System.Net;
using AlviRel.Controller_api.Communication.Http;
using AlviRel.Log;
using AlviRel.Shared.Communication.protobuf;
using AlviRel.Utils.Communication;
using com.alvirel.ee.events;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.httpclient;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.rest.controller.request
{
    public abstract class AProtoBufControllerRequest : AControllerRequest, IAgentRequest, IAppAgentRequest
    {
        /// <summary>
        /// Last segment of the request URI, after the machine id; the response-side constructor
        /// leaves it null.
        /// </summary>
        private readonly string _endpoint;

        protected ProtobufPayload Payload { get; set; }

        protected AProtoBufControllerRequest(HttpCommunicator controllerCommunicator, string machineId, string accountKey, string endpoint, ILogger logger)
            : this(controllerCommunicator, machineId, accountKey, null, null, endpoint, logger)
        {
        }

        protected AProtoBufControllerRequest(HttpCommunicator controllerCommunicator, string machineId, string accountKey, string nodeIdString, string applicationId, string endpoint, ILogger logger)
            : base(controllerCommunicator, machineId, accountKey, nodeIdString, applicationId, logger)
        {
            Payload = null;
            _endpoint = endpoint;
        }

        protected AProtoBufControllerRequest(IHttpExecutionResponse response, ILogger logger) : base(logger)
        {
            // If the response object is not a ProtobufPayload, the as-cast leaves Payload null and
            // every getter returns its default.
            Payload = response.getResponseProtobuf() as ProtobufPayload;
        }

        protected void CreatePayload()
        {
            // Returning early keeps identity keys from being added twice to a payload that is
            // already built or received.
            if (Payload != null)
            {
                return;
            }

            Payload = new ProtobufPayload();
            // Account key and node id are optional and skipped when empty, while machine-id is
            // added even when null.
            if (!String.IsNullOrEmpty(AccountKey))
            {
                Payload.AddEntry("account-key", AccountKey);
            }
            Payload.AddEntry("machine-id", MachineId);
            if (!String.IsNullOrEmpty(NodeIdString))
            {
                Payload.AddEntry("node-id", NodeIdString);
            }
        }

        public virtual string getAccountKey()
        {
            return Payload?.GetFirstValueByKeyString("account-key");
        }

        public virtual long getComponentNodeId()
        {
            if (Payload != null)
            {
                // Convert.ToInt64 turns a missing (null) value into 0 and throws FormatException
                // on non-numeric text, e.g. "42" gives 42.
                return Convert.ToInt64(Payload.GetFirstValueByKeyString("node-id"));
            }
            return 0;
        }

        public virtual void setComponentNodeId(string id)
        {
            // Does nothing when there is no payload yet.
            Payload?.AddEntry("node-id", id);
        }

        public virtual string getStatusMessage()
        {
            return Payload?.GetFirstValueByKeyString("Status Message");
        }

        public virtual bool isStatusSuccess()
        {
            // A missing payload or STATUS entry counts as success; otherwise the match ignores
            // case, so "SUCCESS" passes and "Failed" does not.
            if (Payload == null || !Payload.HasEntries("STATUS"))
            {
                return true;
            }

            var status = Payload.GetFirstValueByKeyString("STATUS");
            return (status == null || status.ToLower() == "Success".ToLower());
        }

        public virtual string toStringPayload()
        {
            return Payload?.ToString();
        }

        public virtual System.Text.StringBuilder getExceptionString(System.Exception t)
        {
            return new System.Text.StringBuilder(t.ToString());
        }

        public virtual ResponsePiggyBackObject getPiggyBackObject()
        {
            var value = Payload?.GetFirstValueByKey("piggyback-object");

            // The raw entry is parsed as the protobuf message, then mapped to the
            // ResponsePiggyBackObject type; with no entry the result is null.
            return value != null 
                ? ProtobufPayloadHelper.Convert(ProtobufPayload.Convert<Com.Ralbevel.Ee.Dto.Pb.ResponsePiggyBackObject>(Com.Ralbevel.Ee.Dto.Pb.ResponsePiggyBackObject.Parser, value)) 
                : null;
        }

        public virtual bool isContextualLoggingEnabled()
        {
            return false;
        }

        /// <summary>
        /// Hook for subclasses to fill Payload just before sending; the default adds nothing.
        /// </summary>
        protected virtual void preparePayload()
        {
        }

        public IHttpExecutionResponse sendRequest()
        {
            // For machine id "m1" and endpoint "ping" this gives "/controller/instance/m1/ping".
            var uri = new Uri($"/controller/instance/{MachineId}/{_endpoint}", UriKind.Relative);
            
            // While back-off is in effect nothing is sent; the caller gets a failed response
            // flagged as connection-limited instead of an exception.
            if (isRequestOverConnectionLimit(getErrorCount()))
            {
                var connectionLimitMessage = $"Connection back off limitation in effect: {uri}";
                Log.Debug(connectionLimitMessage);
                var exceptionBackoffRepsonse = new HttpExecutionResponse(new Exception(connectionLimitMessage));
                exceptionBackoffRepsonse.setConnectionLimitActive();
                return exceptionBackoffRepsonse;
            }

            try
            {
                preparePayload();
                var payload = ControllerCommunicator.Send(Payload, uri);
                // The error count is cleared only after Send returns; any exception from
                // preparePayload or Send increments it and is wrapped, not rethrown.
                clearErrorCount();
                return new HttpExecutionResponse(payload, HttpStatusCode.OK);
            }
            catch (Exception t)
            {
                incrementErrorCount();
                return new HttpExecutionResponse(t);
            }
            finally
            {
                // Runs on success and on failure, so the next send builds a fresh payload; the
                // back-off return happens before the try block and skips this.
                Payload = null;
            }
        }
    }
}
