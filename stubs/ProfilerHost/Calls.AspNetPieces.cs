// Part of the profiler host example (stand-in for the native profiler): the ASP.NET entries other than
// IHttpHandler.ProcessRequest (MVC controllers, IHttpAsyncHandler, Web API controllers) and what refines
// a request's BT, as the rewritten methods run them. Requests are Mono's System.Web, in process; the
// MVC, Web API and ASP.NET Core objects are plain ones shaped like the members the agent reflects on;
// the ASP.NET Core feature collection and the request services feature are the real ones.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Microsoft.AspNetCore.Http.Features;

namespace ProfilerHost
{
    internal static partial class Calls
    {
        /// <summary>
        /// An MVC controller's Execute(RequestContext) under "ASP.NET MVC Controller Execute".
        /// </summary>
        internal static object MvcControllerExecute()
        {
            var output = new StringWriter();
            var context = new HttpContext(new HttpRequest("", "http://localhost:8080/catalog/items/list", ""), new HttpResponse(output));
            var controller = new Controller();
            HttpContext.Current = context;
            try
            {
                Program.Call(new[] { "ASP.NET MVC Controller Execute" }, controller, "ProfilerHost.Calls+Controller", "Execute",
                    new object[] { new RequestContext(context) }, () =>
                    {
                        context.Response.Write("items");
                        return null;
                    });
            }
            finally
            {
                HttpContext.Current = null;
            }
            return context.Request.Path + " " + output;
        }

        /// <summary>
        /// An asynchronous MVC controller: BeginExecute under "ASP.NET MVC Controller Begin" on this
        /// thread, EndExecute under "ASP.NET MVC Controller End" from the completion callback on a
        /// pool thread, where it throws NotSupportedException.
        /// </summary>
        internal static object MvcControllerBeginEnd()
        {
            var context = new HttpContext(new HttpRequest("", "http://localhost:8080/catalog/async/search", ""), new HttpResponse(new StringWriter()));
            return RunBeginEnd(new[] { "ASP.NET MVC Controller Begin" }, new[] { "ASP.NET MVC Controller End" }, "BeginExecute", "EndExecute",
                new RequestContext(context), new NotSupportedException("controller failed"));
        }

        /// <summary>
        /// An IHttpAsyncHandler: BeginProcessRequest(HttpContext, callback, extraData) under "ASP.NET
        /// IHttpAsyncHandler Begin", EndProcessRequest under "ASP.NET IHttpAsyncHandler End" from the
        /// completion callback on a pool thread, where it throws InvalidDataException.
        /// </summary>
        internal static object AsyncHandlerBeginEnd()
        {
            var context = new HttpContext(new HttpRequest("", "http://localhost:8080/reports/async/build", ""), new HttpResponse(new StringWriter()));
            return RunBeginEnd(new[] { "ASP.NET IHttpAsyncHandler Begin" }, new[] { "ASP.NET IHttpAsyncHandler End" }, "BeginProcessRequest", "EndProcessRequest",
                context, new InvalidDataException("report failed"));
        }

        /// <summary>
        /// The begin method returns at once; its work completes 100 ms later on a pool thread, whose
        /// callback runs the end method (throwing endFailure) as ASP.NET does.
        /// </summary>
        private static string RunBeginEnd(string[] beginNames, string[] endNames, string beginMethod, string endMethod, object first, Exception endFailure)
        {
            var controller = new Controller();
            var ended = new TaskCompletionSource<string>();
            AsyncCallback callback = result =>
            {
                try
                {
                    Program.Call(endNames, controller, "ProfilerHost.Calls+Controller", endMethod, new object[] { result }, () => throw endFailure);
                }
                catch (Exception e)
                {
                    ended.SetResult(endMethod + " on thread " + Thread.CurrentThread.ManagedThreadId + " threw " + e.GetType().Name);
                }
            };
            var work = new TaskCompletionSource<object>();
            Program.Call(beginNames, controller, "ProfilerHost.Calls+Controller", beginMethod, new[] { first, callback, null }, () =>
            {
                Task.Delay(100).ContinueWith(t => work.SetResult(null));
                work.Task.ContinueWith(t => callback(t));
                return work.Task;
            });
            string begun = beginMethod + " on thread " + Thread.CurrentThread.ManagedThreadId + ", ";
            return begun + ended.Task.Result;
        }

        /// <summary>
        /// A Web API controller's ExecuteAsync(HttpControllerContext, CancellationToken) under
        /// "ASP.NET ApiController ExecuteAsync", hosted in System.Web through OWIN. The BT ends with
        /// the call: following the returned task needs the field the profiler adds to Task.
        /// </summary>
        internal static object ApiControllerExecuteAsync()
        {
            var context = new HttpContext(new HttpRequest("", "http://localhost:8080/api/stock/levels", ""), new HttpResponse(new StringWriter()));
            var controllerContext = new HttpControllerContext(context);
            var task = (Task)Program.Call(new[] { "ASP.NET ApiController ExecuteAsync" }, new Controller(), "ProfilerHost.Calls+Controller", "ExecuteAsync",
                new object[] { controllerContext, CancellationToken.None }, () => Task.FromResult("levels"));
            return context.Request.Path + " " + task.Status;
        }

