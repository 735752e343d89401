/*
 * Captures call-graph snapshots at exit points and sends them to one of two consumers.
 * reportTransientStackTraceIfEnabled serves a transient discovery session: it builds a graph only
 * while the handler reports an active session with its limit not reached, tags the graph, and
 * hands it to the handler. reportTransientStackTraceIfFEPEnabled serves entry-point finding: a
 * per-thread flag stops a thread from reporting again until clearFlagThreadLocal drops that flag.
 * Both paths tag the graph with a sample timestamp and a random GUID.
 * AFTEPConstructorArgs_Factory, which follows, assembles AFTEPConstructorArgs from six providers.
 */
using System.Collections.Generic;
using System.Threading;

using AlviRel.Log;

using com.alvirel.ee.agent.appagent.services.snapshot.callstack;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.btdiscoveryhandler;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.federation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.correlation;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common.exitcall;
using com.alvirel.ee.controller.api.dto.transactionmonitor;
using com.alvirel.ee.agent.appagent.services.findentrypoint;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.http.correlation;

using com.alvirel.ee.agent.util;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.uuid;
using com.alvirel.ee.util.stringop;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.agent.appagent.services.agentdiagnostics.safety;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public class UninstrumentedCodeUtils
    {
        /// <summary>
        /// Trace and debug messages from both reporting paths go through this single static logger.
        /// </summary>
        private static readonly ILogger logger = new LazyLogger("com.alvirel.transientevent.bt.UninstrumentedCodeUtils");
        // Pooled thread => Unfortunately starting to access off the end of the call stack of the transaction. Must remove state manually!
        private readonly static ClearableThreadLocal<bool?> stackTraceFetched = new ThreadLocalWithInitialVal<bool?>(false);

        /// <summary>
        /// Report a stack trace for this exit
        /// </summary>
        /// <param name="noBTSepActive">True when no business transaction or service endpoint rules are active</param>
        /// <param name="transientBTOpHandler"></param>
        /// <param name="callGraphGenerator"></param>
        /// <param name="exitPointName">name for this exit point</param>
        /// <param name="exitPointType">exit point type</param>
        public static void reportTransientStackTraceIfEnabled(bool noBTSepActive,
        TransientBTDiscoveryOperationsHandler transientBTOpHandler,
        BasicCallGraphGenerator callGraphGenerator, string exitPointName, TransactionExitPointType? exitPointType)
        {
            // With no active session the method returns without logging and without capturing a
            // stack, so the cost of getCallGraph is paid only during a session.
            if (transientBTOpHandler.isTransientOperationsSessionActive())
            {
                    // The limit is checked before getCallGraph, so an exit rejected by the limit
                    // costs only a trace message and no stack capture.
                    if (!transientBTOpHandler.isExitPointReportingLimitReached())
                    {
                        var callGraph = callGraphGenerator.getCallGraph(exitPointName, exitPointType);
                        // The graph goes to the generator's reportSnapshot before any name-value
                        // pairs exist. The pairs built below are set afterwards on the same
                        // callGraph object, which is then passed to the handler.
                        callGraphGenerator.reportSnapshot(callGraph);

                        List<NameValuePair> nameValuePairs = new List<NameValuePair>();
                    // The marker is added only when noBTSepActive is false; with no rules active
                    // the graph simply has no marker, not a false value. Example: noBTSepActive
                    // false gives three pairs (marker, timestamp, GUID), while true gives two.
                    if (!noBTSepActive)
                    {
                        nameValuePairs.Add(new NameValuePair("BT-OR-SEP-ACTIVE", "true"));
                    }
                        nameValuePairs.Add(new NameValuePair("SAMPLE_TIMESTAMP", ClockUtils.getCurrentTime()));
                        nameValuePairs.Add(new NameValuePair("GUID", UUIDUtils.getRandomUUID()));
                        // ToArray produces an array from the list, so later changes to
                        // nameValuePairs would not reach the graph.
                        callGraph.setNameValuePair(nameValuePairs.ToArray());
                        logger.Trace("Reporting Uninstrumented Stack Trace.");
                        // This handler is the last consumer on this path, and the method returns
                        // nothing to its caller.
                        transientBTOpHandler.reportObject(callGraph, typeof(ExitPointStackReporter));

                    }
                    else
                    {
                        logger.Trace("Not reporting stack trace because reporting limit is reached.");
                    }

            }

        }

        /// <summary>
        /// Retrieve stack trace snapshot in one service FEP session
        /// </summary>
        public static void reportTransientStackTraceIfFEPEnabled(FindEntryPointEventChannel findEntryPointEventChannel, BasicCallGraphGenerator callGraphGenerator, string exitPointName, TransactionExitPointType? exitPointType, HTTPHost hostAndPortInfo)
        {
            // The flag starts as false for a thread that has never reported, so the first call on
            // a thread passes this check and goes on to build a graph.
            if (stackTraceFetched.@get().Value)
            { // note that asynchronous transactions spawned by this one will have their stack trace snapshot taken too
                logger.Debug($"Stack trace generated for this thread already {Thread.CurrentThread.getName()}");
                return;
            }
            // The graph is taken before the flag is set. If getCallGraph throws, the flag stays
            // unset and a later call on this thread tries again. Once the flag is set, a failure
            // in the steps below still blocks further reports from this thread.
            var callGraph = callGraphGenerator.getCallGraph(exitPointName, exitPointType);

            stackTraceFetched.@set(true);
            var nameValuePairs = new List<NameValuePair>();
           
            // A URL pair is added only when host info is present and its display URL is non-empty.
            // Example: a null host gives three pairs (exitPointType, SAMPLE_TIMESTAMP, GUID); a
            // host with a non-empty URL gives four, with URL first.
            if (hostAndPortInfo != null)
            {
                var url = hostAndPortInfo.getDisplayURL();
                if (StringOperations.isNotEmpty(url))
                {
                    nameValuePairs.Add(new NameValuePair("URL", url));
                }
            }
          
            // Unlike the transient path, this one always attaches the exit point type, even when
            // the nullable value is null.
            nameValuePairs.Add(new NameValuePair("exitPointType", exitPointType));
            nameValuePairs.Add(new NameValuePair("SAMPLE_TIMESTAMP", ClockUtils.getCurrentTime()));
            nameValuePairs.Add(new NameValuePair("GUID", UUIDUtils.getRandomUUID()));
            callGraph.setNameValuePair(nameValuePairs.ToArray());
            // This path reports straight to the entry-point event channel; the generator's
            // reportSnapshot is never called here.
            findEntryPointEventChannel.reportEvent(callGraph);
        }

        /// <summary>
        /// Acts only on the calling thread's flag, so it must run on the same thread that reported.
        /// It is the only place in this class that removes the flag.
        /// </summary>
        public static void clearFlagThreadLocal()
        {
            stackTraceFetched.remove();
        }
    }

    /// <summary>
    /// Assembles AFTEPConstructorArgs from six providers: TransactionMonitoringService,
    /// TransientBTDiscoveryOperationsHandler, NetVizExitNotificationHandler, ThreadLocalManager,
    /// SocketEventManager and TraceContextConfiguration. The constructor only stores references.
    /// Each Get call queries every provider once, left to right in this field order, before running
    /// the AFTEPConstructorArgs constructor.
    /// </summary>
    public sealed class AFTEPConstructorArgs_Factory : dagger.@internal.Factory<AFTEPConstructorArgs>, AlviRel.Common.IServiceProvider<AFTEPConstructorArgs>
    {
        private readonly AlviRel.Common.IServiceProvider<TransactionMonitoringService> tmsProvider;
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.TransientBTDiscoveryOperationsHandler> transientManagerProvider;
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.netviz.NetVizExitNotificationHandler> netVizExitNotificationHandlerProvider;
        private readonly AlviRel.Common.IServiceProvider<ThreadLocalManager> threadLocalManagerProvider;
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents.SocketEventManager> socketEventManagerProvider;
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing.TraceContextConfiguration> traceContextConfigurationProvider;

        public AFTEPConstructorArgs_Factory(AlviRel.Common.IServiceProvider<TransactionMonitoringService> tmsProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.TransientBTDiscoveryOperationsHandler> transientManagerProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.netviz.NetVizExitNotificationHandler> netVizExitNotificationHandlerProvider, AlviRel.Common.IServiceProvider<ThreadLocalManager> threadLocalManagerProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents.SocketEventManager> socketEventManagerProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing.TraceContextConfiguration> traceContextConfigurationProvider)
        {
            this.tmsProvider = tmsProvider;
            this.transientManagerProvider = transientManagerProvider;
            this.netVizExitNotificationHandlerProvider = netVizExitNotificationHandlerProvider;
            this.threadLocalManagerProvider = threadLocalManagerProvider;
            this.socketEventManagerProvider = socketEventManagerProvider;
            this.traceContextConfigurationProvider = traceContextConfigurationProvider;
        }

        public AFTEPConstructorArgs Get()
        {
            // If any provider throws, the ones after it are not queried and no
            // AFTEPConstructorArgs is built.
            return new AFTEPConstructorArgs(tmsProvider.Get(), transientManagerProvider.Get(), netVizExitNotificationHandlerProvider.Get(), threadLocalManagerProvider.Get(), socketEventManagerProvider.Get(), traceContextConfigurationProvider.Get());
        }

        public static dagger.@internal.Factory<AFTEPConstructorArgs> create(AlviRel.Common.IServiceProvider<TransactionMonitoringService> tmsProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.transientoperations.TransientBTDiscoveryOperationsHandler> transientManagerProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.netviz.NetVizExitNotificationHandler> netVizExitNotificationHandlerProvider, AlviRel.Common.IServiceProvider<ThreadLocalManager> threadLocalManagerProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents.SocketEventManager> socketEventManagerProvider, AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.tracing.TraceContextConfiguration> traceContextConfigurationProvider)
        {
            // Passes the six providers straight through in constructor order without calling any
            // of them.
            return new AFTEPConstructorArgs_Factory(tmsProvider, transientManagerProvider, netVizExitNotificationHandlerProvider, threadLocalManagerProvider, socketEventManagerProvider, traceContextConfigurationProvider);
        }
    }
}
