/*
 * Supplies BTLogger to the injection graph, built on the agent scheduler manager. The constructor
 * only stores the scheduler provider.
 */
namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.common
{
    public sealed class BTLogger_Factory : dagger.@internal.Factory<BTLogger>, AlviRel.Common.IServiceProvider<BTLogger>
    {
        private readonly AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> agentSchedulerManagerProvider;

        public BTLogger_Factory(AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> agentSchedulerManagerProvider)
        {
            this.agentSchedulerManagerProvider = agentSchedulerManagerProvider;
        }

        public BTLogger Get()
        {
            // The scheduler manager is fetched here, once for each BTLogger built, rather than
            // when the factory is created, so wiring the factory never touches the scheduler.
            return new BTLogger(agentSchedulerManagerProvider.Get());
        }

        public static dagger.@internal.Factory<BTLogger> create(AlviRel.Common.IServiceProvider<com.alvirel.ee.agent.configuration.spi.IAgentSchedulerManager> agentSchedulerManagerProvider)
        {
            return new BTLogger_Factory(agentSchedulerManagerProvider);
        }
    }
}
