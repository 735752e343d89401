// Part of the profiler host example (stand-in for the native profiler): the ASP.NET entries other than
// IHttpHandler.ProcessRequest (MVC controllers, IHttpAsyncHandler, Web API controllers) and what refines
// a request's BT, as the rewritten methods run them. Requests are Mono's System.Web, in process; the
// MVC and Web API objects are plain ones shaped like the members the agent reflects on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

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
