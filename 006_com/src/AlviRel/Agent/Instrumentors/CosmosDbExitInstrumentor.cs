/*
 * Registers Cosmos DB client calls for interception across SDK generations: request processing on
 * the direct StoreClient and on GatewayStoreModel, and account discovery on GlobalEndpointManager.
 * Types are named in both the Microsoft.Azure.Documents and the Microsoft.Azure.Cosmos namespaces,
 * and each entry names one exact type and overload through its full signature. Entries for the
 * same role share a transformation name, so a gateway request or a connect is reported under the
 * same name whichever SDK's type is matched.
 */
using AlviRel.Agent.Conf;

namespace AlviRel.Agent.Instrumentors
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = false)]
    internal sealed class CosmosDbExitInstrumentor : AInstrumentor, INetCoreInstrumentor
    {
        public CosmosDbExitInstrumentor()
        {
            // The direct StoreClient overload takes an extra IRetryPolicy and a request callback,
            // while both GatewayStoreModel overloads take only the request and a cancellation
            // token; each signature must match its overload exactly.
            Instrumentation = CreateDefaultInstrumentationInstance(false);

            /* StoreModel SDK Version < 3 */
            Instrumentation.AddClassToInstrument("Microsoft.Azure.Documents.StoreClient",
                ClassMatchType.IsClass,
                new MethodMatch("System.Threading.Tasks.Task`1<Microsoft.Azure.Documents.DocumentServiceResponse> ProcessMessageAsync(Microsoft.Azure.Documents.DocumentServiceRequest,System.Threading.CancellationToken,Microsoft.Azure.Documents.IRetryPolicy,System.Func`2<Microsoft.Azure.Documents.DocumentServiceRequest,System.Threading.Tasks.Task>)",
                                    new MethodTransformation("CosmosDB Direct", -1)));
            /* SDK Version 3 */
            Instrumentation.AddClassToInstrument("Microsoft.Azure.Cosmos.GatewayStoreModel",
                ClassMatchType.IsClass,
                new MethodMatch("System.Threading.Tasks.Task`1<Microsoft.Azure.Documents.DocumentServiceResponse> ProcessMessageAsync(Microsoft.Azure.Documents.DocumentServiceRequest,System.Threading.CancellationToken)",
                                    new MethodTransformation("CosmosDB Gateway", -1)));
            /* StoreModel SDK Version < 3 */
            Instrumentation.AddClassToInstrument("Microsoft.Azure.Documents.GatewayStoreModel",
                ClassMatchType.IsClass,
                new MethodMatch("System.Threading.Tasks.Task`1<Microsoft.Azure.Documents.DocumentServiceResponse> ProcessMessageAsync(Microsoft.Azure.Documents.DocumentServiceRequest,System.Threading.CancellationToken)",
                                    new MethodTransformation("CosmosDB Gateway", -1)));
            // The older GlobalEndpointManager returns DatabaseAccount and the version 3 one
            // returns AccountProperties, both as the task result and inside the callback's Func
            // type, which is why the two connect entries need separate signatures.
            Instrumentation.AddClassToInstrument("Microsoft.Azure.Documents.Routing.GlobalEndpointManager",
                ClassMatchType.IsClass,
                new MethodMatch("System.Threading.Tasks.Task`1<Microsoft.Azure.Documents.DatabaseAccount> GetDatabaseAccountFromAnyLocationsAsync(System.Uri,System.Collections.Generic.IList`1<System.String>,System.Func`2<System.Uri,System.Threading.Tasks.Task`1<Microsoft.Azure.Documents.DatabaseAccount>>)",
                                    new MethodTransformation("CosmosDB Connect", -1)));

            /* SDK Version 3 */
            Instrumentation.AddClassToInstrument("Microsoft.Azure.Cosmos.Routing.GlobalEndpointManager",
                ClassMatchType.IsClass,
                new MethodMatch("System.Threading.Tasks.Task`1<Microsoft.Azure.Cosmos.AccountProperties> GetDatabaseAccountFromAnyLocationsAsync(System.Uri,System.Collections.Generic.IList`1<System.String>,System.Func`2<System.Uri,System.Threading.Tasks.Task`1<Microsoft.Azure.Cosmos.AccountProperties>>)",
                                    new MethodTransformation("CosmosDB Connect", -1)));
        }
    }
}
