/*
 * Sends analytics JSON through an HttpCommunicator and returns the HTTP status along with the
 * response body as text. Each public overload first turns its payload into bytes: a reusable
 * entity is written into a memory stream, and a string is encoded as UTF-8. Both then hand the
 * bytes to one private method, which adds the access-key header and performs the send.
 */
using AlviRel.Controller_api.Communication.Http;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using com.alvirel.ee.service.analytics.writer;

namespace AlviRel.Agent.Analytics
{
    public static class AnalyticsHttpCommunicatorExtensions
    {

        internal static HttpStatusCode ExecuteHttpRequest(this HttpCommunicator communicator, SinkParameters sinkParameters, Uri uri, string method, string userAgent, ReusableJsonEntity reusableJsonEntity, out String response)
        {
            byte[] data;
            using (MemoryStream stream = new MemoryStream())
            {
                reusableJsonEntity.WriteRequest(stream);
                data = stream.ToArray();
            }

            return ExecuteHttpRequest(communicator, data, uri, method, sinkParameters, userAgent, out response);
        }

        internal static HttpStatusCode ExecuteHttpRequest(this HttpCommunicator communicator, SinkParameters sinkParameters, Uri uri, String method, String userAgent, String data, out String response)
        {
            return ExecuteHttpRequest(communicator, Encoding.UTF8.GetBytes(data), uri, method, sinkParameters, userAgent, out response);
        }

        private static HttpStatusCode ExecuteHttpRequest(this HttpCommunicator communicator, byte[] data, Uri uri, String method, SinkParameters sinkParameters, String userAgent, out String response)
        {
            // The access key header is sent only when the sink requires authentication; otherwise
            // null is passed for the headers.
            Dictionary<String, String> headers = sinkParameters.isAuthenticationRequired() ?
                new Dictionary<String, String> { { "X-Analytics-Agent-Access-Key", sinkParameters.getAccessKey() } } : null;
            // These defaults of OK and an empty body remain if the callback is never invoked; when
            // it runs, it replaces both with the real status and the fully read body.
            HttpStatusCode statusCode = HttpStatusCode.OK;
            String responseData = String.Empty;
            communicator.Send(data, uri, method, "application/json", null, headers, userAgent, (status, resp) =>
                {
                    statusCode = status;
                    responseData = new StreamReader(resp).ReadToEnd();
                    return true;
                }, sinkParameters.getConnectionTimeoutMillis());
            response = responseData;
            return statusCode;
        }
    }
}
