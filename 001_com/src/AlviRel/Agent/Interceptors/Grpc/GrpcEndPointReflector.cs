/*
 * Derives service and operation names for a gRPC endpoint from a slash-separated method name.
 * Transport URL and WSDL port are not supported.
 */
namespace AlviRel.Agent.Interceptors.Grpc
{
    using System;

    using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;

    internal class GrpcEndPointReflector : IEndPointReflector
    {
        private readonly String _serviceName;
        private readonly String _methodName;

        /// <summary>
        /// "/pkg.Svc/Call" splits into three chunks with an empty first one, giving service
        /// "pkg.Svc" and operation "Call". "Svc/Call" has two chunks, giving "Svc" and "Call". A
        /// null or empty name, or one without '/', falls back to the Unknown placeholders.
        /// </summary>
        public GrpcEndPointReflector(String name)
        {
            if (!String.IsNullOrEmpty(name) && name.Contains("/"))
            {
                var chunks = name.Split('/');
                this._serviceName = chunks.Length > 2 ? chunks[1] : chunks[0];
                this._methodName = chunks.Length > 2 ? chunks[2] : chunks[1];
            }
            else
            {
                this._serviceName = "UnknownService";
                this._methodName = "UnknownOperation";
            }
        } 
        public String getWebServiceName()
        {
            return this._serviceName;
        }

        public String getOperationName()
        {
            return this._methodName;
        }

        /// <summary>
        /// Calling this or getWSDLPort throws NotSupportedException.
        /// </summary>
        public String getTransportURL()
        {
            throw new NotSupportedException();
        }
        public String getWSDLPort()
        {
            throw new NotSupportedException();
        }
    }
}