        /// <summary>
        /// Three ASP.NET Core 1.x requests through RequestServicesContainerMiddleware.Invoke(HttpContext)
        /// ("ASP.NET Core RequestServicesContainerMiddleWare Invoke"), each running UsePathBaseMiddleware
        /// and RouterMiddleware (their "Capture" interceptors). The first is no BT: it finds no router
        /// for MVC naming yet. The second sets the request services feature on the feature collection
        /// ("ASP.NET Core HttpContext Set Feature"), which starts its BT; the third has its request
        /// services already, so the middleware starts the BT, and Kestrel's HttpProtocol sets status
        /// 503 ("HTTPResponseStatusCodeFromPath").
        /// </summary>
        internal static object AspNetCoreMiddlewareRequests()
        {
            return CoreMiddlewareRequest("/core/first/request", true, 200) + ", " + CoreMiddlewareRequest("/core/orders/list", false, 200)
                + ", " + CoreMiddlewareRequest("/core/stock/count", true, 503);
        }

        private static string CoreMiddlewareRequest(string path, bool servicesSet, int status)
        {
            var inner = new CoreHttpContext(path, 200);
            var features = new FeatureCollection();
            var context = new Microsoft.AspNetCore.Http.HttpContext(inner, features);
            var services = new ServiceProvidersFeature();
            if (servicesSet)
            {
                features.Set<IServiceProvidersFeature>(services);
            }
            var protocol = new HttpProtocol(inner);
            var task = (Task)Program.Call(new[] { "ASP.NET Core RequestServicesContainerMiddleWare Invoke" }, new Middleware(),
                "Microsoft.AspNetCore.Hosting.Internal.RequestServicesContainerMiddleware", "Invoke", new object[] { context }, () =>
                {
                    if (!servicesSet)
                    {
                        Program.Call(new[] { "ASP.NET Core HttpContext Set Feature" }, features, "Microsoft.AspNetCore.Http.Features.FeatureCollection", "Set",
                            new object[] { services }, () =>
                            {
                                features.Set<IServiceProvidersFeature>(services);
                                return null;
                            });
                    }
                    return Program.Call(new[] { "ASP.NET Core UsePathBaseMiddleware Capture" }, new Middleware(),
                        "Microsoft.AspNetCore.Builder.Extensions.UsePathBaseMiddleware", "Invoke", new object[] { context }, () =>
                            Program.Call(new[] { "ASP.NET Core RouterMiddleware Capture" }, new Middleware(),
                                "Microsoft.AspNetCore.Builder.RouterMiddleware", "Invoke", new object[] { context }, () =>
                                {
                                    Program.Call(new[] { "HTTPResponseStatusCodeFromPath" }, protocol,
                                        "Microsoft.AspNetCore.Server.Kestrel.Core.Internal.Http.HttpProtocol", "set_StatusCode", new object[] { status }, () =>
                                        {
                                            protocol.StatusCode = status;
                                            return null;
                                        });
                                    return Task.CompletedTask;
                                }));
                });
            task.Wait();
            return path + " " + inner.Response.StatusCode;
        }

        private sealed class Middleware
        {
        }

        private sealed class ServiceProvidersFeature : IServiceProvidersFeature
        {
            public IServiceProvider RequestServices { get; set; } = new System.ComponentModel.Design.ServiceContainer();
        }

        // Kestrel's HttpProtocol: the request path and the response status code.
        private sealed class HttpProtocol
        {
            private readonly CoreHttpContext _context;

            public HttpProtocol(CoreHttpContext context)
            {
                _context = context;
            }

            public string Path => _context.Request.Path.Value;

            public int StatusCode
            {
                set { _context.Response.StatusCode = value; }
            }
        }

        /// <summary>
        /// The page /store/home/index, whose BT the controller enabled for EUM: the page's head renders
        /// its children under "EUMHead", and HttpRuntime.FinishRequestNotification runs under
        /// "EUMFooter" after the request's BT. Returns the response as sent.
        /// </summary>
        internal static object EumHeadFooterPage()
        {
            var output = new StringWriter();
            var context = new HttpContext(new HttpRequest("index.aspx", "http://localhost:8080/store/home/index", ""), new HttpResponse(output));
            context.Response.ContentType = "text/html";
            RunAspNetHandler(context, new HeadPageHandler());
            HttpContext.Current = context;
            try
            {
                Program.Call(new[] { "EUMFooter" }, null, "System.Web.HttpRuntime", "FinishRequestNotification", new object[] { null, context, null }, () => null);
            }
            finally
            {
                HttpContext.Current = null;
            }
            return output.ToString();
        }

