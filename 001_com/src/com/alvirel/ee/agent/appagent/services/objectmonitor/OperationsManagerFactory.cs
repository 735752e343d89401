/*
 * Builds the agent operations manager. The single static method ignores all six of its arguments
 * and always returns a new DotNetAgentOperationsManager, so each call yields a separate instance
 * with no shared state.
 */
using AlviRel.Common.Translation;
using com.alvirel.ee.agent.appagent.kernel;
using com.alvirel.ee.agent.appagent.kernel.spi;
using com.alvirel.ee.agent.appagent.services.bciengine.spi;
using com.alvirel.ee.agent.appagent.services.objectmonitor.memory;
using com.alvirel.ee.agent.appagent.services.objectmonitor.spi;
using com.alvirel.ee.agent.commonservices.eventgeneration;
using com.alvirel.ee.util.spi;

namespace com.alvirel.ee.agent.appagent.services.objectmonitor
{
    public class OperationsManagerFactory
    {
        public static IAgentOperationsManager createOperationsManager(ObjectRegistry objRegistry, IAgentScheduledExecutorService scheduler, IEventGenerationService eventService, IBCIEngineService bciEngine, IAgentServiceContext serviceContext, IAgentInstallManager installManager)
        {
#pragma warning disable CS0618
            IAgentOperationsManager opsMgr = new AlviRel.Agent.AgentOperations.DotNetAgentOperationsManager();
#pragma warning restore CS0618
            return opsMgr;
        }
    }
}
