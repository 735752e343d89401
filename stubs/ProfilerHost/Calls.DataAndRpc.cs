// Part of the profiler host example (stand-in for the native profiler): asynchronous ADO.NET, HTTP and Redis
// exits, SOAP, BizTalk, WCF Data Services and gRPC calls inside entries. The framework's own classes do the
// work where Mono has them (Mono.Data.Sqlite, HttpWebRequest, HttpClientHandler, SoapHttpClientProtocol); the
// other clients are plain objects shaped like the members the interceptors reflect on.
using System;
using System.Data.Common;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Services.Protocols;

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
        /// BeginGetRequestStream ("HTTPRequest BeginGetRequestStream"), to the listener.
        /// </summary>
        internal static object HttpMoreExits()
        {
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
                Program.Call(new[] { "HTTPRequest BeginGetRequestStream" }, post, "System.Net.HttpWebRequest", "BeginGetRequestStream",
                    new object[] { callback, null }, () => post.BeginGetRequestStream(callback, null));
                written.Wait(TimeSpan.FromSeconds(10));
                post.GetResponse().Close();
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
    }
}
