/*
 * Declares a deadlock detector that satisfies the IDeadlockDetector contract and takes an event
 * service, a configuration channel and a scheduler, but every body is empty: the constructor
 * stores none of its arguments, and schedule and run return without doing anything.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.diagnostics.thread
{
    using IConfigurationChannel = com.alvirel.ee.agent.appagent.kernel.spi.IConfigurationChannel;
    using IEventGenerationService = com.alvirel.ee.agent.commonservices.eventgeneration.IEventGenerationService;
    using IAgentScheduledExecutorService = com.alvirel.ee.util.spi.IAgentScheduledExecutorService;
    using AlviRel.Common.Translation;

    public class DeadlockDetector : spi.IDeadlockDetector
    {
        [JavaNotImplemented]
        public DeadlockDetector(IEventGenerationService eventService, IConfigurationChannel configChannel, IAgentScheduledExecutorService scheduler) 
        {
        }

        [JavaNotImplemented]
        public void schedule(int newDeadlockDetectionIntervalInSeconds)
        { 
        }

        [JavaNotImplemented]
        public void run()
        {
        }
    }
}
