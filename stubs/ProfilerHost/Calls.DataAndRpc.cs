// Part of the profiler host example (stand-in for the native profiler): asynchronous ADO.NET, HTTP and Redis
// exits, SOAP, BizTalk, WCF Data Services and gRPC calls inside entries. The framework's own classes do the
// work where Mono has them (Mono.Data.Sqlite, HttpWebRequest, HttpClientHandler, SoapHttpClientProtocol); the
// other clients are plain objects shaped like the members the interceptors reflect on.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Services.Protocols;
using Grpc.Core;
using MongoDB.Bson;

namespace ProfilerHost
{
    /// <summary>
    /// A SOAP client (SoapHttpClientProtocol) whose GetOrder runs the rewritten Invoke ("SOAP Exit").
    /// </summary>
    [System.Web.Services.WebServiceBinding(Name = "OrderServiceSoap", Namespace = "http://tempuri.org/")]
    public class HostSoapOrderService : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://tempuri.org/GetOrder")]
        public object[] GetOrder(int number)
        {
            var parameters = new object[] { "GetOrder", new object[] { number } };
            return (object[])Program.Call(new[] { "SOAP Exit" }, this, "System.Web.Services.Protocols.SoapHttpClientProtocol", "Invoke", parameters,
                () => Invoke("GetOrder", new object[] { number }));
        }
    }

    /// <summary>
    /// A BizTalk message: the context the agent reads the correlation header from, with
    /// Read(name, namespace) as the message context's.
    /// </summary>
    public class HostBizTalkMessage
    {
        public HostBizTalkMessage(string body, string correlationHeader)
        {
            Body = body;
            if (correlationHeader != null)
            {
                Context.Properties["ralbevelheader http://alvirel.com"] = "<ralbevelheader xmlns=\"http://alvirel.com\">" + correlationHeader + "</ralbevelheader>";
            }
        }

        public string Body { get; }

        public HostBizTalkMessageContext Context { get; } = new HostBizTalkMessageContext();
    }

    public class HostBizTalkMessageContext
    {
        public readonly Dictionary<string, object> Properties = new Dictionary<string, object>();

        public object Read(string name, string ns)
        {
            return Properties.TryGetValue(name + " " + ns, out object value) ? value : null;
        }
    }

    /// <summary>
    /// BizTalk's WCF adapter client: SendMessage is the rewritten method ("BizTalk Send"); the message body
    /// goes to the address by an HttpWebRequest POST (an HTTP exit).
    /// </summary>
    public class HostBizTalkWcfClient
    {
        private readonly string _address;

        public HostBizTalkWcfClient(string address)
        {
            _address = address;
        }

        public string SendMessage(HostBizTalkMessage message)
        {
            return (string)Program.Call(new[] { "BizTalk Send" }, this, "Microsoft.BizTalk.Adapter.Wcf.Runtime.WcfClient`2", "SendMessage", new object[] { message },
                () =>
                {
                    var request = (HttpWebRequest)WebRequest.Create(_address);
                    request.Method = "POST";
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(Encoding.UTF8.GetBytes(message.Body), 0, message.Body.Length);
                    }
                    using (var response = (WebResponse)Program.Call(new[] { "HttpWebRequest GetResponse exit" }, request, "System.Net.HttpWebRequest", "GetResponse",
                        new object[0], () => request.GetResponse()))
                    {
                        return new StreamReader(response.GetResponseStream()).ReadToEnd();
                    }
                });
        }
    }

    /// <summary>
    /// A WCF Data Services client context (System.Data.Services.Client.DataServiceContext): its BaseUri, and
    /// SaveChanges, the rewritten method ("WCFDS Exit"), posting a batch there.
    /// </summary>
    public class HostDataServiceContext
    {
        public HostDataServiceContext(Uri baseUri)
        {
            BaseUri = baseUri;
        }

        public Uri BaseUri { get; }

        public string SaveChanges()
        {
            return (string)Program.Call(new[] { "WCFDS Exit" }, this, "System.Data.Services.Client.DataServiceContext", "SaveChanges", new object[0],
                () => new WebClient().UploadString(new Uri(BaseUri, "$batch"), "changes"));
        }
    }

    /// <summary>
    /// Grpc.Core's client call (Grpc.Core.Internal.AsyncCall`2): its details (method, host, the channel's
    /// target, the options' headers), UnaryCall and UnaryCallAsync, the rewritten methods ("gRPC Core Exit
    /// Sync" and "gRPC Core Exit Async"). The call goes to the channel's target over HTTP, the headers as
    /// HTTP headers.
    /// </summary>
    public class HostGrpcAsyncCall
    {
        private readonly HostGrpcCallDetails details;

        public HostGrpcAsyncCall(string target, string method, Metadata headers)
        {
            details = new HostGrpcCallDetails(target, method, headers);
        }

        public HostGrpcCallDetails Details => details;

        public string UnaryCall(string request)
        {
            return (string)Program.Call(new[] { "gRPC Core Exit Sync" }, this, "Grpc.Core.Internal.AsyncCall`2", "UnaryCall", new object[] { request },
                () => Send(request).Result);
        }

        public Task<string> UnaryCallAsync(string request)
        {
            return (Task<string>)Program.Call(new[] { "gRPC Core Exit Async" }, this, "Grpc.Core.Internal.AsyncCall`2", "UnaryCallAsync", new object[] { request },
                () => Send(request));
        }

        /// <summary>
        /// The headers are read when the call starts, as the client writes them then.
        /// </summary>
        private async Task<string> Send(string request)
        {
            var message = new HttpRequestMessage(HttpMethod.Post, "http://" + details.Channel.Target + details.Method) { Content = new StringContent(request) };
            foreach (Metadata.Entry entry in details.Options.Headers)
            {
                message.Headers.Add(entry.Key, entry.Value);
            }
            await Task.Delay(100);
            using (var client = new HttpClient())
            {
                return await (await client.SendAsync(message)).Content.ReadAsStringAsync();
            }
        }
    }

    public class HostGrpcCallDetails
    {
        private readonly HostGrpcCallOptions options;

        public HostGrpcCallDetails(string target, string method, Metadata headers)
        {
            Channel = new HostGrpcChannel { Target = target };
            Method = method;
            Host = target;
            options = new HostGrpcCallOptions(headers);
        }

        public HostGrpcChannel Channel { get; }

        public string Method { get; }

        public string Host { get; }

        public HostGrpcCallOptions Options => options;
    }

    public class HostGrpcChannel
    {
        public string Target { get; set; }

        public Uri Address { get; set; }
    }

    public class HostGrpcCallOptions
    {
        private Metadata headers;

        public HostGrpcCallOptions(Metadata headers)
        {
            this.headers = headers;
        }

        public Metadata Headers => headers;
    }

    /// <summary>
    /// Grpc.Net.Client's call (Grpc.Net.Client.Internal.GrpcCall`2): the channel's address, the method
    /// (Grpc.Core.Api's own Method), the options' headers, GetResponseAsync, and RunCall, the rewritten method
    /// ("gRPC Async Exit"), sending the request message over HTTP.
    /// </summary>
    public class HostGrpcNetCall
    {
        private readonly TaskCompletionSource<string> _response = new TaskCompletionSource<string>();

        public HostGrpcNetCall(Uri address, Method<string, string> method)
        {
            Channel = new HostGrpcChannel { Address = address };
            Method = method;
            Options = new HostGrpcCallOptions(new Metadata());
        }

        public HostGrpcChannel Channel { get; }

        public Method<string, string> Method { get; }

        public HostGrpcCallOptions Options { get; }

        public Task<string> GetResponseAsync() => _response.Task;

        public Task RunCall(HttpRequestMessage request, TimeSpan? timeout)
        {
            return (Task)Program.Call(new[] { "gRPC Async Exit" }, this, "Grpc.Net.Client.Internal.GrpcCall`2", "RunCall", new object[] { request, timeout },
                () => Task.Run(async () =>
                {
                    await Task.Delay(100);
                    using (var client = new HttpClient())
                    {
                        _response.SetResult(await (await client.SendAsync(request)).Content.ReadAsStringAsync());
                    }
                }));
        }
    }

    [System.ServiceModel.ServiceContract(Namespace = "http://tempuri.org/")]
    public interface IHostDataService
    {
        [System.ServiceModel.OperationContract]
        string Query(string entitySet);
    }

    /// <summary>
    /// A WCF Data Service on Mono's WCF: each request runs the rewritten DataService`1.HandleRequest ("WCFDS
    /// Entry") inside the operation, where OperationContext.Current is the request's.
    /// </summary>
    public class HostDataService : IHostDataService
    {
        public string Query(string entitySet)
        {
            return (string)Program.Call(new[] { "WCFDS Entry" }, this, "System.Data.Services.DataService`1", "HandleRequest", new object[0],
                () => entitySet + ": 2 rows");
        }
    }

    /// <summary>
    /// A MongoDB driver channel (MongoDB.Driver.Core.Bindings.IChannel) to an in-process server holding
    /// collections of BSON documents: its connection description's server endpoint, and Command, the
    /// rewritten method ("MongoDB Channel Command Sync"), running find and insert commands (MongoDB.Bson's
    /// own documents).
    /// </summary>
    public class HostMongoChannel
    {
        private readonly Dictionary<string, List<BsonDocument>> _collections = new Dictionary<string, List<BsonDocument>>();

        public HostMongoChannel(EndPoint endPoint)
        {
            ConnectionDescription = new HostMongoConnectionDescription { ConnectionId = new HostMongoConnectionId { ServerId = new HostMongoServerId { EndPoint = endPoint } } };
        }

        public HostMongoConnectionDescription ConnectionDescription { get; }

        public BsonDocument Command(HostMongoDatabaseNamespace databaseNamespace, BsonDocument command)
        {
            return (BsonDocument)Program.Call(new[] { "MongoDB Channel Command Sync" }, this, "MongoDB.Driver.Core.Bindings.IChannel", "Command",
                new object[] { databaseNamespace, command, null, null, false, null, null, CancellationToken.None }, () =>
                {
                    BsonElement first = command.GetElement(0);
                    string key = databaseNamespace.DatabaseName + "." + first.Value.AsString;
                    if (!_collections.TryGetValue(key, out List<BsonDocument> documents))
                    {
                        _collections[key] = documents = new List<BsonDocument>();
                    }
                    if (first.Name == "insert")
                    {
                        documents.AddRange(command["documents"].AsBsonArray.Select(d => d.AsBsonDocument));
                        return new BsonDocument { { "ok", 1 }, { "n", command["documents"].AsBsonArray.Count } };
                    }
                    BsonDocument filter = command["filter"].AsBsonDocument;
                    var batch = new BsonArray(documents.Where(d => filter.All(f => d.Contains(f.Name) && d[f.Name] == f.Value)));
                    return new BsonDocument { { "ok", 1 }, { "cursor", new BsonDocument { { "firstBatch", batch } } } };
                });
        }
    }

    public class HostMongoConnectionDescription
    {
        public HostMongoConnectionId ConnectionId { get; set; }
    }

    public class HostMongoConnectionId
    {
        public HostMongoServerId ServerId { get; set; }
    }

    public class HostMongoServerId
    {
        public EndPoint EndPoint { get; set; }
    }

    public class HostMongoDatabaseNamespace
    {
        public string DatabaseName { get; set; }
    }

    /// <summary>
    /// A legacy (1.x) MongoDB driver collection: its name, and its database's name and server instances'
    /// addresses, which the agent reads; RemoveAll, the rewritten method ("MongoDB Sync General"), empties
    /// the in-process documents.
    /// </summary>
    public class HostLegacyMongoCollection
    {
        public readonly List<BsonDocument> Documents = new List<BsonDocument>();

        public HostLegacyMongoCollection(string host, int port, string database, string name)
        {
            Name = name;
            Database = new HostLegacyMongoDatabase { Name = database, Server = new HostLegacyMongoServer { Instances = new[] { new HostLegacyMongoServerInstance { Address = new HostLegacyMongoServerAddress { Host = host, Port = port } } } } };
        }

        public string Name { get; }

        public HostLegacyMongoDatabase Database { get; }

        public int RemoveAll()
        {
            return (int)Program.Call(new[] { "MongoDB Sync General" }, this, "MongoDB.Driver.MongoCollection", "RemoveAll", new object[0], () =>
            {
                int removed = Documents.Count;
                Documents.Clear();
                return removed;
            });
        }
    }

    public class HostLegacyMongoDatabase
    {
        public string Name { get; set; }

        public HostLegacyMongoServer Server { get; set; }
    }

    public class HostLegacyMongoServer
    {
        public HostLegacyMongoServerInstance[] Instances { get; set; }
    }

    public class HostLegacyMongoServerInstance
    {
        public HostLegacyMongoServerAddress Address { get; set; }
    }

    public class HostLegacyMongoServerAddress
    {
        public string Host { get; set; }

        public int Port { get; set; }
    }

    internal static partial class Calls
    {
        /// <summary>
        /// An entry call wrapping SQLite ExecuteScalarAsync ("ADO.NET Task Begin") and a command's
        /// BeginExecuteNonQuery and EndExecuteNonQuery ("ADO.NET IAsyncResult Begin" and "End"); answers
        /// what came back.
        /// </summary>
        internal static object AdoNetAsyncExits()
        {
            string file = Path.GetFullPath("stock.db");
            File.Delete(file);
            return Entry("/stock/async", () =>
            {
                using (var connection = (DbConnection)Activator.CreateInstance(Type.GetType(SqliteConnectionType, true)))
                {
                    connection.ConnectionString = "Data Source=" + file + ";Version=3";
                    connection.Open();
                    DbCommand create = connection.CreateCommand();
                    create.CommandText = "CREATE TABLE IF NOT EXISTS stock (item TEXT, count INTEGER)";
                    create.ExecuteNonQuery();
                    DbCommand insert = connection.CreateCommand();
                    insert.CommandText = "INSERT INTO stock VALUES ('bolt', 12)";
                    var pending = (IAsyncResult)Program.Call(new[] { "ADO.NET IAsyncResult Begin" }, insert, insert.GetType().FullName, "BeginExecuteNonQuery",
                        new object[] { null, null }, () => Task.Run(() =>
                        {
                            Thread.Sleep(100);
                            return insert.ExecuteNonQuery();
                        }));
                    object inserted = Program.Call(new[] { "ADO.NET IAsyncResult End" }, insert, insert.GetType().FullName, "EndExecuteNonQuery",
                        new object[] { pending }, () => ((Task<int>)pending).Result);
                    DbCommand select = connection.CreateCommand();
                    select.CommandText = "SELECT count FROM stock WHERE item = 'bolt'";
                    var task = (Task<object>)Program.Call(new[] { "ADO.NET Task Begin" }, select, select.GetType().FullName, "ExecuteScalarAsync",
                        new object[] { CancellationToken.None }, () => select.ExecuteScalarAsync(CancellationToken.None));
                    return "inserted " + inserted + ", count " + task.Result;
                }
            });
        }

        /// <summary>
        /// An entry call wrapping HttpClientHandler.Send ("HttpClient Send Exit"), WebRequest.GetResponseAsync
        /// ("HTTPRequest GetResponseAsync Exit") and a POST whose body is written in the callback of
        /// BeginGetRequestStream ("HTTPRequest BeginGetRequestStream"), to the listener, once the async
        /// correlation's ADD is registered (until then the agent tracks no callback).
        /// </summary>
        internal static object HttpMoreExits()
        {
            AwaitAsyncRegistrations("Asynchronous Operation");
            return Listened("/orders/more", url =>
            {
                var handler = new HttpClientHandler();
                var message = new HttpRequestMessage(HttpMethod.Get, url + "send");
                using (var invoker = new HttpMessageInvoker(handler))
                {
                    Program.Call(new[] { "HttpClient Send Exit" }, handler, "System.Net.Http.HttpClientHandler", "Send",
                        new object[] { message, CancellationToken.None }, () => invoker.SendAsync(message, CancellationToken.None).Result);
                }
                WebRequest request = WebRequest.Create(url + "getresponseasync");
                var task = (Task<WebResponse>)Program.Call(new[] { "HTTPRequest GetResponseAsync Exit" }, request, "System.Net.WebRequest", "GetResponseAsync",
                    new object[0], () => request.GetResponseAsync());
                task.Result.Close();
                // Mono sometimes hands the request stream over at once (CompletedSynchronously), and the agent
                // leaves such a callback untracked, so the POST is sent again until one completes later.
                for (int i = 0; i < 5; i++)
                {
                    var post = (HttpWebRequest)WebRequest.Create(url + "requeststream?id=7");
                    post.Method = "POST";
                    var written = new ManualResetEventSlim();
                    AsyncCallback callback = result =>
                    {
                        using (Stream stream = post.EndGetRequestStream(result))
                        {
                            stream.Write(Encoding.UTF8.GetBytes("item=bolt"), 0, 9);
                        }
                        written.Set();
                    };
                    var pending = (IAsyncResult)Program.Call(new[] { "HTTPRequest BeginGetRequestStream" }, post, "System.Net.HttpWebRequest", "BeginGetRequestStream",
                        new object[] { callback, null }, () => post.BeginGetRequestStream(callback, null));
                    written.Wait(TimeSpan.FromSeconds(10));
                    post.GetResponse().Close();
                    if (!pending.CompletedSynchronously)
                    {
                        break;
                    }
                }
            });
        }

        /// <summary>
        /// An entry call wrapping RedisBase.ExecuteAsync ("Redis StackExchange Async Base") whose
        /// ConnectionMultiplexer.ExecuteAsyncImpl ("Redis StackExchange Exit Async Begin") answers later.
        /// </summary>
        internal static object RedisAsyncGet()
        {
            HostConnectionMultiplexer redis = HostConnectionMultiplexer.Connect(new IPEndPoint(IPAddress.Loopback, 6380));
            return Entry("/stock/cache", () =>
            {
                string[] message = { "GET", "stock:7" };
                var task = (Task<string>)Program.Call(new[] { "Redis StackExchange Async Base" }, new object(), "StackExchange.Redis.RedisBase", "ExecuteAsync",
                    new object[] { message, null, null },
                    () => Program.Call(new[] { "Redis StackExchange Exit Async Begin" }, redis, "StackExchange.Redis.ConnectionMultiplexer", "ExecuteAsyncImpl",
                        new object[] { message, null, null, redis.RawConfig.EndPoints[0] }, () => Task.Run(() =>
                        {
                            Thread.Sleep(100);
                            return "7 in stock";
                        })));
                return task.Result;
            });
        }

        /// <summary>
        /// An entry call wrapping a SOAP call to the listener (which answers no SOAP); answers the error.
        /// </summary>
        internal static object SoapExit()
        {
            return Listened("/orders/soap", url =>
            {
                var service = new HostSoapOrderService { Url = url + "orderservice.asmx" };
                try
                {
                    service.GetOrder(42);
                }
                catch (Exception e)
                {
                    Console.WriteLine("SoapExit error: " + e.GetType().Name);
                }
            });
        }

        /// <summary>
        /// An entry call whose HTTP exit hands its correlation header on, then BizTalk sends ("BizTalk Send"
        /// entries) of a message carrying that header in its context and of one carrying none; answers the
        /// header and what the BizTalk sends' address received.
        /// </summary>
        internal static object BizTalkSends()
        {
            string upstream = (string)Listened("/orders/biztalk", url =>
            {
                var request = (HttpWebRequest)WebRequest.Create(url + "upstream");
                Program.Call(new[] { "HttpWebRequest GetResponse exit" }, request, "System.Net.HttpWebRequest", "GetResponse", new object[0],
                    () => request.GetResponse()).GetType();
            });
            string header = upstream.Substring(upstream.LastIndexOf("ralbevelheader=") + 15).Split(' ')[0];
            var received = new List<string>();
            string url = "http://127.0.0.1:" + FreePort() + "/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                var serving = Task.Run(() => Serve(listener, received));
                new HostBizTalkWcfClient(url + "biztalk/correlated").SendMessage(new HostBizTalkMessage("order-7", header));
                new HostBizTalkWcfClient(url + "biztalk/plain").SendMessage(new HostBizTalkMessage("order-8", null));
                listener.Stop();
                serving.Wait(TimeSpan.FromSeconds(10));
            }
            return header + " " + string.Join("; ", received);
        }

        /// <summary>
        /// An entry call wrapping WCF Data Services SaveChanges ("WCFDS Exit") of two services at the listener.
        /// </summary>
        internal static object WcfDataServiceExit()
        {
            return Listened("/orders/dataservice", url =>
            {
                new HostDataServiceContext(new Uri(url + "shop.svc/")).SaveChanges();
                new HostDataServiceContext(new Uri(url + "billing.svc/")).SaveChanges();
            });
        }

        /// <summary>
        /// An entry call wrapping Grpc.Core unary calls, sync and async ("gRPC Core Exit Sync", "gRPC Core Exit
        /// Async"), and two Grpc.Net.Client calls ("gRPC Async Exit"), to the listener, which records the headers.
        /// </summary>
        internal static object GrpcExits()
        {
            return Listened("/orders/grpc", url =>
            {
                string target = url.Substring("http://".Length).TrimEnd('/');
                new HostGrpcAsyncCall(target, "/shop.Orders/Place", new Metadata { { "tenant", "t1" } }).UnaryCall("order-1");
                new HostGrpcAsyncCall(target, "/shop.Orders/Track", new Metadata()).UnaryCallAsync("order-1").Wait();
                var method = new Method<string, string>(MethodType.Unary, "shop.Stock", "Reserve", Marshallers.StringMarshaller, Marshallers.StringMarshaller);
                new HostGrpcNetCall(new Uri(url), method).RunCall(new HttpRequestMessage(HttpMethod.Post, url + "shop.Stock/Reserve") { Content = new StringContent("bolt") }, null).Wait();
                var charge = new Method<string, string>(MethodType.Unary, "shop.Billing", "Charge", Marshallers.StringMarshaller, Marshallers.StringMarshaller);
                new HostGrpcNetCall(new Uri(url), charge).RunCall(new HttpRequestMessage(HttpMethod.Post, url + "shop.Billing/Charge") { Content = new StringContent("12") }, null).Wait();
            });
        }

        /// <summary>
        /// Two requests to a WCF Data Service over loopback (BasicHttpBinding); answers the replies.
        /// </summary>
        internal static object WcfDataServiceEntry()
        {
            var address = new Uri("http://127.0.0.1:" + FreePort() + "/shop.svc");
            var host = new System.ServiceModel.ServiceHost(typeof(HostDataService), address);
            host.AddServiceEndpoint(typeof(IHostDataService), new System.ServiceModel.BasicHttpBinding(), "");
            host.Open();
            try
            {
                var factory = new System.ServiceModel.ChannelFactory<IHostDataService>(new System.ServiceModel.BasicHttpBinding(), new System.ServiceModel.EndpointAddress(address));
                IHostDataService service = factory.CreateChannel();
                string replies = service.Query("Orders") + ", " + service.Query("Customers");
                factory.Close();
                return replies;
            }
            finally
            {
                host.Close();
            }
        }

        /// <summary>
        /// An entry call wrapping MongoDB insert and find commands on a channel to 127.0.0.1:27017, database
        /// "shop", and a legacy driver's RemoveAll on collection "carts" of database "legacy" and on "lists" of
        /// "wishes" on another server; answers what the find returned and how many were removed.
        /// </summary>
        internal static object MongoCommands()
        {
            var shop = new HostMongoDatabaseNamespace { DatabaseName = "shop" };
            return Entry("/orders/mongo", () =>
            {
                var channel = new HostMongoChannel(new IPEndPoint(IPAddress.Loopback, 27017));
                channel.Command(shop, new BsonDocument { { "insert", "orders" }, { "documents", new BsonArray { new BsonDocument { { "number", 17 }, { "customer", "alice" } } } } });
                BsonDocument found = channel.Command(shop, new BsonDocument { { "find", "orders" }, { "filter", new BsonDocument("customer", "alice") } });
                var carts = new HostLegacyMongoCollection("127.0.0.1", 27017, "legacy", "carts");
                carts.Documents.Add(new BsonDocument("cart", 1));
                var wishes = new HostLegacyMongoCollection("127.0.0.1", 27018, "wishes", "lists");
                return found["cursor"]["firstBatch"].AsBsonArray.Count + " found, " + (carts.RemoveAll() + wishes.RemoveAll()) + " removed";
            });
        }
    }
}
