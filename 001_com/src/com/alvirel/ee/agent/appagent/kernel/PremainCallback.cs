/*
 * Offers a constructor and entry and exit hooks that take a logger, an executor factory, a
 * scheduler manager and an engine service. All three bodies are empty, so the arguments are
 * neither stored nor used.
 */
namespace com.alvirel.ee.agent.appagent.kernel
{
    using IAgentSchedulerManager = com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager;
    using com.alvirel.ee.agent.appagent.services.bciengine.spi;
    using com.alvirel.ee.util.csspecific.scheduler;
    using AlviRel.Log;

    public class PremainCallback
    {
        public PremainCallback(ILogger logger, AgentExecutorFactory agentExecutorFactory, IAgentSchedulerManager agentSchedulerManager)
        {
        }

        public void onEntry()
        {
        }

        public void onExit(IBCIEngineService bciEngineService)
        {
        }
    }
}
