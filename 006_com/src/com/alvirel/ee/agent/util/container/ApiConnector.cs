using System;
using System.IO;
using AlviRel.Controller_api.Communication.Http;

namespace com.alvirel.ee.agent.util.container
{
    /// <summary>
    /// One HTTP endpoint that answers with container metadata: the communicator for its server
    /// and the request path relative to it.
    /// </summary>
    internal abstract class ApiConnector : IDisposable
    {
        public abstract HttpCommunicator Communicator { get; }

        public abstract Uri Target { get; }

        /// <summary>
        /// GETs the target; the body of a 200 answer, otherwise null.
        /// </summary>
        public virtual string GetResponse()
        {
            string body = null;
            Communicator.Send(null, Target, "GET", null, stream =>
            {
                using (var reader = new StreamReader(stream))
                {
                    body = reader.ReadToEnd();
                }
            });
            return body;
        }

        public virtual void Dispose()
        {
            Communicator?.Dispose();
        }
    }
}
