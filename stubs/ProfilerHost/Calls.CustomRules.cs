// Part of the profiler host example (stand-in for the native profiler): the application's own methods
// that the controller's rules name (a custom POCO entry point, a service endpoint), under the interceptor
// the rule appliers give them, and error messages logged through NLog's Logger.Log and Logger.Error and
// Serilog's sink (SafeAggregateSink.Emit) inside an ASP.NET request, under the interceptors the agent's
// instrumentors put on those methods.
using System;
using System.Collections.Generic;
using System.Linq;
using Serilog.Core;
using Serilog.Events;
using Serilog.Parsing;

namespace ProfilerHost
{
    internal static partial class Calls
    {
        /// <summary>
        /// The application's own batch job, a custom POCO entry point when the controller names it.
        /// </summary>
        internal sealed class OrderImporter
        {
            public int Import(int orders)
            {
                return orders;
            }

            public int Reconcile(int orders)
            {
                return orders;
            }

            public int Weigh(int parcels)
            {
                return parcels * 3;
            }

            public string Quote(string customer)
            {
                return "quote for " + customer;
            }
        }

        /// <summary>
        /// OrderImporter.Import, under the POCO interceptor the POCO rule applier gives it.
        /// </summary>
        internal static object PocoEntry()
        {
            var importer = new OrderImporter();
            return Program.Call(new[] { "POCO" }, importer, typeof(OrderImporter).FullName, "Import", new object[] { 5 }, () => importer.Import(5)) + " orders imported";
        }

        /// <summary>
        /// OrderImporter.Reconcile, a POCO entry point and a service endpoint, under the SEP
        /// interceptor the POCO rule applier gives a method that is both.
        /// </summary>
        internal static object ServiceEndpoint()
        {
            var importer = new OrderImporter();
            return Program.Call(new[] { "SEP" }, importer, typeof(OrderImporter).FullName, "Reconcile", new object[] { 2 }, () => importer.Reconcile(2)) + " orders reconciled";
        }

        /// <summary>
        /// OrderImporter.Weigh twice (12 and 30 parcels), under the Info Point interceptor the
        /// information point rule applier gives it.
        /// </summary>
        internal static object InfoPoint()
        {
            var importer = new OrderImporter();
            int weight = 0;
            foreach (int parcels in new[] { 12, 30 })
            {
                weight += (int)Program.Call(new[] { "Info Point" }, importer, typeof(OrderImporter).FullName, "Weigh", new object[] { parcels }, () => importer.Weigh(parcels));
            }
            return weight + " kg weighed";
        }

        /// <summary>
        /// OrderImporter.Quote, a POCO entry point whose first parameter a data gatherer collects,
        /// under the POCO and POCO Data Gatherer interceptors the two rule appliers give it.
        /// </summary>
        internal static object GatheredQuote()
        {
            var importer = new OrderImporter();
            return Program.Call(new[] { "POCO", "POCO Data Gatherer" }, importer, typeof(OrderImporter).FullName, "Quote", new object[] { "ACME Ltd" }, () => importer.Quote("ACME Ltd"));
        }

        /// <summary>
        /// One ASP.NET request that logs a fatal message (NLog's Log), an error message (NLog's Error)
        /// and an error with an exception (Serilog).
        /// </summary>
        internal static object LoggerMessages()
        {
            return ErrorRequest("/logs/errors", () =>
            {
                Program.Call(new[] { "NLog Log" }, NLogLogger, "NLog.Logger", "Log", new object[] { NLog.LogLevel.Fatal, "NLog Log: stock of item {0} is gone", new object[] { 7 } }, () =>
                {
                    NLogLogger.Log(NLog.LogLevel.Fatal, "NLog Log: stock of item {0} is gone", 7);
                    return null;
                });
                Program.Call(new[] { "NLog Message" }, NLogLogger, "NLog.Logger", "Error", new object[] { "NLog Message: refund {0} of {1} refused", 3, 9 }, () =>
                {
                    NLogLogger.Error("NLog Message: refund {0} of {1} refused", 3, 9);
                    return null;
                });
                Type sinkType = typeof(Logger).Assembly.GetType("Serilog.Core.Sinks.SafeAggregateSink");
                object sink = Activator.CreateInstance(sinkType, new object[] { Enumerable.Empty<ILogEventSink>() });
                var logEvent = new LogEvent(DateTimeOffset.Now, LogEventLevel.Error, new KeyNotFoundException("Serilog: no parcel 12"),
                    new MessageTemplateParser().Parse("Serilog: parcel {Parcel} lost"), new[] { new LogEventProperty("Parcel", new ScalarValue(12)) });
                Program.Call(new[] { "Serilog.Logger.Dispatch" }, sink, sinkType.FullName, "Emit", new object[] { logEvent }, () =>
                {
                    ((ILogEventSink)sink).Emit(logEvent);
                    return null;
                });
            });
        }
    }
}
