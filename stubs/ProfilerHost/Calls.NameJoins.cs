// Part of the profiler host example (stand-in for the native profiler): the calls of interceptors that one class
// serves under several names (the Grpc.Core and Grpc.AspNetCore server entries, the Cosmos DB exits). The clients are
// not run here; each call is made on a plain object shaped like the client's members that the interceptors reflect on
// (Grpc.Core's UnaryServerCallHandler, ServerRpcNew and Metadata; Grpc.AspNetCore's UnaryServerCallHandler, its method
// invoker and HttpContextServerCallContext; the Cosmos DB SDK's GlobalEndpointManager, GatewayStoreModel,
// StoreClient and DocumentServiceRequest), backed by a small in-process document store that does the work.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ProfilerHost
{
    /// <summary>
    /// Grpc.Core.Metadata: the request headers.
    /// </summary>
    public class HostGrpcMetadata
    {
        private readonly Dictionary<string, string> _entries = new Dictionary<string, string>();

        public string GetValue(string key)
        {
            return _entries.TryGetValue(key, out string value) ? value : null;
        }

        public void Add(string key, string value)
        {
            _entries[key] = value;
        }
    }

    /// <summary>
    /// Grpc.Core.Internal.ServerRpcNew: the full method name ("/package.Service/Method") and the request metadata.
    /// </summary>
    public class HostServerRpcNew
    {
        public HostServerRpcNew(string method, HostGrpcMetadata requestMetadata)
        {
            Method = method;
            RequestMetadata = requestMetadata;
        }

        public string Method { get; }

        public HostGrpcMetadata RequestMetadata { get; }
    }

    /// <summary>
    /// Grpc.Core.Internal.UnaryServerCallHandler`2: HandleCall is the rewritten method ("Grpc Core Entry") that runs
    /// the service method for one call.
    /// </summary>
    public class HostUnaryServerCallHandler
    {
        private readonly Func<HostServerRpcNew, Task<string>> _handler;

        public HostUnaryServerCallHandler(Func<HostServerRpcNew, Task<string>> handler)
        {
            _handler = handler;
        }

        public Task<string> HandleCall(HostServerRpcNew newRpc, object completionQueue)
        {
            return (Task<string>)Program.Call(new[] { "Grpc Core Entry" }, this, "Grpc.Core.Internal.UnaryServerCallHandler`2", "HandleCall",
                new[] { newRpc, completionQueue }, () => _handler(newRpc));
        }
    }

    /// <summary>
    /// Grpc.Core.Method: its full name ("/package.Service/Method").
    /// </summary>
    public class HostGrpcMethod
    {
        public string FullName { get; set; }
    }

    public class HostGrpcMethodInvoker
    {
        public HostGrpcMethod Method { get; set; }
    }

    /// <summary>
    /// Grpc.AspNetCore.Server.Internal.HttpContextServerCallContext: the method and the request headers.
    /// </summary>
    public class HostServerCallContext
    {
        public string Method { get; set; }

        public string Host { get; set; }

        public HostGrpcMetadata RequestHeaders { get; set; }
    }

    /// <summary>
    /// Grpc.AspNetCore.Server.Internal.CallHandlers.UnaryServerCallHandler`3: HandleCallAsyncCore is the rewritten
    /// method ("Grpc AspNetCore Entry") that runs the service method of its invoker for one request.
    /// </summary>
    public class HostAspNetCoreUnaryServerCallHandler
    {
        private readonly Func<HostServerCallContext, Task<string>> _handler;

        public HostAspNetCoreUnaryServerCallHandler(string method, Func<HostServerCallContext, Task<string>> handler)
        {
            MethodInvoker = new HostGrpcMethodInvoker { Method = new HostGrpcMethod { FullName = method } };
            _handler = handler;
        }

        public HostGrpcMethodInvoker MethodInvoker { get; }

        public Task<string> HandleCallAsyncCore(object httpContext, HostServerCallContext serverCallContext)
        {
            return (Task<string>)Program.Call(new[] { "Grpc AspNetCore Entry" }, this, "Grpc.AspNetCore.Server.Internal.CallHandlers.UnaryServerCallHandler`3",
                "HandleCallAsyncCore", new[] { httpContext, serverCallContext }, () => _handler(serverCallContext));
        }
    }

    /// <summary>
    /// The Cosmos DB account: its documents per database and collection.
    /// </summary>
    public class HostCosmosAccount
    {
        public readonly Dictionary<string, List<string>> Collections = new Dictionary<string, List<string>>();
    }

    /// <summary>
    /// Microsoft.Azure.Documents.DocumentServiceRequest: the operation, the resource and the names it is for.
    /// </summary>
    public class HostDocumentServiceRequest
    {
        public object OperationType { get; set; }

        public object ResourceType { get; set; }

        public string DatabaseName { get; set; }

        public string CollectionName { get; set; }

        public string Document { get; set; }
    }

    /// <summary>
    /// Microsoft.Azure.Cosmos.Routing.GlobalEndpointManager: the account's endpoint, and account discovery
    /// (GetDatabaseAccountFromAnyLocationsAsync, the rewritten method, "CosmosDB Connect").
    /// </summary>
    public class HostGlobalEndpointManager
    {
        public Uri defaultEndpoint;

        public Task<HostCosmosAccount> GetDatabaseAccountFromAnyLocationsAsync(Uri defaultEndpoint, IList<string> locations,
            Func<Uri, Task<HostCosmosAccount>> getDatabaseAccountFn)
        {
            return (Task<HostCosmosAccount>)Program.Call(new[] { "CosmosDB Connect" }, this, "Microsoft.Azure.Cosmos.Routing.GlobalEndpointManager",
                "GetDatabaseAccountFromAnyLocationsAsync", new object[] { defaultEndpoint, locations, getDatabaseAccountFn },
                () => getDatabaseAccountFn(defaultEndpoint));
        }
    }

    /// <summary>
    /// The store models' common work: a create adds the document, a read-feed lists the collection.
    /// </summary>
    public static class HostCosmosStore
    {
        public static Task<string> Process(HostCosmosAccount account, HostDocumentServiceRequest request)
        {
            string key = request.DatabaseName + "/" + request.CollectionName;
            if (!account.Collections.TryGetValue(key, out List<string> documents))
            {
                account.Collections[key] = documents = new List<string>();
            }
            if ((string)request.OperationType == "Create")
            {
                documents.Add(request.Document);
            }
            return Task.Run(() => string.Join(",", documents));
        }
    }

    /// <summary>
    /// Microsoft.Azure.Cosmos.GatewayStoreModel: ProcessMessageAsync is the rewritten method ("CosmosDB Gateway").
    /// </summary>
    public class HostGatewayStoreModel
    {
        public HostGlobalEndpointManager endpointManager;
        public HostCosmosAccount Account;

        public Task<string> ProcessMessageAsync(HostDocumentServiceRequest request, CancellationToken cancellationToken)
        {
            return (Task<string>)Program.Call(new[] { "CosmosDB Gateway" }, this, "Microsoft.Azure.Cosmos.GatewayStoreModel", "ProcessMessageAsync",
                new object[] { request, cancellationToken }, () => HostCosmosStore.Process(Account, request));
        }
    }

    public class HostGlobalAddressResolver
    {
        public HostGlobalEndpointManager endpointManager;
    }

    public class HostReplicatedResourceClient
    {
        public HostGlobalAddressResolver addressResolver;
    }

    /// <summary>
    /// Microsoft.Azure.Documents.StoreClient (direct mode): ProcessMessageAsync is the rewritten method ("CosmosDB
    /// Direct"); the endpoint is reached through its replicated resource client and address resolver.
    /// </summary>
    public class HostStoreClient
    {
        public HostReplicatedResourceClient replicatedResourceClient;
        public HostCosmosAccount Account;

        public Task<string> ProcessMessageAsync(HostDocumentServiceRequest request, CancellationToken cancellationToken, object retryPolicy,
            Func<HostDocumentServiceRequest, Task> prepareRequestAsyncDelegate)
        {
            return (Task<string>)Program.Call(new[] { "CosmosDB Direct" }, this, "Microsoft.Azure.Documents.StoreClient", "ProcessMessageAsync",
                new[] { request, cancellationToken, retryPolicy, prepareRequestAsyncDelegate }, () => HostCosmosStore.Process(Account, request));
        }
    }

    internal static partial class Calls
    {
        /// <summary>
        /// A gRPC call "/orders.OrderService/PlaceOrder" to a Grpc.Core server (a "Grpc Core Entry" BT) whose
        /// service method finds the Cosmos DB account ("CosmosDB Connect"), stores the order through the
        /// gateway ("CosmosDB Gateway") and lists the collection in direct mode ("CosmosDB Direct"): three
        /// exits to backend "shopdb.documents.127.0.0.1.8081".
        /// </summary>
        internal static object GrpcCosmosOrder()
        {
            var endpoint = new Uri("https://shopdb.documents.127.0.0.1:8081/");
            var endpointManager = new HostGlobalEndpointManager { defaultEndpoint = endpoint };
            var account = new HostCosmosAccount();
            var gateway = new HostGatewayStoreModel { endpointManager = endpointManager };
            var direct = new HostStoreClient
            {
                replicatedResourceClient = new HostReplicatedResourceClient { addressResolver = new HostGlobalAddressResolver { endpointManager = endpointManager } }
            };
            var handler = new HostUnaryServerCallHandler(async rpc =>
            {
                gateway.Account = direct.Account = await endpointManager.GetDatabaseAccountFromAnyLocationsAsync(endpoint, new List<string>(), uri => Task.FromResult(account));
                await gateway.ProcessMessageAsync(new HostDocumentServiceRequest
                {
                    OperationType = "Create", ResourceType = "Document", DatabaseName = "shop", CollectionName = "orders", Document = "order-7"
                }, CancellationToken.None);
                return await direct.ProcessMessageAsync(new HostDocumentServiceRequest
                {
                    OperationType = "ReadFeed", ResourceType = "Document", DatabaseName = "shop", CollectionName = "orders"
                }, CancellationToken.None, null, r => Task.CompletedTask);
            });
            return "orders: " + handler.HandleCall(new HostServerRpcNew("/orders.OrderService/PlaceOrder", new HostGrpcMetadata()), null).Result;
        }

        /// <summary>
        /// A gRPC call "/stock.StockService/Reserve" to a Grpc.AspNetCore server (a "Grpc AspNetCore Entry" BT
        /// named from the handler's method) that counts down the stock of the item named in the request headers.
        /// </summary>
        internal static object GrpcAspNetCoreReserve()
        {
            var stock = new Dictionary<string, int> { { "item-4", 3 } };
            var handler = new HostAspNetCoreUnaryServerCallHandler("/stock.StockService/Reserve",
                context => Task.Run(() => context.RequestHeaders.GetValue("item") + " left " + --stock[context.RequestHeaders.GetValue("item")]));
            var headers = new HostGrpcMetadata();
            headers.Add("item", "item-4");
            return handler.HandleCallAsyncCore(new object(), new HostServerCallContext { Method = "/stock.StockService/Reserve", Host = "127.0.0.1:5001", RequestHeaders = headers }).Result;
        }
    }
}
