using System;
using System.IO;
using System.Net;
using System.Text;
using AlviRel.Utils.Communication;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.util.httpclient
{
    /// <summary>
    /// The outcome of one controller request: the reply body (text or protobuf) with its status,
    /// or the exception that stopped the request.
    /// </summary>
    internal class HttpExecutionResponse : IHttpExecutionResponse
    {
        private readonly string _responseBody;
        private readonly ProtobufPayload _responseProtobuf;
        private readonly HttpStatusCode _statusCode;
        private readonly Exception _error;
        private bool _connectionLimitActive;

        public HttpExecutionResponse(string responseBody, HttpStatusCode statusCode)
        {
            _responseBody = responseBody;
            _statusCode = statusCode;
        }

        /// <summary>
        /// The body text is the payload's display form, so a protobuf reply has a body as well.
        /// </summary>
        public HttpExecutionResponse(ProtobufPayload responseProtobuf, HttpStatusCode statusCode)
            : this(responseProtobuf?.ToDisplayString(), statusCode)
        {
            _responseProtobuf = responseProtobuf;
        }

        public HttpExecutionResponse(Exception error)
        {
            _error = error;
            _responseBody = string.Empty;
        }

        public void setConnectionLimitActive()
        {
            _connectionLimitActive = true;
        }

        public string getResponseBody()
        {
            return _responseBody;
        }

        public byte[] getResponseBytes()
        {
            if (_responseProtobuf != null)
            {
                using (var stream = new MemoryStream())
                {
                    _responseProtobuf.Serialize(stream);
                    return stream.ToArray();
                }
            }
            return _responseBody == null ? null : Encoding.UTF8.GetBytes(_responseBody);
        }

        public bool isExceptionHappened()
        {
            return _error != null;
        }

        public string getExceptionMessage()
        {
            return _error?.Message;
        }

        public bool isStatusNotOk()
        {
            return _statusCode != HttpStatusCode.OK;
        }

        /// <summary>
        /// 0 when no reply arrived.
        /// </summary>
        public int getStatusCode()
        {
            return (int)_statusCode;
        }

        public object getResponseProtobuf()
        {
            return _responseProtobuf;
        }

        public Exception getError()
        {
            return _error;
        }

        /// <summary>
        /// -1: the length of the request sent is not recorded.
        /// </summary>
        public long getRequestContentLength()
        {
            return -1L;
        }

        public bool isConnectionLimitActive()
        {
            return _connectionLimitActive;
        }
    }
}
