/*
 * Describes an outgoing gRPC call as web service invoke info. Its two constructors read from
 * either a gRPC call or an async call wrapper, and both derive service and operation names through
 * ParseFullMethodName. The service URL and method type are stored unchanged, and GetDetailString
 * combines them into the label used for the call.
 */
namespace AlviRel.Agent.Interceptors.Grpc
{
    using System;
    using System.Collections.Generic;

    using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;


    internal class GrpcServiceInvokeInfo : IWebServiceInvokeInfo
    {
        private readonly String                 _serviceUrl;
        private readonly String                 _serviceName;
        private readonly String                 _methodName;
        private readonly String                 _methodType;

        /// <summary>
        /// Returns the service as Key and the method as Value. "/a.B/C" gives ("a.B", "C"), and
        /// "B/C" gives ("B", "C"). With more than three chunks, only the second and third are used.
        /// A trailing slash, as in "B/", yields an empty method name.
        /// </summary>
        private static KeyValuePair<String, String> ParseFullMethodName(string fullMethodName)
        {
            string serviceName;
            string methodName;
            if (!String.IsNullOrEmpty(fullMethodName) && fullMethodName.Contains("/"))
            {
                var chunks = fullMethodName.Split('/');
                serviceName = chunks.Length > 2 ? chunks[1] : chunks[0];
                methodName = chunks.Length > 2 ? chunks[2] : chunks[1];
            }
            else
            {
                serviceName = "UnknownService";
                methodName = "UnknownOperation";
            }

            return new KeyValuePair<string, string>(serviceName, methodName);
        }

        public GrpcServiceInvokeInfo(IGrpcCall grpcCall)
        {
            this._serviceUrl = grpcCall.Address?.ToString();
            var method = grpcCall.Method;
            // If Method is null, null is parsed and the Unknown placeholders result. The method
            // type below is then null too.
            var methodNameParts = ParseFullMethodName(method?.Wrapper.FullName);
            this._serviceName = methodNameParts.Key;
            this._methodName = methodNameParts.Value;
            this._methodType = method?.Wrapper.Type.ToString();
        }

        /// <summary>
        /// Here the method type comes from the caller rather than from the call object.
        /// </summary>
        public GrpcServiceInvokeInfo(IAsyncCall asyncCall, String methodType)
        {
            this._serviceUrl = asyncCall.Target;
            var methodNameParts = ParseFullMethodName(asyncCall.Method);
            this._serviceName = methodNameParts.Key;
            this._methodName = methodNameParts.Value;
            this._methodType = methodType;
        }


        public String getWebServiceName()
        {
            return this._serviceName;
        }

        public String getServiceURL()
        {
            return this._serviceUrl;
        }

        public String getOperationName()
        {
            return this._methodName;
        }

        public String getActionName()
        {
            return this._methodType;
        }

        public string GetDetailString()
        {
            if ("UnknownService" == _serviceName && !string.IsNullOrEmpty(_serviceUrl))
            {
                return _serviceUrl + "/UnknownOperation";
            }

            return _serviceName + "/" + _methodName;
        }
    }
}
