// Part of the profiler host example (stand-in for the native profiler): HTTP exit calls inside an ASP.NET
// request, to a local HTTP listener that records the agent's headers on what it receives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;

namespace ProfilerHost
{
    internal static partial class Calls
    {
        private static readonly string[] AgentHeaders = { "ralbevelheader", "traceparent" };

        /// <summary>
        /// An entry call wrapping an HttpWebRequest.GetResponse, an HttpWebRequest.BeginGetResponse and
        /// EndGetResponse, and an HttpClientHandler.SendAsync to the listener.
        /// </summary>
        internal static object HttpExits()
        {
            return Listened("/orders/checkout", url =>
            {
                HttpGet(url + "webrequest");
                BeginGet(url + "beginget", null);
                var handler = new HttpClientHandler();
                var message = new HttpRequestMessage(HttpMethod.Get, url + "httpclient");
                using (var invoker = new HttpMessageInvoker(handler))
                {
                    var task = (Task<HttpResponseMessage>)Program.Call(new[] { "HttpClient SendAsync Begin Exit" }, handler,
                        "System.Net.Http.HttpClientHandler", "SendAsync", new object[] { message, CancellationToken.None },
                        () => invoker.SendAsync(message, CancellationToken.None));
                    task.Wait();
                }
            });
        }

        /// <summary>
        /// As a proxy forwards: an entry call wrapping a BeginGetResponse of a request that already carries
        /// the upstream correlation header (sent as it is, with no exit call), then of one that does not.
        /// </summary>
        internal static object HttpForwarded()
        {
            return Listened("/orders/forward", url =>
            {
                BeginGet(url + "forwarded", "upstream");
                BeginGet(url + "plain", null);
            });
        }

        /// <summary>
        /// Runs the requests to a listener on a free port inside an entry call for path; answers the
        /// listener's address and what arrived there, per path, with the agent's headers.
        /// </summary>
        private static object Listened(string path, Action<string> requests)
        {
            var received = new List<string>();
            string address = "127.0.0.1:" + FreePort();
            using (var listener = new HttpListener())
            {
                string url = "http://" + address + "/";
                listener.Prefixes.Add(url);
                listener.Start();
                var serving = Task.Run(() => Serve(listener, received));
                Entry(path, () =>
                {
                    requests(url);
                    return null;
                });
                listener.Stop();
                serving.Wait(TimeSpan.FromSeconds(10));
            }
            lock (received)
            {
                return address + ": " + string.Join("; ", received);
            }
        }

        /// <summary>
        /// HttpWebRequest.BeginGetResponse and EndGetResponse, with the correlation header set beforehand
        /// unless null.
        /// </summary>
        private static void BeginGet(string url, string correlationHeader)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            if (correlationHeader != null)
            {
                request.Headers[AgentHeaders[0]] = correlationHeader;
            }
            var pending = (IAsyncResult)Program.Call(new[] { "HTTPRequest Begin Exit" }, request, "System.Net.HttpWebRequest", "BeginGetResponse",
                new object[] { null, null }, () => request.BeginGetResponse(null, null));
            using (var response = (WebResponse)Program.Call(new[] { "HTTPRequest Async End Exit" }, request, "System.Net.HttpWebRequest", "EndGetResponse",
                new object[] { pending }, () => request.EndGetResponse(pending)))
            {
                new StreamReader(response.GetResponseStream()).ReadToEnd();
            }
        }

        /// <summary>
        /// An ASP.NET request for path (IHttpHandler.ProcessRequest under the "ASP.NET" interceptor), running
        /// body inside: the entry point that is discovered without configuration (POCO entries need a
        /// custom match rule from the controller). The request runs again once the controller has
        /// registered its BT (up to 60 s), as snapshots are taken of registered BTs only; answers the
        /// last run's result.
        /// </summary>
        private static object Entry(string path, Func<object> body)
        {
            object result = Request(path, body);
            var registry = TransactionMonitoringService.getTransactionMonitor().getTransactionRegistry();
            for (int i = 0; i < 300 && registry.findTransactionIDIfExists(path, "ASP_DOTNET") == null; i++)
            {
                Thread.Sleep(200);
            }
            return registry.findTransactionIDIfExists(path, "ASP_DOTNET") == null ? result : Request(path, body);
        }

        private static object Request(string path, Func<object> body)
        {
            var context = new HttpContext(new HttpRequest("", "http://localhost" + path, ""), new HttpResponse(TextWriter.Null));
            return Program.Call(new[] { "ASP.NET" }, new object(), "ProfilerHost.OrdersHandler", "ProcessRequest", new object[] { context }, body);
        }

        /// <summary>
        /// Answers "ok" to each request until the listener stops.
        /// </summary>
        private static void Serve(HttpListener listener, List<string> received)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                var line = context.Request.Url.AbsolutePath;
                foreach (string header in AgentHeaders)
                {
                    line += $" {header}={context.Request.Headers[header]}";
                }
                lock (received)
                {
                    received.Add(line);
                }
                byte[] answer = { (byte)'o', (byte)'k' };
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
