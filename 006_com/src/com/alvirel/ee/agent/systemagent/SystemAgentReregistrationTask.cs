/*
 * Polled task that asks the registration channel whether the controller wants this machine agent
 * registered again. When a ticket comes back, it starts a separate thread. That thread logs the
 * request, stops the agent and schedules a new registration with the same ticket, so the stop and
 * rescheduling happen off the polling caller's thread.
 */
using com.alvirel.ee.util.csspecific.threads;

namespace com.alvirel.ee.agent.systemagent
{
    using ReregisterNodeTicket = com.alvirel.ee.controller.api.dto.ReregisterNodeTicket;
    using IAgentRunnable = com.alvirel.ee.util.csspecific.threads.IAgentRunnable;
    using IAgentThread = com.alvirel.ee.util.spi.IAgentThread;
    using ILogger = AlviRel.Log.ILogger;

    internal class SystemAgentReregistrationTask : IAgentRunnable
    {

        private readonly IMachineAgent machineAgent;

        private readonly RegistrationChannel registrationChannel;

        private readonly ILogger logger;

        public SystemAgentReregistrationTask(IMachineAgent machineAgent, RegistrationChannel registrationChannel, ILogger logger)
        {
            this.machineAgent = machineAgent;
            this.registrationChannel = registrationChannel;
            this.logger = logger;
        }

        public virtual void run()
        {
            // A null ticket means nothing was requested, and no thread is started.
            ReregisterNodeTicket reregisterNodeTicket = registrationChannel.checkIfReregistrationRequested();
            if (reregisterNodeTicket != null)
            {
                IAgentThread reregisterThread = new AgentThreadImpl(new ReRegistrationThread(machineAgent, reregisterNodeTicket, logger), logger);
                // The thread is marked non-daemon before it starts.
                reregisterThread.setDaemon(false);
                reregisterThread.start();
            }
        }

        private class ReRegistrationThread : IAgentRunnable
        {
            private readonly IMachineAgent machineAgent;
            private readonly ReregisterNodeTicket ticket;
            private readonly ILogger logger;

            public ReRegistrationThread(IMachineAgent machineAgent, ReregisterNodeTicket ticket, ILogger logger)
            {
                this.machineAgent = machineAgent;
                this.ticket = ticket;
                this.logger = logger;
            }
            public virtual void run()
            {
                // Move-node and plain reregistration differ only in what is logged here; the same
                // ticket is passed on either way.
                if (ticket.isMoveNode())
                {
                    logger.Info("Agent MOVE NODE request received...");
                    logger.Info($"current application name: [{ticket.getCurrentApplicationName()}], current tier name: [{ticket.getCurrentComponentName()}], current node name: [{ticket.getCurrentNodeName()}]");
                    logger.Info($"new application name: [{ticket.getNewApplicationName()}], new tier name: [{ticket.getNewComponentName()}], new node name: [{ticket.getNewNodeName()}]");
                }
                else
                {
                    logger.Info("Agent re-registration request received...");
                }

                // The agent is stopped before registration is scheduled, so the new registration
                // starts from a stopped agent.
                machineAgent.stop();
                machineAgent.scheduleRegistration(ticket);
            }
        }
    }
}
