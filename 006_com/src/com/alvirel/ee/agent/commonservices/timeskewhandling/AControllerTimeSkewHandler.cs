/*
 * Measures how far the agent clock is from the controller clock and shifts agent timestamps to
 * match the controller. When run is scheduled, it checks the disable flag and then has a
 * ControllerTimeSkewCommunicator fetch the controller time, which calls back into calculateSkew.
 * calculateSkew stores the gap in two parts under skewSnapshotLock: its size goes in an atomic
 * long and its direction in a volatile flag. getTimeSkewSnapshot takes the same lock, so it reads
 * a matching pair. Subclasses supply the host, port, machine ID and disable check. The request
 * identity and communicator default to AgentContext and the coordinator.
 */
using com.alvirel.ee.agent.commonservices.timeskewhandling.spi;
using com.alvirel.ee.rest.controller.request.spi;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.atomic;
using com.alvirel.ee.util.csspecific.threads;
using com.alvirel.ee.util.httpclient;
using com.alvirel.ee.util.spi;
using System;

namespace com.alvirel.ee.agent.commonservices.timeskewhandling
{
    using ILogger = AlviRel.Log.ILogger;
    using AgentContext = AlviRel.Agent.Communication.AgentContext;
    using HttpCommunicator = AlviRel.Controller_api.Communication.Http.HttpCommunicator;

    public abstract class AControllerTimeSkewHandler : IAgentRunnable, IControllerTimeSkewHandler
    {
        // time in millis to give agents enough time to propagate the information to controller, and controller to aggregate
        public const long SKEW_CALCULATION_INTERVAL_MILLIS = 5 * 60000;

        // should be way bigger than the round trip time b/w controller and agent
        public const long IGNORE_SKEW_MILLIS = 10000;

        private readonly ILogger logger;
        /// <summary>
        /// True when the agent clock is behind the controller. It is volatile, so adjustWithSkew
        /// and isAgentLagging can read it without the lock.
        /// </summary>
        private volatile bool agentLagging = false;

        public virtual ILogger getLogger()
        {
            return logger;
        }

        protected internal abstract string getControllerHost();

        protected internal abstract int getControllerPort();

        protected internal abstract string getMachineID();

        /// <summary>
        /// Guards the write of skew and agentLagging in calculateSkew and their read in
        /// getTimeSkewSnapshot, so the two values come from the same calculation.
        /// </summary>
        private readonly object skewSnapshotLock = new object();
        /// <summary>
        /// Holds only the size of the gap, which is never negative; agentLagging holds the
        /// direction.
        /// </summary>
        private readonly IAgentAtomicLong skew = new AgentAtomicLongImpl();

        protected internal abstract bool isSkewCheckDisabled();

        public AControllerTimeSkewHandler(ILogger logger)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Example: agent 1,000,000 and controller 1,015,000 give -15000. Its absolute value,
        /// 15000, is at least 10000, so agentLagging becomes true and skew becomes 15000. Agent
        /// 1,005,000 and controller 1,000,000 give 5000, so skew is set to 0 and agentLagging is
        /// left as it was.
        /// </summary>
        public virtual void calculateSkew(long controllerTimestamp)
        {
            // The agent time is read before taking the lock, so any wait for the lock is not
            // counted as skew.
            long agentTimestamp = ClockUtils.getCurrentTime();
            long skewInMillis = 0;
            lock (skewSnapshotLock)
            {
                skewInMillis = agentTimestamp - controllerTimestamp;
                if (Math.Abs(skewInMillis) < IGNORE_SKEW_MILLIS)
                {
                    skew.set(0);
                    if (logger.IsDebugEnabled)
                    {
                        logger.Debug($"Agent timestamp: {agentTimestamp}; Controller timestamp: {controllerTimestamp}; Ignoring skew less than {IGNORE_SKEW_MILLIS} msec. Skew value set to 0");
                    }
                    // The early return leaves agentLagging unchanged. With skew at 0,
                    // adjustWithSkew still returns the time unchanged.
                    return;
                }
                if (agentTimestamp < controllerTimestamp)
                {
                    agentLagging = true;
                }
                else
                {
                    agentLagging = false;
                }
                long skewValue = Math.Abs(skewInMillis);
                skew.set(skewValue);

                logger.Info($"Agent timestamp: {agentTimestamp}; Controller timestamp: {controllerTimestamp}; Skew value={skewValue} msec; agentLagging={agentLagging}");

            }
        }

