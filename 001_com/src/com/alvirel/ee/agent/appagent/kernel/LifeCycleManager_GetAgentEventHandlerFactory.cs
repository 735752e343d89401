/*
 * Supplies the agent event data handler by delegating to getAgentEventHandler on a
 * LifeCycleManager module, passing it the scheduler manager and the event handler drawn from two
 * providers. Each Get fetches both dependencies anew, calls the module and passes the result
 * through checkNotNull. A null from the module therefore fails at this point with the message
 * shown instead of reaching the consumer.
 */
namespace com.alvirel.ee.agent.appagent.kernel
{
    using dagger;
    using dagger.@internal;
    using com.alvirel.ee.agent.appagent.services.bciengine.spi;
    using com.alvirel.ee.agent.configuration.spi;
    using com.alvirel.ee.agent.appagent.kernel.controller.events;
    using AlviRel.Common;
    using static dagger.@internal.Preconditions;

    public sealed class LifeCycleManager_GetAgentEventHandlerFactory : Factory<IAgentEventDataHandler>, IServiceProvider<IAgentEventDataHandler>
    {
        private readonly LifeCycleManager module;
        private readonly IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider;
        private readonly IServiceProvider<EventHandler> eventHandlerProvider;
        public LifeCycleManager_GetAgentEventHandlerFactory(LifeCycleManager module, IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider, IServiceProvider<EventHandler> eventHandlerProvider)
        {
            this.module = module;
            this.agentSchedulerManagerProvider = agentSchedulerManagerProvider;
            this.eventHandlerProvider = eventHandlerProvider;
        }
        public IAgentEventDataHandler Get()
        {
            // Both providers are read before the module method runs, in argument order: the
            // scheduler manager first, then the event handler.
            return checkNotNull(module.getAgentEventHandler(agentSchedulerManagerProvider.Get(), eventHandlerProvider.Get()), "Cannot return null from a non-@Nullable @Provides method");
        }
        public static Factory<IAgentEventDataHandler> create(LifeCycleManager module, IServiceProvider<IAgentSchedulerManager> agentSchedulerManagerProvider, IServiceProvider<EventHandler> eventHandlerProvider)
        {
            return new LifeCycleManager_GetAgentEventHandlerFactory(module, agentSchedulerManagerProvider, eventHandlerProvider);
        }
    }
}
