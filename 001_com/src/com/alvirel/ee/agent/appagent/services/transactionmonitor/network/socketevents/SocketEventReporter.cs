/*
 * Turns intercepted socket or stream objects into socket events and routes them. Connect, accept
 * and close events go straight to the network-visualisation notifier fetched from the transaction
 * monitor. Read and write events are instead attached to the exit call in progress, but only while
 * that exit call has a SocketEventHolder, that is between registerNewExitForSocketEvents and
 * deregisterExitForSocketEvents; events outside that window are dropped. Each socket is linked to
 * the exit call that was current when it connected or last reported. This lets later reads and
 * writes from a context with no current exit call still find theirs.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents
{

    using LifeCycleManager = com.alvirel.ee.agent.appagent.kernel.LifeCycleManager;
    using CurrentExitCall = com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall;
    using com.alvirel.ee.agent.util.bounded.collections;
    using ReflectionException = com.alvirel.ee.agent.util.reflect.ReflectionException;
    using ReflectionUtility = com.alvirel.ee.agent.util.reflect.ReflectionUtility;
    using ADConcurrentHashMap = com.alvirel.ee.util.csspecific.collections.ADConcurrentHashMap<com.alvirel.ee.agent.appagent.services.transactionmonitor.common.CurrentExitCall, SocketEventHolder>;
    using Socket = System.Net.Sockets.Socket;
    using NetworkStream = System.Net.Sockets.NetworkStream;
    using AlviRel.Utils.Wrappers;

    public class SocketEventReporter : ISocketEventReporter
    {
        private static readonly AlviRel.Log.LazyLogger Log = new AlviRel.Log.LazyLogger("com.alvirel.tm.network.SocketReporter");

        /// <summary>
        /// Keyed by exit call. An entry exists only between register and deregister, and getHolder
        /// returns null outside that span.
        /// </summary>
        private readonly ADConcurrentHashMap socketEventHolders;
        /// <summary>
        /// Maps each socket wrapper to the exit call it was last seen with. The weak references let
        /// an exit call be collected while its socket stays mapped, and the builder caps the map at
        /// 10000 entries.
        /// </summary>
        private readonly BoundedConcurrentReferenceHashMap<SocketWrapper, WeakReference<CurrentExitCall>> cecsForSockets;

        public SocketEventReporter()
        {
            socketEventHolders = new ADConcurrentHashMap();
            BoundedConcurrentReferenceHashMapBuilder<SocketWrapper, WeakReference<CurrentExitCall>> cecForSocketsBuilder = new BoundedConcurrentReferenceHashMapBuilder<SocketWrapper, WeakReference<CurrentExitCall>>();
            cecForSocketsBuilder.withUpperLimit(10000);
            cecsForSockets = cecForSocketsBuilder.build();
        }

        public void reportReadSocketEventFromStream(object stream, string classNameSource)
        {
            SocketWrapper @object = SocketEventUtil.getSocket(stream);
            if (@object == null)
            {
                Log.Debug("socket == null");
                return;
            }
            reportSocketEvent("read", @object, classNameSource);
        }

        public void reportWriteSocketEventFromStream(object stream, string classNameSource)
        {
            SocketWrapper @object = SocketEventUtil.getSocket(stream);
            if (@object == null)
            {
                Log.Debug("socket == null");
                return;
            }
            reportSocketEvent("write", @object, classNameSource);
        }

        public void reportConnectSocketEventFromStream(object stream, string classNameSource)
        {
            SocketWrapper @object = SocketEventUtil.getSocket(stream);
            if (@object == null)
            {
                Log.Debug("socket == null");
                return;
            }
            // The injector may not exist yet, so the lookup is guarded and cec stays null in that
            // case.
            CurrentExitCall cec = null;
            if (LifeCycleManager.getInjector() != null)
            {
                cec = LifeCycleManager.getInjector().getAsyncLocalStorageManager().getCurrentExitCall();
            }
            if (cec != null)
            {
                // Replaces any link left by an earlier use of the same socket with the exit call
                // current at connect time.
                cecsForSockets.remove(@object);
                cecsForSockets.put(@object, new WeakReference<CurrentExitCall>(cec));
            }
            // The connect event goes to the notifier whether or not an exit call was found. If
            // there is no notifier, it is skipped without a log.
            SocketEvent s = SocketEventUtil.createFromSocket("CONNECTED", @object, classNameSource);
            var notifier = getNotifier();
            notifier?.notifySocketConnected(s);
        }

        public void reportAcceptedSocketEventFromStream(object stream, string classNameSource)
        {
            SocketWrapper @object = SocketEventUtil.getSocket(stream);
            if (@object == null)
            {
                Log.Debug("socket == null");
                return;
            }
            SocketEvent s = SocketEventUtil.createFromSocket("ACCEPTED", @object, classNameSource);
            var notifier = getNotifier();
            notifier?.notifySocketAccepted(s);
        }

        public void reportClosedSocketEventFromStream(object stream, string classNameSource)
        {
            SocketWrapper @object = SocketEventUtil.getSocket(stream);
            if (@object == null)
            {
                Log.Debug("socket == null");
                return;
            }
            SocketEvent s = SocketEventUtil.createFromSocket("CLOSED", @object, classNameSource);
            var notifier = getNotifier();
            notifier?.notifySocketClosed(s);
        }

        /// <summary>
        /// Must run before read or write events can be kept for this exit call, because
        /// reportSocketEvent drops them while no holder is registered.
        /// </summary>
        public void registerNewExitForSocketEvents(CurrentExitCall cec)
        {
                 socketEventHolders.put(cec, new SocketEventHolder());
        }

        /// <summary>
        /// Events should be drained from the holder before this call, since getHolder no longer
        /// finds it afterwards. The exit call is also cleared from async-local storage when the
        /// injector exists.
        /// </summary>
        public void deregisterExitForSocketEvents(CurrentExitCall cec)
        {
               socketEventHolders.remove(cec);
                if (LifeCycleManager.getInjector() != null)
                {
                   LifeCycleManager.getInjector().getAsyncLocalStorageManager().removeExitCall(cec);
                }
        }

        /// <summary>
        /// Finds the exit call in this order: the async-local current exit call first, then the
        /// socket's stored link. When a current exit call exists, the link is refreshed. Example: a
        /// connect inside exit call A stores A, and a later read on a thread with no current exit
        /// call finds A through cecsForSockets.
        /// </summary>
        public void reportSocketEvent(string type, SocketWrapper socket, string classNameSource)
        {
            
            if (socket == null)
            {
                Log.Warn("socket was null");
                return;
            }
            Log.Trace($"Interceptors captured socket: {socket.getSocket()}");
                CurrentExitCall cec = null;
                if (LifeCycleManager.getInjector() != null)
                {
                    cec = LifeCycleManager.getInjector().getAsyncLocalStorageManager().getCurrentExitCall();
                }
                if (cec == null)
                {
                    WeakReference<CurrentExitCall> weakRef = cecsForSockets.get(socket);
                    if (weakRef != null)
                    {
                        // The weak target may already be collected, which gives null here and
                        // drops the event below.
                        cec = weakRef.get();
                    }
                }
                else
                {
                    cecsForSockets.put(socket, new WeakReference<CurrentExitCall>(cec));
                }
                if (cec == null)
                {
                    Log.Debug( "Tried to report socket event before an exit call was created");
                    return;
                }
                SocketEvent s = SocketEventUtil.createFromSocket(type, socket, classNameSource);
            // The holder can be missing if the exit call was deregistered while its socket stayed
            // mapped. The event is then dropped with a debug log.
            SocketEventHolder socketEventHolder = getHolder(cec);
            if (socketEventHolder != null)
            {
                socketEventHolder.addEvent(s);
            }
            else
            {
                Log.Debug($"No holder still registered for CEC: {cec}");
            }
        }

        public SocketEventHolder getHolder(CurrentExitCall cec)
        {
                return socketEventHolders.get(cec);
        }

        /// <summary>
        /// Returns null when the transaction monitor has no socket event manager, which the
        /// notifier?. calls above rely on.
        /// </summary>
        private INetVizSocketEventNotifier getNotifier()
        {
            var transactionMonitor = TransactionMonitoringService.getTransactionMonitor();
            return transactionMonitor.getSocketEventManager()?.getNetVizNotifier();
        }

    }
}
