// Part of the profiler host example (stand-in for the native profiler): calls that reach the agent's
// services: the public transaction API, and log lines written through log4net, NLog and Serilog while a
// business transaction runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using com.alvirel.apm.appagent.api;
using com.alvirel.ee.agent.appagent.services.transactionmonitor;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using Serilog.Parsing;

namespace ProfilerHost
{
    internal static partial class Calls
    {
        /// <summary>
        /// An application's own business transaction through the agent's public API: begin a
        /// transaction on this thread, one external call within it, end both.
        /// </summary>
        internal static object ApiTransaction()
        {
            ITransactionDemarcator api = TransactionMonitoringService.getTransactionDelegate();
            if (api == null)
            {
                return "no transaction API (transaction monitor not started)";
            }
            string guid = api.beginOriginatingTransactionAndAddCurrentThread("Checkout API", null);
            string exit = api.beginExternalCall("inventory.local:9000", "Inventory", true);
            Thread.Sleep(30);
            api.endExternalCall(false, null);
            bool ended = api.endOriginatingTransactionAndRemoveCurrentThread();
            return $"transaction {guid}, exit call {exit}, ended {ended}";
        }

        /// <summary>
        /// The API transaction every 5 s for 75 s: analytics is turned on for a registered business
        /// transaction by the configuration poll (every 60 s), so the later ones reach the analytics
        /// sink.
        /// </summary>
        internal static object AnalyticsTransactions()
        {
            var results = new List<object>();
            for (int i = 0; i < 15; i++)
            {
                results.Add(ApiTransaction());
                Thread.Sleep(5000);
            }
            return results.Count + " transactions, the last: " + results.Last();
        }

        /// <summary>
        /// Log context seen by log4net, NLog and Serilog inside a business transaction begun
        /// through the public API, and the node's names in their global contexts (log metadata
        /// enrichment on: alvirel_enable_log_metadata_enrichment=true); Serilog's event goes
        /// through the interceptor of Logger.Dispatch.
        /// </summary>
        internal static object LogMetadata()
        {
            var sink = new CapturingSink();
            Logger logger = new LoggerConfiguration().WriteTo.Sink(sink).CreateLogger();
            NLog.MappedDiagnosticsContext.Clear();
            log4net.MDC.Clear();

            ITransactionDemarcator api = TransactionMonitoringService.getTransactionDelegate();
            if (api == null)
            {
                return "no transaction API (transaction monitor not started)";
            }
            // The application, tier and node go into the global contexts once the node has registered.
            for (int i = 0; i < 50 && !NLog.GlobalDiagnosticsContext.Contains("torlelin_node_id"); i++)
            {
                Thread.Sleep(200);
            }
            string global = string.Join(",", NLog.GlobalDiagnosticsContext.GetNames().Select(n => n + "=" + NLog.GlobalDiagnosticsContext.Get(n)))
                + " log4net node " + log4net.GlobalContext.Properties["torlelin_node_id"];
            api.beginOriginatingTransactionAndAddCurrentThread("Log API", null);
            string nlog = string.Join(",", NLog.MappedDiagnosticsContext.GetNames().Select(n => n + "=" + NLog.MappedDiagnosticsContext.Get(n)));
            string log4Net = "torlelin_request_guid=" + log4net.MDC.Get("torlelin_request_guid") + ",torlelin_bt_id=" + log4net.MDC.Get("torlelin_bt_id");
            var logEvent = new LogEvent(DateTimeOffset.Now, LogEventLevel.Information, null,
                new MessageTemplateParser().Parse("order placed"), new LogEventProperty[0]);
            Program.Call(new[] { "Serilog.Logger.Dispatch" }, logger, "Serilog.Core.Logger", "Dispatch", new object[] { logEvent }, () =>
            {
                logger.Write(logEvent);
                return null;
            });
            string serilog = string.Join(",", sink.Events.SelectMany(e => e.Properties).Select(p => p.Key + "=" + p.Value));
            api.endOriginatingTransactionAndRemoveCurrentThread();
            int after = NLog.MappedDiagnosticsContext.GetNames().Count;
            // The BT id joins once the controller has registered the BT: the transaction again, up to 20 s.
            object btId = null;
            for (int i = 0; i < 20 && btId == null; i++)
            {
                Thread.Sleep(1000);
                api.beginOriginatingTransactionAndAddCurrentThread("Log API", null);
                btId = log4net.MDC.Get("torlelin_bt_id");
                api.endOriginatingTransactionAndRemoveCurrentThread();
            }
            return $"global [{global}]; in the transaction NLog [{nlog}] log4net [{log4Net}] Serilog [{serilog}]; after it NLog holds {after}; once the BT is registered torlelin_bt_id={btId}";
        }

        private sealed class CapturingSink : ILogEventSink
        {
            public readonly List<LogEvent> Events = new List<LogEvent>();

            public void Emit(LogEvent logEvent)
            {
                Events.Add(logEvent);
            }
        }
    }
}
