/*
 * Plugs a Cosmos DB backend detector and async exit collector into the shared async backend
 * detection interceptor, adding no behavior of its own.
 */
using AlviRel.Agent.Interceptors.Common;
using AlviRel.Common.Detection;

namespace AlviRel.Agent.Interceptors.CosmosDb
{
    internal class CosmosDbExitInterceptor : CommonAsyncBackendDetectionInterceptor
    {
        public CosmosDbExitInterceptor(
            IBackendDetector backendDetector,
            IAsyncExitCollector asyncExitCollector)
            : base(backendDetector, asyncExitCollector)
        {
        }
    }
}
