// Part of the profiler host example (stand-in for the native profiler): errors inside a BT, logged
// through System.Diagnostics.Trace, EventLog, log4net, NLog and a custom logger (AuditLog.Failure, when the
// controller names it), and an exception thrown out of the request, each under the interceptor the agent's
// instrumentors put on those methods.
using System;
using System.Diagnostics;
using System.IO;
using System.Web;

namespace ProfilerHost
{
    internal static partial class Calls
    {
        private static readonly NLog.Logger NLogLogger = NLog.LogManager.GetLogger("ProfilerHost.Orders");
        private static readonly log4net.ILog Log4NetLogger = log4net.LogManager.GetLogger(typeof(Calls));

        /// <summary>
        /// Trace reads its settings once; read here, before a request makes Mono's System.Web the
        /// configuration system, which fails outside a web host.
        /// </summary>
        static Calls()
        {
            _ = Trace.Listeners;
        }

        /// <summary>
        /// One ASP.NET request that logs three errors, and one that throws.
        /// </summary>
        internal static object ErrorRequests()
        {
            string thrown;
            try
            {
                ErrorRequest("/errors/thrown", () => throw new InvalidOperationException("Order 42 could not be saved"));
                thrown = "no exception";
            }
            catch (InvalidOperationException e)
            {
                thrown = e.Message;
            }
            return ErrorRequest("/errors/logged", LogErrors) + ", " + thrown;
        }

        private static void LogErrors()
        {
            Program.Call(new[] { "Trace Error" }, null, "System.Diagnostics.Trace", "TraceError", new object[] { "Trace: payment declined for order {0}", new object[] { 42 } }, () =>
            {
                Trace.TraceError("Trace: payment declined for order {0}", 42);
                return null;
            });

            var eventLog = new EventLog("Application") { Source = "ProfilerHost" };
            object[] entry = { "EventLog: inventory service unreachable", EventLogEntryType.Error, 7, (short)0, null };
            Program.Call(new[] { "EventLog Error" }, eventLog, "System.Diagnostics.EventLog", "WriteEntry", entry, () =>
            {
                try
                {
                    eventLog.WriteEntry((string)entry[0], EventLogEntryType.Error, 7, 0, null);
                }
                catch (Exception e)
                {
                    Console.WriteLine("EventLog.WriteEntry: " + e.Message);
                }
                return null;
            });

            Program.Call(new[] { "log4net message" }, Log4NetLogger, Log4NetLogger.GetType().FullName, "ErrorFormat", new object[] { "log4net: invoice {0} not sent", 42 }, () =>
            {
                Log4NetLogger.ErrorFormat("log4net: invoice {0} not sent", 42);
                return null;
            });
            var argument = new ArgumentException("log4net: bad discount code");
            Program.Call(new[] { "log4net exception" }, Log4NetLogger, Log4NetLogger.GetType().FullName, "Error", new object[] { "Discount for order 42 failed", argument }, () =>
            {
                Log4NetLogger.Error("Discount for order 42 failed", argument);
                return null;
            });

            var exception = new TimeoutException("NLog: shipping quote timed out");
            Program.Call(new[] { "NLog Exception" }, NLogLogger, "NLog.Logger", "Error", new object[] { exception, "Quote for order 42 failed" }, () =>
            {
                NLogLogger.Error(exception, "Quote for order 42 failed");
                return null;
            });

            var format = new FormatException("AuditLog: order 42 has no customer");
            foreach (object[] failure in new[] { new object[] { format, "Audit of order 42 failed" }, new object[] { null, "Audit of order 43 skipped" } })
            {
                Program.Call(new[] { "Custom Logger Error" }, null, typeof(AuditLog).FullName, "Failure", failure, () =>
                {
                    AuditLog.Failure((Exception)failure[0], (string)failure[1]);
                    return null;
                });
            }
        }

        /// <summary>
        /// The application's own logger.
        /// </summary>
        internal static class AuditLog
        {
            public static void Failure(Exception exception, string message)
            {
                Console.WriteLine("AuditLog: " + message + (exception == null ? "" : ": " + exception.Message));
            }
        }

        private static string ErrorRequest(string path, Action work)
        {
            var output = new StringWriter();
            var context = new HttpContext(new HttpRequest("index.html", "http://localhost:8080" + path, ""), new HttpResponse(output));
            RunAspNetHandler(context, new WorkHandler(work));
            return path + " " + context.Response.StatusCode;
        }

        private sealed class WorkHandler : IHttpHandler
        {
            private readonly Action _work;

            public WorkHandler(Action work)
            {
                _work = work;
            }

            public bool IsReusable => false;

            public void ProcessRequest(HttpContext context)
            {
                _work();
                context.Response.Write("done");
            }
        }
    }
}
