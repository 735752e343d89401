/*
 * Sends XML request documents to a controller at a relative path and parses XML responses from
 * strings. On the request side, sendRequest checks the back-off limit and makes sure Payload
 * exists. It then logs and sends its serialized XML, wraps the result or exception, and finally
 * sets Payload to null. The response-side constructor parses the string into Payload and raises
 * ResponseReadException for empty or unparseable input.
 */
using System;
using System.Net;
using System.Xml;
using AlviRel.Controller_api.Communication.Http;
using AlviRel.Log;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.httpclient;
using com.alvirel.ee.util.reflect;
using com.alvirel.ee.util.spi;
using com.alvirel.ee.util.xml;

namespace com.alvirel.ee.rest.controller.request
{
    public abstract class AStringControllerRequest : AControllerRequest
    {
        private readonly string _path;

        protected XmlDocument Payload { get; set; }

        protected AStringControllerRequest(HttpCommunicator controller, string machineId, string accountKey, string nodeIdString, string applicationId, string path, ILogger logger) 
            : base(controller, machineId, accountKey, nodeIdString, applicationId, logger)
        {
            _path = path;
        }

        protected AStringControllerRequest(string payload, ILogger logger) : base(logger)
        {
            // Empty input is rejected before parsing, so callers always see ResponseReadException
            // rather than a parser error.
            if (string.IsNullOrEmpty(payload))
            {
                throw new ResponseReadException("null or empty payload response");
            }

            try
            {
                Payload = XMLParseUtility.getXmlDocumentFromString(payload).getBaseDoc();
            }
            catch (Exception e)
            {
                // Any parse failure is rethrown as ResponseReadException with the original
                // exception as the inner exception.
                throw new ResponseReadException("Invalid payload response", e);
            }
        }

        protected virtual void preparePayload()
        {
            if (Payload == null)
            {
                // A null XmlResolver stops the document from fetching external resources such as
                // DTDs or entities.
                Payload = new XmlDocument {XmlResolver = null};
            }
        }

        protected virtual void LogUriAndPayload(Uri uri)
        {
            if (Log.IsDebugEnabled)
            {
                Log.Debug($"URL = {uri}");
                // OuterXml is only serialized when debug logging is on; Payload is non-null here
                // because sendRequest calls preparePayload first.
                Log.Debug($"Payload = {Payload.OuterXml}");
            }
        }

        public IHttpExecutionResponse sendRequest()
        {
            // A path of "a/b" gives the relative URI "/a/b".
            var uri = new Uri($"/{_path}", UriKind.Relative);

            if (isRequestOverConnectionLimit(getErrorCount()))
            {
                var connectionLimitMessage = $"Connection back off limitation in effect: {uri}";
                Log.Debug(connectionLimitMessage);
                var response = new HttpExecutionResponse(new Exception(connectionLimitMessage));
                response.setConnectionLimitActive();
                return response;
            }

            try
            {
                // Must run before logging and Send, which both read Payload.OuterXml.
                preparePayload();
                LogUriAndPayload(uri);
                var responseString = ControllerCommunicator.Send(Payload.OuterXml, uri);
                clearErrorCount();
                return new HttpExecutionResponse(responseString, HttpStatusCode.OK);
            }
            catch (Exception t)
            {
                incrementErrorCount();
                return new HttpExecutionResponse(t);
            }
            finally
            {
                // Cleared whether the send succeeded or failed, so each call starts from no
                // payload.
                Payload = null;
            }
        }
    }
}
