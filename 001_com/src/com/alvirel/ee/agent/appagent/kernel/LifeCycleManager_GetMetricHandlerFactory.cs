/*
 * Supplies the metric handler by calling getMetricHandler on the LifeCycleManager module each time
 * Get runs. The module needs no inputs here, and checkNotNull turns a null result into a failure
 * carrying the shown message rather than passing null on.
 */
namespace com.alvirel.ee.agent.appagent.kernel
{
    using dagger;
    using dagger.@internal;
    using com.alvirel.ee.agent.appagent.kernel.nonboot.spi;
    using AlviRel.Common;
    using static dagger.@internal.Preconditions;

    public sealed class LifeCycleManager_GetMetricHandlerFactory : Factory<IMetricHandler>, IServiceProvider<IMetricHandler>
    {
        private readonly LifeCycleManager module;
        public LifeCycleManager_GetMetricHandlerFactory(LifeCycleManager module)
        {
            this.module = module;
        }
        public IMetricHandler Get()
        {
            return checkNotNull(module.getMetricHandler(), "Cannot return null from a non-@Nullable @Provides method");
        }
        public static Factory<IMetricHandler> create(LifeCycleManager module)
        {
            return new LifeCycleManager_GetMetricHandlerFactory(module);
        }
    }
}
