/*
 * Finds the endpoint Uri for direct-mode Cosmos DB clients by walking members of the intercepted
 * instance through reflection wrappers. The chain runs from the store client to the replicated
 * resource client, the address resolver, the endpoint manager, and finally its default endpoint.
 * The instance and the first two wrapped links are checked, and a missing one logs a warning and
 * returns null. The base class then builds a backend with null host and port.
 */
using System;
using AlviRel.Agent.Interceptors.CosmosDb.Reflectors;
using AlviRel.Common.Detection;
using AlviRel.Common.Utilities.Reflection;
using AlviRel.Log;

namespace AlviRel.Agent.Interceptors.CosmosDb
{
    public class CosmosDbDirectBackendDetector : AComosDbBackendDetector
    {
        private static readonly LazyLogger Log = new LazyLogger("CosmosDbDirectBackendDetector");

        /// <summary>
        /// Shared by all calls; each call wraps the current instance in a new reflector.
        /// </summary>
        private static ReflectorActivator<object, IStoreClient> _storeClientActivator =
            new ReflectorActivator<object, IStoreClient>();

        /// <summary>
        /// Method to extract uri for direct client. Obtain the replicated resource client, address resolver and the default endpoints
        /// </summary>
        public override Uri ExtractUri(IMethodContext methodContext)
        {
            var documentClient = methodContext.This;
            if (documentClient == null)
            {
                Log.Warn("Store Client object is null, Cannot Extract Uri");
                return null;
            }
            var storeClientReflector = _storeClientActivator.New(documentClient);
            var replicatedResourceClient = storeClientReflector.Wrapper.replicatedResourceClient;
            if (replicatedResourceClient.Object == null)
            {
                Log.Warn("For Direct connection, Replicated resource Client is required to Extract Uri");
                return null;
            }

            var addressResolverReflector = replicatedResourceClient.Wrapper.addressResolver;
            if (addressResolverReflector.Object == null)
            {
                Log.Warn("For Direct connection, Address Resolver is required to Extract Uri");
                return null;
            }

            // Past the address resolver, missing links are not logged. The null-conditional chain
            // simply yields a null Uri.
            var endPointManager = addressResolverReflector.Wrapper?.endpointManager;
            var addresses = endPointManager?.Wrapper?.defaultEndpoint;

            return addresses;
        }
    }
}
