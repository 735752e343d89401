// Part of the profiler host example (stand-in for the native profiler): ASP.NET and ASP.NET Core
// requests as the rewritten entry methods run them. ASP.NET is Mono's System.Web, in process; ASP.NET
// Core does not run on net48, so its request is a plain object shaped like the members the agent
// reflects on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace ProfilerHost
{
    internal static partial class Calls
    {
        /// <summary>
        /// Two ASP.NET requests through a System.Web handler, the second answering 500; their BTs
        /// are named from the URL.
        /// </summary>
        internal static object AspNetRequests()
        {
            return AspNetRequest("/shop/cart/checkout", 200) + ", " + AspNetRequest("/shop/orders/view", 500);
        }

        /// <summary>
        /// IHttpHandler.ProcessRequest under the "ASP.NET" interceptor; the status code is set
        /// through HttpResponse.set_StatusCode under the status code interceptor.
        /// </summary>
        private static string AspNetRequest(string path, int status)
        {
            var output = new StringWriter();
            var context = new HttpContext(new HttpRequest("index.html", "http://localhost:8080" + path, "id=7"), new HttpResponse(output));
            RunAspNetHandler(context, new StatusHandler(status));
            return path + " " + context.Response.StatusCode + " " + output;
        }

        /// <summary>
        /// The handler's ProcessRequest under the "ASP.NET" interceptor, with the context as HttpContext.Current.
        /// </summary>
        private static void RunAspNetHandler(HttpContext context, IHttpHandler handler)
        {
            HttpContext.Current = context;
            try
            {
                Program.Call(new[] { "ASP.NET" }, handler, handler.GetType().FullName, "ProcessRequest", new object[] { context }, () =>
                {
                    handler.ProcessRequest(context);
                    return null;
                });
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        private sealed class StatusHandler : IHttpHandler
        {
            private readonly int _status;

            public StatusHandler(int status)
            {
                _status = status;
            }

            public bool IsReusable => false;

            public void ProcessRequest(HttpContext context)
            {
                HttpResponse response = context.Response;
                Program.Call(new[] { "HTTPResponseStatusCodeFromResponse" }, response, "System.Web.HttpResponse", "set_StatusCode", new object[] { _status }, () =>
                {
                    response.StatusCode = _status;
                    return null;
                });
                response.Write(_status == 200 ? "ok" : "failed");
            }
        }

        /// <summary>
        /// An ASP.NET Core request through HostingApplication.ProcessRequestAsync(Context) under the
        /// "ASP.NET Core Hosting Application" interceptor; the BT ends when the returned task does.
        /// That interceptor serves once the controller sets the node property
        /// aspdotnet-core-instrumentation to Http (ControllerStub.exe --node-property).
        /// </summary>
        internal static object AspNetCoreRequest()
        {
            var context = new CoreHttpContext("/api/orders/42", 200);
            var hosting = new HostingContext { HttpContext = context };
            var task = (System.Threading.Tasks.Task)Program.Call(new[] { "ASP.NET Core Hosting Application" }, new object(),
                "Microsoft.AspNetCore.Hosting.HostingApplication", "ProcessRequestAsync", new object[] { hosting },
                () => System.Threading.Tasks.Task.Delay(50));
            task.Wait();
            return context.Request.Path.Value + " " + context.Response.StatusCode;
        }

        // The ASP.NET Core members the agent's reflectors read (IHostingContext, IHttpContext,
        // IHttpRequest, IHttpResponse), on plain objects.
        internal sealed class HostingContext
        {
            public CoreHttpContext HttpContext { get; set; }
        }

        internal sealed class CoreHttpContext
        {
            public CoreHttpContext(string path, int status)
            {
                Request = new CoreHttpRequest(this, path);
                Response = new CoreHttpResponse { StatusCode = status };
            }

            public CoreHttpRequest Request { get; }

            public CoreHttpResponse Response { get; }

            public System.Security.Principal.IPrincipal User { get; } = new System.Security.Principal.GenericPrincipal(new System.Security.Principal.GenericIdentity(""), new string[0]);

            public IDictionary<object, object> Items { get; } = new Dictionary<object, object>();
        }

        internal sealed class PathValue
        {
            public string Value { get; set; }

            public override string ToString() => Value;
        }

        internal sealed class HostValue
        {
            public string Host { get; set; }

            public int? Port { get; set; }

            public string Value => Port == null ? Host : Host + ":" + Port;
        }

        internal sealed class CoreHttpRequest
        {
            public CoreHttpRequest(CoreHttpContext context, string path)
            {
                HttpContext = context;
                Path = new PathValue { Value = path };
            }

            public CoreHttpContext HttpContext { get; }

            public string Method => "GET";

            public string Scheme => "http";

            public bool IsHttps => false;

            public HostValue Host { get; } = new HostValue { Host = "localhost", Port = 5000 };

            public PathValue Path { get; }

            public PathValue PathBase { get; } = new PathValue { Value = "" };

            public PathValue QueryString { get; } = new PathValue { Value = "" };

            public IEnumerable Headers { get; } = new Dictionary<string, string[]>();

            public IEnumerable<KeyValuePair<string, string>> Cookies { get; } = new Dictionary<string, string>();

            public IEnumerable Query { get; } = new Dictionary<string, string[]>();

            public bool HasFormContentType => false;

            public IEnumerable Form => null;

            public long? ContentLength => null;

            public string ContentType => null;

            public IDictionary<string, object> RouteValues { get; } = new Dictionary<string, object>();
        }

        internal sealed class CoreHttpResponse
        {
            public IEnumerable Headers { get; } = new Dictionary<string, string[]>();

            public object Cookies => null;

            public Stream Body { get; } = new MemoryStream();

            public int StatusCode { get; set; }

            public string ContentType { get; set; } = "application/json";
        }
    }
}
