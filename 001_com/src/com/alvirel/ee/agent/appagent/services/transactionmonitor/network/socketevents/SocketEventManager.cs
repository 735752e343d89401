/*
 * Routes captured socket events to network-visibility notifiers. Entry-side events are sent at
 * once, at most once per transaction context, while exit calls are queued and matched with their
 * socket events later. The reporter, notifier and NetViz notifier start as no-op implementations
 * and are replaced through the setters. An exit call must first be registered with the reporter
 * through registerExitForNetviz so its holder can collect events. notifyExitCall then queues it,
 * and a scheduled drainer later drains that holder, deregisters the call and sends an exit
 * context.
 */
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.common;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.nonboot.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.spi;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.webservices;
using com.alvirel.ee.util.collections;
using com.alvirel.ee.util.csspecific.scheduler;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents {
    public class SocketEventManager {

        private static readonly ILogger logger = new LazyLogger("com.alvirel.tm.network.SocketEventManager");
        /// <summary>
        /// Rate-limited wrapper over logger, used only for the WCF network visibility warning.
        /// </summary>
        private static readonly ILogger netvizPayloadLogger =
            LogManager.CreateRateLimitLogger(logger, 10, 300 * 1000L);
        /// <summary>
        /// Static, so the WCF warning flag is shared by every instance, unlike _cecNullWarnEmited,
        /// which is kept per instance.
        /// </summary>
        private static bool hasWarned = false;

        private volatile bool enabled;
        /// <summary>
        /// Volatile because the setters can swap these while the drainer thread reads
        /// netVizNotifier and the reporter.
        /// </summary>
        private volatile ISocketEventReporter reporter;
        private volatile ISocketEventNotifier notifier;
        private volatile INetVizSocketEventNotifier netVizNotifier;
        private readonly ThreadLocalManager manager;
        private readonly IConfigManager configManager;

        /// <summary>
        /// Initial delay before the first drain; later runs use the 1000 ms delay passed in the
        /// constructor.
        /// </summary>
        public const int SOCKET_DRAIN_DELAY_MILLIS = 3000;
        private const int POOL_SIZE = 2;

        private readonly IAgentScheduledThreadPoolExecutor socketEventDrainerThreadPool;
        private readonly SocketEventDrainManager drainManager;

        public SocketEventManager(ThreadLocalManager manager, IConfigManager configManager) {
            this.manager = manager;
            this.configManager = configManager;
            this.reporter = new NoOpSocketEventReporter();
            this.notifier = new NoOpSocketEventNotifier();
            this.netVizNotifier = new NoOpNetVizSocketEventNotifier();
            this.enabled = false;
            this.socketEventDrainerThreadPool = ExecutorFactory.newScheduledThreadPool(POOL_SIZE);
            this.drainManager = new SocketEventDrainManager(this);
            // The drain manager is scheduled once here, with SOCKET_DRAIN_DELAY_MILLIS before the
            // first run and 1000 ms between runs.
            socketEventDrainerThreadPool.scheduleWithFixedDelay(drainManager, 
                SOCKET_DRAIN_DELAY_MILLIS, 1000,
                AgentTimeUnit.MILLISECONDS);
        }

        public ISocketEventReporter getReporter() {
            return reporter;
        }

        public void setReporter(ISocketEventReporter reporter) {
            this.reporter = reporter;
        }

        public ISocketEventNotifier getNotifier() {
            return notifier;
        }

        public void setNotifier(ISocketEventNotifier notifier) {
            this.notifier = notifier;
        }

        public INetVizSocketEventNotifier getNetVizNotifier() {
            return netVizNotifier;
        }

        public void setNetVizNotifier(INetVizSocketEventNotifier netVizNotifier) {
            this.netVizNotifier = netVizNotifier;
        }

        public bool isEnabled() {
            return enabled;
        }

        public void setEnabled(bool enabled) {
            this.enabled = enabled;
        }

        /// <summary>
        /// Does nothing without an injector. Otherwise the exit call held in async-local storage is
        /// registered with the reporter, so getSocketEvents can later find a holder for it.
        /// </summary>
        public void registerExitForNetviz() {
            if (LifeCycleManager.getInjector() != null) {
                CurrentExitCall cec = LifeCycleManager.getInjector().getAsyncLocalStorageManager().getCurrentExitCall();
                if (cec == null) {
                    // The first null exit call on this instance logs a warning, and every later
                    // one logs an error.
                    logger.Log(_cecNullWarnEmited ? LogLevel.Error : LogLevel.Warn, "Resolved CurrentExitCall is null. Socket event will not be registered for exit call");
                    _cecNullWarnEmited = true;
                    return;
                }
                getReporter().registerNewExitForSocketEvents(cec);
            }
        }

        private bool _cecNullWarnEmited = false;

        /// <summary>
        /// The notified flag is set only after a socket event is actually found. A call that
        /// returns early on a null payload, a WCF payload, a non-request payload or a null event
        /// therefore leaves a later call free to try again.
        /// </summary>
        public void notifySocketEventForTransaction(ICurrentTransactionContext context) {
            if (context.isSocketEventNotified()) {
                // don't report same socket event multiple times
                return;
            }

            IMatchPointPayload payload = context.getOwnerMatchPointPayload();
            if (payload == null) {
                logger.Debug("Payload is null");
                return;
            }
            SOAPPayload soapPayload = payload as SOAPPayload;
            if (soapPayload != null) { // capture logger and dotnet differences in c#
                // WCF requests are skipped with a single warning, and the context is not marked as
                // notified.
                if (soapPayload.isWcfRequest() == true) {
                    if (hasWarned == false) {
                        netvizPayloadLogger.Warn("Network visibility for WCF without ASP.NET compatibility mode is currently not supported.");
                        hasWarned = true;
                    }
                    return;
                }
            }
            ISocketEventRequest request = payload as ISocketEventRequest;
            if (request == null) {
                logger.Debug($"Payload = {{{payload}}} is not an instance of an ISocketEventRequest. It is of type = {{{payload.GetType()}}}");
                return;
            }
            SocketEvent socketEvent = request.getSocketEvent();
            if (socketEvent == null) {
                logger.Debug("socketEvent == null");
                return;
            }
            context.setSocketEventNotified(true);
            netVizNotifier.notifyEntryCall(createNetVizContextForEntry(socketEvent, context));
            logger.Debug($"Socket Event Notified to NPM for transaction: {context.getTransactionName()}");
        }

        /// <summary>
        /// Returns null when the exit call has no holder. Otherwise it drains the holder and
        /// deregisters the exit call, whether or not any events were drained.
        /// </summary>
        private ICollection<SocketEvent> getSocketEvents(CurrentExitCall cec) {
            SocketEventHolder holder = reporter.getHolder(cec);
            if (holder == null) {
                return null;
            }
            ICollection<SocketEvent> r = holder.drainEvents();
            reporter.deregisterExitForSocketEvents(cec);
            if (r == null) {
                return null;
            }
            return r;
        }

        /// <summary>
        /// Builds the entry context around a single event. A cross-app breadcrumb from the BT
        /// context takes precedence and gives a context flagged true. Without one, the last caller
        /// component link supplies the components and subtype; with three links, index 2 is used.
        /// With a null or empty list, only the events are sent.
        /// </summary>
        public NetVizContext createNetVizContextForEntry(SocketEvent @event, ICurrentTransactionContext ctc) {
            IList<SocketEvent> events = CollectionHelper.asList(@event);
            CrossAppBreadCrumb crossAppBreadCrumb = manager.heavyDutyExtractOrCreateBTContext().getCrossAppBreadCrumb();
            if (crossAppBreadCrumb != null) {
                return new NetVizContext(true, crossAppBreadCrumb.getFromAppId(),
                    crossAppBreadCrumb.getFromComponent(),
                    crossAppBreadCrumb.getToComponent(), crossAppBreadCrumb.getCallType(),
                    events, crossAppBreadCrumb.getExitSubType());
            } else {
                int componentCount = 0;
                if (ctc.getCallerComponentList() != null) {
                    componentCount = ctc.getCallerComponentList().Count;
                }
                if (componentCount == 0) {
                    return new NetVizContext(events);
                }
                ComponentLink link = ctc.getCallerComponentList()[componentCount - 1];
                //InternetVisibility
                return new NetVizContext(link.getFromComponentID(), link.getToComponentID(),
                    link.getExitPointSubType(), events);
            }
        }

        /// <summary>
        /// Links this agent's component ID string to the exit call's component and records whether
        /// that component is a foreign app id.
        /// </summary>
        private NetVizContext createNetVizContextForExit(ICollection<SocketEvent> events, CurrentExitCall cec) {
            return new NetVizContext(configManager.getIConfigChannel().getComponentIDString(),
                cec.getComponentID(), cec.isComponentIsAForeignAppId(), events);
        }

        /// <summary>
        /// Sends nothing now; the pair is queued and its events are reported by a later Drain run.
        /// </summary>
        public void notifyExitCall(CurrentExitCall currentExitCall, ICurrentTransactionContextBase ctcBase) {
            drainManager.AddItem(currentExitCall, ctcBase);
        }

        /// <summary>
        /// Delays exit-call processing by rotating four buffers. Each Drain shifts
        /// spare←age2←age1←age0, reuses the cleared old spare as the new age0, and then processes
        /// what is now in spare. An item is therefore handled on the third Drain after it was
        /// queued. For example, an item added just after a run reaches age1 at the next run, age2
        /// about a second later, and is processed about a second after that. This gives its holder
        /// roughly two to three seconds to gather socket events.
        /// </summary>
        private class SocketEventDrainManager : IAgentRunnable {

            // protect spare and _age2 swap on drain
            private readonly object _syncRoot = new object();
            // protect _age0 and _age1 swap from Drain
            private readonly object _accumulatorSyncRoot = new object();

            private List<KeyValuePair<CurrentExitCall, ICurrentTransactionContextBase>> _age0 =
                new List<KeyValuePair<CurrentExitCall, ICurrentTransactionContextBase>>(100);

            private List<KeyValuePair<CurrentExitCall, ICurrentTransactionContextBase>> _age1 =
                new List<KeyValuePair<CurrentExitCall, ICurrentTransactionContextBase>>(100);

            private List<KeyValuePair<CurrentExitCall, ICurrentTransactionContextBase>> _age2 = 
                new List<KeyValuePair<CurrentExitCall, ICurrentTransactionContextBase>>(100);

            private List<KeyValuePair<CurrentExitCall, ICurrentTransactionContextBase>> _spare = 
                new List<KeyValuePair<CurrentExitCall, ICurrentTransactionContextBase>>(100);

            private readonly SocketEventManager _parent;

            public SocketEventDrainManager(SocketEventManager parent) {
                this._parent = parent;
            }

            public void AddItem(CurrentExitCall currentExitCall, ICurrentTransactionContextBase ctcBase) {
                // Only the accumulator lock is taken here, so producers wait for the brief
                // age0/age1 swap but not for event processing.
                lock (_accumulatorSyncRoot) {
                    _age0.Add(new KeyValuePair<CurrentExitCall, ICurrentTransactionContextBase>(currentExitCall, ctcBase));
                }
            }

            private void Drain() {
                lock (_syncRoot) {
                    List<KeyValuePair<CurrentExitCall, ICurrentTransactionContextBase>> t = _spare;
                    _spare = _age2;
                    _age2 = _age1;
                    // Always taken inside _syncRoot, so the lock order is _syncRoot then
                    // _accumulatorSyncRoot.
                    lock (_accumulatorSyncRoot) {
                        _age1 = _age0;
                        _age0 = t;
                    }

                    try {
                        // Processing holds only _syncRoot, so AddItem can keep appending to the
                        // new age0 in the meantime.
                        foreach (var kv in _spare) {
                            ICollection<SocketEvent> events = _parent.getSocketEvents(kv.Key);
                            // Exit calls with no holder or no drained events are logged and
                            // skipped.
                            if (events == null || events.Count == 0) {
                                logger.Debug($"No socket events for exitcall={{ {kv.Key} }}, ctc={{ {kv.Value} }}");
                                continue;
                            }
                            logger.Debug($"Socket events matched up with application context for cec: {kv.Key}");
                            _parent.netVizNotifier.notifyExitCall(_parent.createNetVizContextForExit(events, kv.Key));
                        }
                    } finally {
                        // Cleared even when a notifier throws, because this list becomes the next
                        // age0; any items not yet processed are dropped.
                        _spare.Clear();
                    }
                }
            }

            /// <summary>
            /// Entry point called by the scheduled thread pool; the _syncRoot lock in Drain keeps
            /// runs from overlapping.
            /// </summary>
            public void run() {
                Drain();
            }
        }
    }
}
