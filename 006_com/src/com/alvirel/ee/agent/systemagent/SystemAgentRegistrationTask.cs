/*
 * Runnable that registers the machine agent with the controller through the registration channel.
 * It copies the returned machine ID, agent ID and account key into the agent and then starts the
 * agent. For a reregistration ticket it also records a reset or move-node diagnostic event. Until
 * registration succeeds, the finally block reschedules the task itself every 20 s, unless
 * canRescheduleRegistration is overridden to return false. Exceptions still propagate after the
 * reschedule.
 */
using com.alvirel.ee.controller.api.constants;
using com.alvirel.ee.controller.api.dto;
using com.alvirel.ee.events;
using com.alvirel.ee.util.clock;
using com.alvirel.ee.util.csspecific.collections;
using com.alvirel.ee.util.csspecific.threads;
using System;

namespace com.alvirel.ee.agent.systemagent
{
    using ILogger = AlviRel.Log.ILogger;

    public class SystemAgentRegistrationTask : IAgentRunnable
    {
        /// <summary>
        /// Protected so subclasses can reach the agent.
        /// </summary>
        protected internal IMachineAgent machineAgent;
        private readonly RegistrationChannel registrationChannel;
        private readonly ILogger logger;
        /// <summary>
        /// May be null. A null ticket registers without any ticket and records no diagnostic event.
        /// </summary>
        private readonly ReregisterNodeTicket ticket;

        public SystemAgentRegistrationTask(IMachineAgent machineAgent, RegistrationChannel registrationChannel, ILogger logger, ReregisterNodeTicket ticket)
        {
            this.machineAgent = machineAgent;
            this.registrationChannel = registrationChannel;
            this.logger = logger;
            this.ticket = ticket;
        }

        public virtual void run()
        {
            bool registrationSucceeded = false;

            try
            {
                // Registers only when the channel is not registered yet. The second check below
                // tells whether that attempt took effect.
                if (!registrationChannel.isRegistered())
                {
                    registrationChannel.registerMachine(ticket);
                }

                if (registrationChannel.isRegistered())
                {
                    string machineId = registrationChannel.getMachineID();
                    string agentId = registrationChannel.getAgentID();
                    // The node ID is read but not used.
                    _ = registrationChannel.getNodeID();

                    // A machine ID equal to this literal is logged as a database agent and later
                    // skips the event.
                    if ("DBAGENT_MACHINE_ID".Equals(machineId))
                    {
                        logger.Info($"Registered database agent with agent ID [{agentId}]");
                    }
                    else
                    {
                        logger.Info($"Registered machine/collector agent with machine ID [{machineId}]");
                    }
                    machineAgent.setBootstrapMachineInstanceID(machineId);
                    machineAgent.setBootstrapAgentID(agentId);
                    machineAgent.setAccountKey(registrationChannel.getAccountKey());
                    // Runs after the IDs and account key are set, so the agent starts with them.
                    machineAgent.start();
                    logger.Debug("canceling registration task.....");
                    // Set only after start returns. If start throws, the flag stays false and the
                    // finally block reschedules.
                    registrationSucceeded = true;

                    if (ticket != null && (!"DBAGENT_MACHINE_ID".Equals(machineId)))
                    {
                        MachineEventData machineAgentEvent;

                        if (ticket.isMoveNode())
                        {
                            ADMap<string, string> customPropertiesForMachineEvent = new ADHashMap<string, string>();
                            customPropertiesForMachineEvent.put("From Application", ticket.getCurrentApplicationName());
                            customPropertiesForMachineEvent.put("From Tier", ticket.getCurrentComponentName());
                            // Convert.ToInt64 throws on a non-numeric machine ID. Because
                            // registrationSucceeded is already true, that exception is not
                            // retried.
                            machineAgentEvent = new MachineEventData(ClockUtils.getCurrentTime(), NotificationSeverity.INFO, EventType.ALVIREL_INTERNAL_DIAGNOSTICS, customPropertiesForMachineEvent, EventMessage.MACHINE_AGENT_MOVE_NODE_SUCCEEDED, Convert.ToInt64(machineId));
                        }
                        else
                        {
                            machineAgentEvent = new MachineEventData(ClockUtils.getCurrentTime(), NotificationSeverity.INFO, EventType.ALVIREL_INTERNAL_DIAGNOSTICS, null, EventMessage.MACHINE_AGENT_RESET_SUCCEEDED, Convert.ToInt64(machineId));
                        }

                        machineAgent.addMachineAgentEvent(machineAgentEvent);
                    }
                }
            }
            finally
            {
                // The finally block also runs when an exception is thrown, so a failed attempt is
                // retried after 20 s while the exception still leaves run.
                if (!(registrationSucceeded) && canRescheduleRegistration())
                {
                    machineAgent.getScheduler().schedule(this, 20L, com.alvirel.ee.util.spi.AgentTimeUnit.SECONDS);
                }
            }
        }

        /// <summary>
        /// Hook for subclasses; this default always allows a retry.
        /// </summary>
        public virtual bool canRescheduleRegistration()
        {
            return true;
        }

        /// <summary>
        /// Returns null when no channel was given.
        /// </summary>
        public virtual string getAccountKey()
        {
            if (registrationChannel != null)
            {
                return registrationChannel.getAccountKey();
            }
            return null;
        }
    }

}
