/*
 * Supplies the BCI engine service by calling getBCIEngineService on the LifeCycleManager module on
 * every Get, with no dependencies of its own. checkNotNull rejects a null result with the shown
 * message, so consumers never receive null from this factory.
 */
namespace com.alvirel.ee.agent.appagent.kernel
{
    using dagger;
    using dagger.@internal;
    using com.alvirel.ee.agent.appagent.services.bciengine.spi;
    using AlviRel.Common;
    using static dagger.@internal.Preconditions;

    public sealed class LifeCycleManager_GetBCIEngineServiceFactory : Factory<IBCIEngineService>, IServiceProvider<IBCIEngineService>
    {
        private readonly LifeCycleManager module;
        public LifeCycleManager_GetBCIEngineServiceFactory(LifeCycleManager module)
        {
            this.module = module;
        }
        public IBCIEngineService Get()
        {
            return checkNotNull(module.getBCIEngineService(), "Cannot return null from a non-@Nullable @Provides method");
        }
        public static Factory<IBCIEngineService> create(LifeCycleManager module)
        {
            return new LifeCycleManager_GetBCIEngineServiceFactory(module);
        }
    }
}
