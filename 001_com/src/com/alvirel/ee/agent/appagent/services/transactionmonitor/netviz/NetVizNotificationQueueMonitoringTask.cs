/*
 * Acts as the scheduled consumer for NetVizExitNotificationHandler: each run passes at most 50
 * queued socket events to notifyExit. When more than five hours have passed since the last reset,
 * the run instead clears the registry and the queue through the handler and skips draining.
 */
using System;
using com.alvirel.ee.agent.appagent.services.transactionmonitor.network.socketevents;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.netviz
{

    public class NetVizNotificationQueueMonitoringTask : IAgentRunnable
    {
        private readonly NetVizExitNotificationHandler handler;
        private readonly AlviRel.Log.ILogger logger;
        private readonly NetVizSocketEventUtility utility;

        private const int MAX_READ_COUNT = 50;

        /// <summary>
        /// 60 * 60 * 1000 * 5 = 18,000,000 ms, which is five hours; the clock starts when the task
        /// is constructed.
        /// </summary>
        private const long REGISTRY_RESET_TIME_MS = 60 * 60 * 1000 * 5;
        private long lastResetTime = ClockUtils.getCurrentTime();
        
        public NetVizNotificationQueueMonitoringTask(NetVizExitNotificationHandler handler,AlviRel.Log.ILogger logger,
                                               NetVizSocketEventUtility utility)
        {
            this.handler = handler;
            this.logger = logger;
            this.utility = utility;
        }

        public virtual void run()
        {
            if (isResetTriggered())
                return;
            try
            {
                // The cap limits the work done per run; events left over stay queued for the next
                // run.
                for (int i = 0;i < MAX_READ_COUNT; i++)
                {
                    SocketEvent socketEvent = handler.getNextSocketEvent();
                    if (socketEvent == null)
                    {
                        break;
                    }
                    string destHost = utility.getRemoteHostFromSocketEvent(socketEvent);
                    int destPort = socketEvent.getRemotePort();
                    handler.notifyExit(destHost, destPort, socketEvent);
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Exception occurred while reading socket or notifying netviz");
            }
        }

        private bool isResetTriggered()
        {
            long now = ClockUtils.getCurrentTime();
            // The comparison is strictly greater, so exactly five hours does not trigger a reset
            // yet.
            if (now - lastResetTime > REGISTRY_RESET_TIME_MS)
            {
                handler.resetRegistry();
                lastResetTime = now;
                return true;
            }
            return false;
        }
    }

}
