/*
 * Supplies the transaction snapshot service by calling getSnapshotService on the LifeCycleManager
 * module on every Get, with no other inputs. The result goes through checkNotNull, so a module
 * that returns null makes Get fail with the shown message instead of handing null to the consumer.
 */
namespace com.alvirel.ee.agent.appagent.kernel
{
    using dagger;
    using dagger.@internal;
    using com.alvirel.ee.agent.appagent.services.snapshot.nonboot.spi;
    using AlviRel.Common;
    using static dagger.@internal.Preconditions;

    public sealed class LifeCycleManager_GetSnapshotServiceFactory : Factory<ITransactionSnapshotService>, IServiceProvider<ITransactionSnapshotService>
    {
        private readonly LifeCycleManager module;
        public LifeCycleManager_GetSnapshotServiceFactory(LifeCycleManager module)
        {
            this.module = module;
        }
        public ITransactionSnapshotService Get()
        {
            return checkNotNull(module.getSnapshotService(), "Cannot return null from a non-@Nullable @Provides method");
        }
        public static Factory<ITransactionSnapshotService> create(LifeCycleManager module)
        {
            return new LifeCycleManager_GetSnapshotServiceFactory(module);
        }
    }
}
