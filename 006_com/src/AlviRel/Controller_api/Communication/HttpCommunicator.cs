/*
 * Contracts for HTTP sending: a factory builds a disposable communicator from a user name and
 * password, and its Send delivers one byte payload to a relative URI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace AlviRel.Controller_api.Communication
{
    internal interface IHttpCommunicator : IDisposable
    {
            /// <summary>
            /// processResponse receives the status code and the response stream and returns a bool;
            /// timeout is 60000 unless given.
            /// </summary>
            void Send(
            byte[] data,
            Uri relativeUri,
            string method,
            string contentType,
            Dictionary<string, string> additionalHeaders,
            Dictionary<string, string> additionalSecuredHeaders,
            string userAgent,
            Func<HttpStatusCode, Stream, bool> processResponse,
            int timeout = 60000);
    }
    internal interface IHttpCommunicatorFactory
    {
        IHttpCommunicator Create(string userName, string password);
    }
}
