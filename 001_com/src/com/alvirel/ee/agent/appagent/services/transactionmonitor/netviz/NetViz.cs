/*
 * Collects socket events seen on streams and queues the ones that the exit registry says still
 * need registering, in a bounded queue. The events are delivered later on a scheduler thread.
 * registerSocket and registerSocketEvent put events on the queue. Once
 * enableOrDisableSchedulerTask(true) runs, NetVizNotificationQueueMonitoringTask polls the queue
 * every TASK_INTERVAL seconds and passes each event to notifyExit, which notifies NetViz and
 * records the event in the registry. registerExitCall, registerSocket and notifyExit do nothing
 * while the socket event manager is disabled. The factory classes build the handler and the
 * registry from providers, with a new instance on each Get.
 */
using System;
using System.Collections.Generic;
using AlviRel.Log;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
using com.alvirel.ee.agent.configuration.spi;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.netviz
{

    public class NetVizExitNotificationHandler
    {
        private readonly ILogger logger = new LazyLogger("com.alvirel.tm.network.NetVizExitNotificationHandler");
        /// <summary>
        /// In seconds; used as both the first delay and the repeat delay when the monitoring task
        /// is scheduled.
        /// </summary>
        public const int TASK_INTERVAL = 10; //seconds

        /// <summary>
        /// Capacity of the pending-event queue; once 100 events are waiting, further adds fail and
        /// those events are dropped with a warning.
        /// </summary>
        private const int MAX_ENTRIES = 100;

        /// <summary>
        /// 5 * 60 * 1000 = 300000, which is five minutes in milliseconds; it is passed to every
        /// rate-limited logger below.
        /// </summary>
        private const long FIVE_MINUTES = 5 * 60 * 1000;
        /// <summary>
        /// Limits given to the rate-limited loggers: the socket-null and registration-not-required
        /// paths get 2, and the registration-required and notify paths get 4.
        /// </summary>
        private const int LOW_THRESHHOLD_FOR_LOGGING = 2;
        private const int HIGH_THRESHHOLD_FOR_LOGGING = 4;


        /// <summary>
        /// Four separate throttled wrappers around one logger, so each path has its own limiter;
        /// the queue-full warning and queue-add errors also go through
        /// registrationRequiredRateLimitLogger.
        /// </summary>
        private readonly ILogger socketNullRateLimitLogger;
        private readonly ILogger registrationRequiredRateLimitLogger;
        private readonly ILogger registrationNotRequiredRateLimitLogger;
        private readonly ILogger notifyExitRateLimitLogger;

        private readonly INetVizExitRegistry exitInfoRegistry;
        /// <summary>
        /// Built as a bounded ADLinkedBlockingQueue. Producers call add, which fails when the queue
        /// is full. The consumer calls poll, and the monitoring task treats a null result as an
        /// empty queue.
        /// </summary>
        private readonly AlviRel.Utils.Collections.Queue<SocketEvent> blockingQueue;
        private readonly NetVizSocketEventUtility utility;
        private readonly SocketEventManager socketEventManager;
        private readonly NetVizNotificationQueueMonitoringTask monitoringTask;

        private readonly IAgentSchedulerManager schedulerManager;
        /// <summary>
        /// Null until the scheduler is first enabled; schedulerEnabled starts false, which keeps
        /// cancel from being reached before then.
        /// </summary>
        private IAgentScheduledFuture schedulerTask;
        private bool schedulerEnabled;


        /// <summary>
        /// The monitoring task receives this handler here but does not run until
        /// enableOrDisableSchedulerTask(true) schedules it. The registry arrives as the concrete
        /// NetVizExitInfoRegistry and is held through the INetVizExitRegistry interface.
        /// </summary>
        public NetVizExitNotificationHandler(IAgentSchedulerManager schedulerManager, NetVizSocketEventUtility utility, NetVizExitInfoRegistry registry,
                                                    SocketEventManager socketEventManager)
        {
            socketNullRateLimitLogger =
                LogManager.CreateRateLimitLogger(logger, LOW_THRESHHOLD_FOR_LOGGING, FIVE_MINUTES, true, true);
            registrationRequiredRateLimitLogger =
                LogManager.CreateRateLimitLogger(logger, HIGH_THRESHHOLD_FOR_LOGGING, FIVE_MINUTES, true, true);

            registrationNotRequiredRateLimitLogger =
                LogManager.CreateRateLimitLogger(logger, LOW_THRESHHOLD_FOR_LOGGING, FIVE_MINUTES, true, true);
            notifyExitRateLimitLogger =
                LogManager.CreateRateLimitLogger(logger, HIGH_THRESHHOLD_FOR_LOGGING, FIVE_MINUTES, true, true);
            exitInfoRegistry = registry;
            blockingQueue = new ADLinkedBlockingQueue<SocketEvent>(MAX_ENTRIES);
            this.utility = utility;
            this.monitoringTask = new NetVizNotificationQueueMonitoringTask(this, logger, utility);
            this.socketEventManager = socketEventManager;
            this.schedulerManager = schedulerManager;
        }

        /// <summary>
        /// Does nothing while socket events are disabled; otherwise it stores the exit call in the
        /// same registry that later answers isSocketEventRegistrationRequired.
        /// </summary>
        public virtual void registerExitCall(ISocketInfoExitCall exitCall)
        {
            if (!socketEventManager.isEnabled())
            {
                return;
            }
            exitInfoRegistry.registerExit(exitCall);
        }
        /// <summary>
        /// Assumes either read or write event using socket stream, constructs a socket event which will be checked by the task 
        /// </summary>
        /// <param name="stream"> represents the relevant socket stream object </param>
        public virtual void registerSocket(object stream)
        {
            if (!socketEventManager.isEnabled())
            {
                return;
            }
            // When the utility cannot map the stream to a socket it returns null; that case is
            // logged through the socket-null throttle and nothing is queued.
            SocketWrapper socket = utility.getSocket(stream);
            if (socket == null)
            {
                socketNullRateLimitLogger.Debug("Socket is null, returning");
                return;
            }
            // The event is tagged "write" whichever operation led here, and it gets null as its
            // third argument.
            SocketEvent socketEvent = SocketEventUtil.createFromSocket("write", socket, null);
            registerSocketEvent(socketEvent);
        }

        /// <summary>
        /// A null event is logged and ignored. The destination host comes from the utility, so it
        /// may be "unresolved_server" or, for a loopback target, this host's unique information.
        /// Only events that the registry marks as needing registration are queued; all others are
        /// only logged.
        /// </summary>
        public virtual void registerSocketEvent(SocketEvent socketEvent)
        {
            if (socketEvent == null)
            {
                logger.Debug("No socket event to register");
                return;
            }
            string destHost = utility.getRemoteHostFromSocketEvent(socketEvent);
            int destPort = socketEvent.getRemotePort();
            if (exitInfoRegistry.isSocketEventRegistrationRequired(destHost, destPort, socketEvent))
            {
                ILogger targetLogger = registrationRequiredRateLimitLogger;
                // 81 is the total length of the literal pieces (19 + 28 + 16 + 18) and 3 is the
                // number of holes, used as a sizing hint. When debug is off, isEnabled is false
                // and no formatting is done. If the text changes, update these numbers.
                ILogger.DebugLogInterpolatedStringHandler interpolatedStringHandler = new ILogger.DebugLogInterpolatedStringHandler(81, 3, targetLogger, out bool isEnabled);
                if (isEnabled)
                {
                    interpolatedStringHandler.AppendLiteral("found new sourceIp(");
                    interpolatedStringHandler.AppendFormatted<string>(socketEvent.getLocalHost());
                    interpolatedStringHandler.AppendLiteral(") for exit: destinationHost(");
                    interpolatedStringHandler.AppendFormatted<string>(destHost);
                    interpolatedStringHandler.AppendLiteral("), and destPort(");
                    interpolatedStringHandler.AppendFormatted<int>(destPort);
                    interpolatedStringHandler.AppendLiteral("). adding to queue");
                }
                targetLogger.Debug(interpolatedStringHandler);
                addSocketEventToQueue(socketEvent);

            }
            else
            {
                ILogger targetLogger = registrationNotRequiredRateLimitLogger;
                ILogger.DebugLogInterpolatedStringHandler interpolatedStringHandler = new ILogger.DebugLogInterpolatedStringHandler(83, 3, targetLogger, out bool isEnabled);
                if (isEnabled)
                {
                    interpolatedStringHandler.AppendLiteral("Exit call info is not populated for destinationHost(");
                    interpolatedStringHandler.AppendFormatted<string>(destHost);
                    interpolatedStringHandler.AppendLiteral("), destPort(");
                    interpolatedStringHandler.AppendFormatted<int>(destPort);
                    interpolatedStringHandler.AppendLiteral("), socket event (");
                    interpolatedStringHandler.AppendFormatted<SocketEvent>(socketEvent);
                    interpolatedStringHandler.AppendLiteral(") ");
                }
                targetLogger.Debug(interpolatedStringHandler);
            }
        }

        /// <summary>
        /// Swallows every failure, so registerSocketEvent never throws here. A full queue
        /// (InvalidOperationException) becomes a throttled warning and any other exception a
        /// throttled error; in both cases the event is lost.
        /// </summary>
        private void addSocketEventToQueue(SocketEvent socketEvent)
        {
            /* blocking queue */
            try
            {
                blockingQueue.add(socketEvent);
            }
            catch (InvalidOperationException)
            {
                registrationRequiredRateLimitLogger.Warn("Socket Event Queue is full.");
            }
            catch (Exception e)
            {
                registrationRequiredRateLimitLogger.Error(e, "Error while adding event to Queue");
            }
        }

        /// <summary>
        /// The monitoring task ends its batch at the first null returned here.
        /// </summary>
        public virtual SocketEvent getNextSocketEvent()
        {
            return blockingQueue.poll();
        }

        /// <summary>
        /// Called by the monitoring task. It wraps the single event in a list so the registry can
        /// build a NetVizContext, sends that context to the notifier, then records the event under
        /// the same host and port. When disabled it returns first, so an event already polled from
        /// the queue is discarded.
        /// </summary>
        public virtual void notifyExit(string destHost, int destPort, SocketEvent socketEvent)
        {
            if (!socketEventManager.isEnabled())
            {
                return;
            }
            List<SocketEvent> socketEvents = new List<SocketEvent>();
            socketEvents.Add(socketEvent);
            NetVizContext netVizContext = exitInfoRegistry.createNetVizContextWithSocketEvents(destHost, destPort, socketEvents);

            ILogger targetLogger = notifyExitRateLimitLogger;
            // 17 literal characters ("notify exit for " plus a trailing space) around 1 hole.
            ILogger.DebugLogInterpolatedStringHandler interpolatedStringHandler = new ILogger.DebugLogInterpolatedStringHandler(17, 1, targetLogger, out bool isEnabled);
            if (isEnabled)
            {
                interpolatedStringHandler.AppendLiteral("notify exit for ");
                interpolatedStringHandler.AppendFormatted<NetVizContext>(netVizContext);
                interpolatedStringHandler.AppendLiteral(" ");
            }
            targetLogger.Debug(interpolatedStringHandler);
            socketEventManager.getNetVizNotifier().notifyExitCall(netVizContext);
            exitInfoRegistry.registerSocketEvent(destHost, destPort, socketEvent);

            targetLogger = notifyExitRateLimitLogger;
            interpolatedStringHandler = new ILogger.DebugLogInterpolatedStringHandler(47, 2, targetLogger, out isEnabled);
            if (isEnabled)
            {
                interpolatedStringHandler.AppendLiteral("socket registered with registry: host(");
                interpolatedStringHandler.AppendFormatted<string>(destHost);
                interpolatedStringHandler.AppendLiteral("), port(");
                interpolatedStringHandler.AppendFormatted<SocketEvent>(socketEvent);
                interpolatedStringHandler.AppendLiteral(")");
            }
            targetLogger.Debug(interpolatedStringHandler);
        }

        /// <summary>
        /// Called by the monitoring task on its periodic reset; any events still queued are
        /// discarded along with the registry contents.
        /// </summary>
        public virtual void resetRegistry()
        {
            exitInfoRegistry.reset();
            blockingQueue.clear();
        }

        /// <summary>
        /// Asking for the state the task is already in only logs, so repeated calls are harmless.
        /// Because schedulerEnabled starts false, the disable branch is reached only after an
        /// enable has stored schedulerTask.
        /// </summary>
        public virtual void enableOrDisableSchedulerTask(bool enabled)
        {
            if (enabled == schedulerEnabled)
            {
                var targetLogger = logger;
                ILogger.DebugLogInterpolatedStringHandler interpolatedStringHandler = new ILogger.DebugLogInterpolatedStringHandler(48, 1, targetLogger, out bool isEnabled);
                if (isEnabled)
                {
                    interpolatedStringHandler.AppendLiteral("schedulerEnabled is already ");
                    interpolatedStringHandler.AppendFormatted<bool>(enabled);
                    interpolatedStringHandler.AppendLiteral(", not doing anything");
                }
                targetLogger.Debug(interpolatedStringHandler);
                return;
            }
            if (enabled)
            {
                logger.Debug("Enabling Scheduler Task");
                // Uses the agent's global scheduler with TASK_INTERVAL as both the initial and the
                // repeating delay, in seconds; the returned handle is kept so the task can be
                // cancelled later.
                schedulerTask = schedulerManager.getAgentGlobalScheduler().scheduleWithFixedDelay(monitoringTask, TASK_INTERVAL, TASK_INTERVAL, AgentTimeUnit.SECONDS);
                schedulerEnabled = true;
            }
            else
            {
                logger.Debug("Disabling Scheduler Task");
                schedulerTask.cancel(false);
                schedulerEnabled = false;
            }
        }
    }

    /// <summary>
    /// Resolves the configuration channel provider and creates a new registry on every Get.
    /// </summary>
    public sealed class NetVizExitInfoRegistry_Factory : dagger.@internal.Factory<NetVizExitInfoRegistry>, AlviRel.Common.IServiceProvider<NetVizExitInfoRegistry>
    {
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel> configChannelProvider;

        public NetVizExitInfoRegistry_Factory(AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel> configChannelProvider)
        {
            this.configChannelProvider = configChannelProvider;
        }

        public NetVizExitInfoRegistry Get()
        {
            return new NetVizExitInfoRegistry(configChannelProvider.Get());
        }

        public static dagger.@internal.Factory<NetVizExitInfoRegistry> create(AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel> configChannelProvider)
        {
            return new NetVizExitInfoRegistry_Factory(configChannelProvider);
        }
    }

    /// <summary>
    /// Resolves all four providers on each Get and creates a new handler, which comes with its own
    /// queue and monitoring task; nothing is cached here.
    /// </summary>
    public sealed class NetVizExitNotificationHandler_Factory : dagger.@internal.Factory<NetVizExitNotificationHandler>, AlviRel.Common.IServiceProvider<NetVizExitNotificationHandler>
    {
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider;

        private readonly AlviRel.Common.IServiceProvider<NetVizSocketEventUtility> utilityProvider;

        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.netviz.NetVizExitInfoRegistry> registryProvider;

        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents.SocketEventManager> socketEventManagerProvider;

        public NetVizExitNotificationHandler_Factory(
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider, 
            AlviRel.Common.IServiceProvider<NetVizSocketEventUtility> utilityProvider,
            AlviRel.Common.IServiceProvider<NetVizExitInfoRegistry> registryProvider,
            AlviRel.Common.IServiceProvider<SocketEventManager> socketEventManagerProvider)
        {
            this.schedulerManagerProvider = schedulerManagerProvider;
            this.utilityProvider = utilityProvider;
            this.registryProvider = registryProvider;
            this.socketEventManagerProvider = socketEventManagerProvider;
        }

        public NetVizExitNotificationHandler Get()
        {
            return new NetVizExitNotificationHandler(schedulerManagerProvider.Get(), utilityProvider.Get(), registryProvider.Get(), socketEventManagerProvider.Get());
        }

        public static dagger.@internal.Factory<NetVizExitNotificationHandler> create(
            AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> schedulerManagerProvider,
            AlviRel.Common.IServiceProvider<NetVizSocketEventUtility> utilityProvider,
            AlviRel.Common.IServiceProvider<NetVizExitInfoRegistry> registryProvider,
            AlviRel.Common.IServiceProvider<SocketEventManager> socketEventManagerProvider)
        {
            return new NetVizExitNotificationHandler_Factory(schedulerManagerProvider, utilityProvider, registryProvider, socketEventManagerProvider);
        }
    }
}