        private sealed class HeadPageHandler : IHttpHandler
        {
            public bool IsReusable => false;

            public void ProcessRequest(HttpContext context)
            {
                var writer = new HtmlTextWriter(context.Response.Output);
                writer.Write("<html><head>");
                Program.Call(new[] { "EUMHead" }, new HtmlHead(), "System.Web.UI.HtmlControls.HtmlHead", "RenderChildren", new object[] { writer }, () =>
                {
                    writer.Write("<title>Home</title>");
                    return null;
                });
                writer.Write("</head><body><p>welcome</p></body></html>");
                writer.Flush();
            }
        }

        /// <summary>
        /// An ASP.NET request whose handler redirects to /errors/oops.aspx (HttpResponse.set_RedirectLocation
        /// under "HTTPResponseRedirectLocation"), a page the controller names as an error page.
        /// </summary>
        internal static object RedirectToErrorPage()
        {
            var context = new HttpContext(new HttpRequest("", "http://localhost:8080/checkout/pay/card", ""), new HttpResponse(new StringWriter()));
            RunAspNetHandler(context, new RedirectHandler("/errors/oops.aspx"));
            return context.Request.Path + " " + context.Response.StatusCode + " " + context.Response.RedirectLocation;
        }

        private sealed class RedirectHandler : IHttpHandler
        {
            private readonly string _location;

            public RedirectHandler(string location)
            {
                _location = location;
            }

            public bool IsReusable => false;

            public void ProcessRequest(HttpContext context)
            {
                HttpResponse response = context.Response;
                response.StatusCode = 302;
                Program.Call(new[] { "HTTPResponseRedirectLocation" }, response, "System.Web.HttpResponse", "set_RedirectLocation", new object[] { _location }, () =>
                {
                    response.RedirectLocation = _location;
                    return null;
                });
            }
        }

        /// <summary>
        /// A request's HttpContext moved to a pool thread and back (HttpContext.set_CurrentThread under
        /// "HttpContextCurrentThread"); returns the switches the agent counted in the context's items.
        /// </summary>
        internal static object HttpContextThreadSwitches()
        {
            var context = new HttpContext(new HttpRequest("", "http://localhost:8080/work/moves", ""), new HttpResponse(new StringWriter()));
            Action<Thread> setThread = thread => Program.Call(new[] { "HttpContextCurrentThread" }, context, "System.Web.HttpContext", "set_CurrentThread",
                new object[] { thread }, () => null);
            setThread(Thread.CurrentThread);
            Task.Run(() => setThread(Thread.CurrentThread)).Wait();
            setThread(Thread.CurrentThread);
            object tracked = context.Items["AlviRel_execution_context"];
            return "switches " + tracked?.GetType().GetProperty("ContextSwitches")?.GetValue(tracked);
        }

        private sealed class Controller
        {
        }

        // System.Web.Routing.RequestContext: its HttpContext, an HttpContextBase wrapping the
        // HttpContext in its "_context" field.
        private sealed class RequestContext
        {
            public RequestContext(HttpContext context)
            {
                HttpContext = new ContextWrapper(context);
            }

            public object HttpContext { get; }
        }

        private sealed class ContextWrapper
        {
            private readonly HttpContext _context;

            public ContextWrapper(HttpContext context)
            {
                _context = context;
            }
        }

        // System.Web.Http.Controllers.HttpControllerContext: Request.Properties["MS_OwinContext"]
        // .Environment["System.Web.HttpContextBase"].
        private sealed class HttpControllerContext
        {
            public HttpControllerContext(HttpContext context)
            {
                var owin = new OwinContext();
                owin.Environment["System.Web.HttpContextBase"] = new ContextWrapper(context);
                Request = new RequestMessage();
                Request.Properties["MS_OwinContext"] = owin;
            }

            public RequestMessage Request { get; }
        }

        private sealed class RequestMessage
        {
            public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        }

        private sealed class OwinContext
        {
            public IDictionary<string, object> Environment { get; } = new Dictionary<string, object>();
        }
    }
}

namespace Microsoft.AspNetCore.Http
{
    using System.Collections.Generic;
    using System.Security.Principal;
    using Microsoft.AspNetCore.Http.Features;
    using ProfilerHost;

    /// <summary>
    /// The ASP.NET Core HttpContext as the agent matches it (by this full name): the request,
    /// response, user and items of a host request shape, and a real feature collection.
    /// </summary>
    internal sealed class HttpContext
    {
        private readonly Calls.CoreHttpContext _context;

        public HttpContext(Calls.CoreHttpContext context, IFeatureCollection features)
        {
            _context = context;
            Features = features;
        }

        public IFeatureCollection Features { get; }

        public Calls.CoreHttpRequest Request => _context.Request;

        public Calls.CoreHttpResponse Response => _context.Response;

        public IPrincipal User => _context.User;

        public IDictionary<object, object> Items => _context.Items;
    }
}