        /// <summary>
        /// Catches every exception and only logs it, so a failed fetch does not end the scheduled
        /// task. The disable flag is checked again on each run.
        /// </summary>
        public virtual void run()
        {
            try
            {
                if (this.isSkewCheckDisabled())
                {
                    logger.Info("Controller Time Skew Handler Run Aborted - Skew Check is Disabled");
                    return;
                }

                // The boolean result is not used. On success the communicator has already called
                // calculateSkew.
                new ControllerTimeSkewCommunicator(this).Invoke();
            }
            catch (Exception e)
            {
                logger.Error(e, "Error getting current time from controller");
            }
        }

        /// <summary>
        /// Converts an agent time to controller time. Example: with agentLagging true and skew
        /// 15000, 1,000,000 becomes 1,015,000; with agentLagging false it becomes 985,000.
        /// </summary>
        public virtual long adjustWithSkew(long time)
        {
            if (agentLagging)
            {
                time = time + skew.get();
            }
            else
            {
                time = time - skew.get();
            }
            return time;
        }

        /// <summary>
        /// True only when the last calculation found a difference of at least IGNORE_SKEW_MILLIS,
        /// since anything smaller stores 0.
        /// </summary>
        public virtual bool isTimeSkewed()
        {
            return getSkew().get() != 0;
        }

        public virtual IAgentAtomicLong getSkew()
        {
            return skew;
        }

        public virtual bool isAgentLagging()
        {
            return agentLagging;
        }

        /// <summary>
        /// This method returns data about time skew that are to be sent to controller as a part of registration request.
        /// The method allows to compute and pass several values which otherwise could not be computed atomically.
        /// </summary>
        /// <returns> an instance of <seealso cref="com.alvirel.ee.agent.commonservices.timeskewhandling.spi.ControllerTimeSkewSnapshot"/> </returns>
        public virtual ControllerTimeSkewSnapshot getTimeSkewSnapshot()
        {
            ControllerTimeSkewSnapshot result = new ControllerTimeSkewSnapshot();
            lock (skewSnapshotLock)
            {
                // These calls do not lock on their own. The enclosing lock keeps calculateSkew
                // from changing the values between reads.
                result.isTimeSkewed = this.isTimeSkewed();
                result.skew = getSkew().get();
                result.isAgentLagging = this.isAgentLagging();
            }
            return result;
        }

        /// <summary>
        /// Returns null by default; subclasses may override it.
        /// </summary>
        protected internal virtual string getComponentNodeId()
        {
            return null;
        }

        protected internal virtual SimpleHttpClientWrapper getHttpClient()
        {
            return null;
        }

        /// <summary>
        /// What ControllerTimeSkewCommunicator sends with: the machine agent's registration sets
        /// AgentContext and the coordinator holds the communicator; the app agent overrides these.
        /// </summary>
        protected internal virtual string getSkewRequestMachineID()
        {
            // ControllerTimeSkewCommunicator skips the request when either this value or the
            // account key is null or empty.
            return AgentContext.MachineID;
        }

        protected internal virtual string getAccountKey()
        {
            return AgentContext.AccountKey;
        }

        protected internal virtual HttpCommunicator getControllerCommunicator()
        {
            return AlviRel.Coordinator.CoordinatorService.Instance.ContollerCommunicator;
        }

        /// <summary>
        /// Does nothing by default.
        /// </summary>
        public virtual void logRequestResponse(IAppAgentRequest request, IAppAgentRequest response)
        {
        }
    }

}
