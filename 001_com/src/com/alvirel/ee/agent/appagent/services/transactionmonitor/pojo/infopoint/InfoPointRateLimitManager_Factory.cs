/*
 * Builds InfoPointRateLimitManager instances for the dependency-injection graph. The factory keeps
 * a provider for the agent scheduler manager and a members injector. Each Get call asks the
 * provider for a scheduler manager, constructs a new rate-limit manager with it, and then runs the
 * members injector over that object before returning it. The static create method is the entry
 * point that wraps both dependencies into a factory.
 */
using com.alvirel.ee.agent.appagent.kernel.bootimpl;
using com.alvirel.ee.agent.configuration.spi;
using dagger.@internal;

namespace com.alvirel.ee.agent.appagent.services.transactionmonitor.pojo.infopoint
{
    public sealed class InfoPointRateLimitManager_Factory : Factory<InfoPointRateLimitManager>, AlviRel.Common.IServiceProvider<InfoPointRateLimitManager>
    {
        private readonly AlviRel.Common.IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider;

        private readonly dagger.MembersInjector<InfoPointRateLimitManager> infoPointRateLimitManagerMembersInjector;

        public InfoPointRateLimitManager_Factory(dagger.MembersInjector<InfoPointRateLimitManager> infoPointRateLimitManagerMembersInjector,
                                             AlviRel.Common.IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider)
        {
            this.infoPointRateLimitManagerMembersInjector = infoPointRateLimitManagerMembersInjector;
            this.schedulerManagerProvider = schedulerManagerProvider;
        }

        public InfoPointRateLimitManager Get()
        {
            // Constructor injection comes first and member injection second, so injected members
            // land on a fully constructed object. A new manager is constructed on every call, and
            // the scheduler provider is consulted each time.
            return MembersInjectors.injectMembers(infoPointRateLimitManagerMembersInjector,
                                                  new InfoPointRateLimitManager(schedulerManagerProvider.Get()));
        }

        public static Factory<InfoPointRateLimitManager> create(dagger.MembersInjector<InfoPointRateLimitManager>
                                                            infoPointRateLimitManagerMembersInjector,
                                                            AlviRel.Common.IServiceProvider<IAgentSchedulerManager> schedulerManagerProvider)
        {
            return new InfoPointRateLimitManager_Factory(infoPointRateLimitManagerMembersInjector, schedulerManagerProvider);
        }
    }
}
