/*
 * Finds the endpoint Uri for gateway-mode Cosmos DB calls by wrapping the intercepted gateway
 * store model in a reflector and reading its endpoint manager's default endpoint. A null instance
 * logs a warning and returns null. The base class then builds backend info with null host and
 * port.
 */
using System;
using AlviRel.Common.Detection;
using AlviRel.Agent.Interceptors.CosmosDb.Reflectors;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;


namespace AlviRel.Agent.Interceptors.CosmosDb
{
    public class CosmosDbGatewayBackendDetector : AComosDbBackendDetector
    {
        private static readonly LazyLogger Log = new LazyLogger("CosmosDbGatewayBackendDetector");

        private static ReflectorActivator<object, IGatewayStoreModel> _gatewayStoreModelActivator =
            new ReflectorActivator<object, IGatewayStoreModel>();


        /// <summary>
        /// Method to extract uri for Gateway Client.
        /// </summary>
        public override Uri ExtractUri(IMethodContext methodContext)
        {
            var gatewayStore = methodContext.This;
            if (gatewayStore == null)
            {
                Log.Warn("Gateway store model object is null, Cannot Extract Uri");
                return null;
            }

            var gatewayStoreModelReflector = _gatewayStoreModelActivator.New(gatewayStore);

            var endPointManager = gatewayStoreModelReflector.Wrapper.endpointManager;
            // Only the Wrapper step is null-conditional here, so a missing wrapper yields a null
            // Uri without any warning.
            var addresses = endPointManager.Wrapper?.defaultEndpoint;

            return addresses;
        }
    }
}
